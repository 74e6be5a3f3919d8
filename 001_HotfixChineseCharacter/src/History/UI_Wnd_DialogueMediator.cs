/*
 * Runs a dialogue window. OnInitData creates the owner object and registers a DialogueProxy before
 * Init reads that proxy. Init passes the view's data to ShowTalking, which looks up the script's
 * lines, loads one voice clip per line and then starts the Talking coroutine. Talking shows each
 * line in the dialogue box widget for the length of its voice, or for a delay based on text
 * length, then sends the dialogue-end notification and closes the window. A click ends the
 * dialogue early unless the script is listed as unskippable, and app pause and resume pause and
 * resume the current voice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using PureMVC.Interfaces;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using static XPI.Aud;
using Babybus.Evo.Gestures;
using Hotfix.ChineseCharacter.Misc;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Wnd_DialogueMediator : ViewMediator
    {
        /// <summary>
        /// Hides the base NAME and is passed to the base constructor as this mediator's name.
        /// </summary>
        public new const string NAME = "UI_Wnd_DialogueMediator";
        readonly UI_Wnd_DialogueView _view;
        
        /// <summary>
        /// 主SObject对象
        /// </summary>
        protected ISObject _refSObject;
        
        /// <summary>
        /// 对话输出框
        /// </summary>
        private DialogueBoxWidget _dialogueBoxWidget = null;

        /// <summary>
        /// Set only when a pause actually paused a playing voice, so resume restarts only audio
        /// this mediator paused.
        /// </summary>
        private bool _isPause;
        /// <summary>
        /// 关卡ID
        /// </summary>
        private int _checkpointId;
        private string _scriptId;
        /// <summary>
        /// Handle of the current line's voice, replaced per line; the click and pause handlers act
        /// on it.
        /// </summary>
        private IAudioPlaybackInfo _talkingAudioInfo;
        private DialogueProxy _dialogueProxy;
        /// <summary>
        /// 对话声音资源集合
        /// </summary>
        private List<AudioClip> _talkingVoices;
        
        /// <summary>
        /// Kept so a later ShowTalking can remove the running Talking coroutine before starting
        /// another.
        /// </summary>
        private CoroutineID _dialogueCor;

        //这些ID的对话明确不可以被点击跳过
        private readonly List<string> _stopIgnoreID = new List<string>()
        {
            "战斗引导对话","免费版开场对话","免费版中场对话"
        };

        /// <summary>
        /// Index into DialogData for OnClickCheatButton, advanced by one per call.
        /// </summary>
        private int _cheatDialogDataCount;//作弊用的计数器

        public UI_Wnd_DialogueMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The `as` cast leaves _view null if a different component is passed.
            _view = viewComponent as UI_Wnd_DialogueView;
        }

        public override List<string> ListenNotices() => null;

        public override void HandleNotices(string name, object[] args)
        {
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();

            SendNotification("historystorycmds_set_back_button_up");
        }

        public override void OnRemove()
        {
            base.OnRemove();
            _view.gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            // Removes the proxy registered in OnInitData.
            AppCore.Facade.RemoveProxy(DialogueProxy.NAME);
            
            ((IDisposable)_refSObject)?.Dispose();
        }

        public override void OnInitData()
        {
            // Must exist before Init runs, because ShowTalking attaches the dialogue coroutine to
            // it; OnRemove disposes it.
            _refSObject = new SObjectInternal();
            
            //注册所需资源Proxy
            AppCore.Facade.RegisterSceneProxy(new DialogueProxy());
            //z轴排布
            _view.transform.SetAsFirstSibling();

            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            _talkingVoices = new List<AudioClip>();
            _dialogueBoxWidget = AddWidget<DialogueBoxWidget>(_view.Dui_hua_kuang.transform);
            _dialogueProxy = AppCore.Facade.GetProxy<DialogueProxy>(DialogueProxy.NAME);
            _view.gameObject.OnClick(OnPointerClick);
            _view.gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            
            //传入ScriptId，说出对应对话(第一个参数)，以及对应对话模式(第二个参数)
            if (_view.data != null && _view.data.Length > 0)
            {
                // Expects data as [script id string, TalkingCharacterCount, int checkpoint id];
                // the casts throw if the types differ.
                ShowTalking((string)_view.data[0], (TalkingCharacterCount)_view.data[1], (int)_view.data[2]);
            }
        }
        
        /// <summary>
        /// 展示对话
        /// </summary>
        /// <param name="talkingName">对话名称</param>
        /// <param name="characterCount">角色数量</param>
        /// <param name="checkpointID">关卡ID</param>
        public async void ShowTalking(string talkingName, TalkingCharacterCount characterCount, int checkpointID)
        {
            _checkpointId = checkpointID;
            _scriptId = talkingName;
            var dataList =  _dialogueProxy.GetAllDialogueTalkingID(talkingName);
            // An unknown script still sends the end notification and closes the window, so whoever
            // opened it is not left waiting.
            if (dataList == null)
            {
                XPI.Log.Error("对话配置丢失："+talkingName);
                SendNotification("historystorycmds_dialogue_end");
                AppCore.UI.Close(UIs.WndDialogue);
                return;
            }
            // Removes any earlier run before the awaits, so a repeated call (such as from the
            // cheat button) does not leave two coroutines writing to the box.
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_dialogueCor);
            _talkingVoices = await LoadTalkingVoice(dataList);
            
            // The window may have been removed during loading; stop before touching the widget.
            if (Destroyed) //ref异步
                return;
            
            SetTalkingCharacters(characterCount);
            _dialogueCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, Talking(dataList, checkpointID));
        }

        /// <summary>
        /// Loads clips one after another; missing clips are skipped, so the list can be shorter
        /// than dataList. Returns null if the mediator is destroyed mid-load.
        /// </summary>
        async Task<List<AudioClip>> LoadTalkingVoice(List<Table.HistoryTalkingData> dataList)
        {
            List<AudioClip> voices = new List<AudioClip>();
            for (int i = 0; i < dataList.Count; i++)
            {
                AudioClip clip = await _dialogueProxy.LoadTalkingVoiceAudioClip(GetTalkingVoiceName(dataList[i]));
                if (Destroyed) //ref异步
                    return null; //这里是return
                
                if (clip != null)
                    voices.Add(clip);
            }

            return voices;
        }

        string GetTalkingVoiceName(Table.HistoryTalkingData data)
        {
            // Enum.Parse throws if CharacterName is not a TalkingCharacter member name. Example:
            // 多宝 with ID 12 gives "DB12"; any other member gives "XDD" plus the ID.
            TalkingCharacter character = (TalkingCharacter)Enum.Parse(typeof(TalkingCharacter), data.CharacterName);
            switch (character)
            {
                case TalkingCharacter.多宝:
                    return "DB" + data.ID;
                case TalkingCharacter.小滴答:
                default:
                    return "XDD" + data.ID;
            }
        }

        /// <summary>
        /// Linear search by clip name, relying on loaded clip names matching GetTalkingVoiceName. A
        /// null result makes Talking fall back to timed display.
        /// </summary>
        AudioClip GetTalkingVoice(string voiceName)
        {
            for (int i = 0; i < _talkingVoices.Count; i++)
            {
                var item = _talkingVoices[i];
                if (item.name == voiceName)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// 设置
        /// </summary>
        public void SetTalkingCharacters(TalkingCharacterCount characterCount)
        {
            _dialogueBoxWidget?.SetTalkingCharacters(characterCount);
        }

        /// <summary>
        /// 说话
        /// </summary>
        private IEnumerator Talking(List<Table.HistoryTalkingData> dataList, int checkpointID)
        {
            _dialogueBoxWidget.gameObject.SetActive(true);
            for (int i = 0; i < dataList.Count; i++)
            {
                Table.HistoryTalkingData data = dataList[i];

                Talk(data.CharacterName);

                AudioClip clip = GetTalkingVoice(GetTalkingVoiceName(data));
                if (clip == null)
                {
                    // With no voice, allow 0.2 s per character: 15 characters give 3 s, and the
                    // typing is spread over the same time.
                    float delay = data.Words.Length * 0.2f;
                    
                    _dialogueBoxWidget.TypeContent(data, delay);
                    yield return Coro.Wait(delay);
                }
                else
                {
                    // With a voice, typing and waiting both follow the clip length.
                    _talkingAudioInfo = Audio.Voice.Play(clip.name, clip);
                    
                    _dialogueBoxWidget.TypeContent(data, _talkingAudioInfo.Length);
                    yield return Coro.Wait(_talkingAudioInfo.Length);
                }

                StopTalk();
                // One-second gap after each line, with the mouth already stopped.
                yield return Coro.Wait(1);
            }
            
            SendNotification("historystorycmds_dialogue_end");
            AppCore.UI.Close(UIs.WndDialogue);
        }

        /// <summary>
        /// 说话
        /// </summary>
        public void Talk(string characterName)
        {
            _dialogueBoxWidget.Talk(characterName);
        }

        /// <summary>
        /// 嘴部停止
        /// </summary>
        public void StopTalk()
        {
            _dialogueBoxWidget.StopTalk();
        }

        public void OnClickCheatButton()
        {
            // Does nothing once every DialogData entry has been shown.
            if (_cheatDialogDataCount >= _dialogueProxy.DialogData.Count)
            {
                return;
            }

            Table.DialogData data = _dialogueProxy.DialogData[_cheatDialogDataCount];
            // The checkpoint is fixed at 2; Character must be a TalkingCharacterCount member name.
            ShowTalking(data.TALKINGNAME,(TalkingCharacterCount)Enum.Parse(typeof(TalkingCharacterCount), data.Character),2);
            _cheatDialogDataCount++;
        }
        
        public void OnPointerClick()
        {
            if (_stopIgnoreID == null)
            {
                return;
            }

            if (_scriptId == null)
            {
                return;
            }
            // Scripts in this list ignore clicks and run to the end.
            if (_stopIgnoreID.Contains(_scriptId))
            {
                return;
            }
            
            
            // Null if no voiced line has played yet.
            _talkingAudioInfo?.Stop();
            SendNotification("historystorycmds_dialogue_end");
            AppCore.UI.Close(UIs.WndDialogue);
        }
        
        void OnApplicationPause(object pause)
        {
            // The pause event passes a boxed bool: true on pause, false on resume.
            bool isPause = (bool)pause;
            if (isPause)
            {
                if (_talkingAudioInfo != null && _talkingAudioInfo.IsPlaying)
                {
                    _isPause = true;
                    _talkingAudioInfo.Pause();
                }
            }
            else
            {
                if (_talkingAudioInfo != null && _isPause)
                {
                    _isPause = false;
                    _talkingAudioInfo.Play();
                }
            }
        }
    }
}
