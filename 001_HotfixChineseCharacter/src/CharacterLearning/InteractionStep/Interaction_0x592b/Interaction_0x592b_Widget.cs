/*
 * Runs a short rescue mini-game on five casserole pots. InitFinder locates them in the prefab,
 * Initialize wraps each in a FuCasseroleItem_Widget, and StartGame sets them boiling one after
 * another. A pot that starts boiling moves from canBoilCaslist to _boilCaslist and returns through
 * RemoveBoilCasList. Each rescue reported through IsChangeLevel counts toward the current level,
 * and each level changes the timing of the repeating boil timer. The first boil is a guided round
 * with a gesture hint and a voice tip. After the last level, the pot that gave the final rescue
 * ends the step when its DisAppearCasserole arrives; on TV devices the boiling pot is bound as the
 * remote-control button.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using XPI;
using static XPI.Aud;
using Hotfix.ChineseCharacter;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592b
{
    public class Interaction_0x592b_Widget : InteractionBaseWidget
    {
        public GameObject CasseroleItem { get;private set; }
        public GameObject CasseroleItem1 { get; private set; }
        public GameObject CasseroleItem2 { get; private set; }
        public GameObject CasseroleItem3 { get; private set; }
        public GameObject CasseroleItem4 { get; private set; }
        public GameObject CameraPoint { get; private set; }
        public GameObject FuGameMgr { get; private set; }
        public GameObject CameraPos { get; private set; }
        public GameObject EndElf { get; private set; }
        /// <summary>
        /// The scene prop camera. It is kept off except between FuEndShow and StopSpeak, while the
        /// end elf is shown over the black mask.
        /// </summary>
        private Camera _maskCamera;
        
        [Header("砂锅")]
        public FuCasseroleItem_Widget[] _casseroleItems;
        /// <summary>
        /// Set only by the final rescue. While non-null it makes IsChangeLevel ignore further
        /// rescues, and it marks the pot whose DisAppearCasserole finishes the step.
        /// </summary>
        public FuCasseroleItem_Widget lastCasseroleItem;
        [Header("拯救数量")]
        private int[] _rescuedLevelNum =new int[]{2,3};
        [Header("等级")]
        private int _level;
        private int _rescueNum;
        [Header("间隔时间")]
        private float[] _interalTime=new float[]{2f,1.3f};
        [Header("沸腾时间")]
        private float[] _boilTime=new float[]{2f,1.5f};
        [Header("消失特效")]
        private List<FuCasseroleItem_Widget> _boilCaslist=new List<FuCasseroleItem_Widget>();
        /// <summary>
        /// Pots that may be chosen to boil next. SetBoilCasserole takes from it and
        /// RemoveBoilCasList puts pots back.
        /// </summary>
        public List<FuCasseroleItem_Widget> canBoilCaslist = new List<FuCasseroleItem_Widget>();
        public bool isGameOver;
        public bool isGuide = true;
        private ITimeHandler _gestureClickHandler;
        private List<ITimeHandler> _actionHandler=new List<ITimeHandler>();
        private List<ITimeHandler> _audioTipHandler=new List<ITimeHandler>();
        private BigElfAnim_Widget _endElfAnim_Widget;
        private bool _isTV = false;
        private bool _isBindTVButton = false;
        private GameObject _curButtonOnTVObj;
        public const string AB = "z_0x592b.seg/prefab/interaction_0x592b.prefab";

        protected Interaction_0x592b_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CasseroleItem = BaseView.FindObject("PageItems/沙锅", transform);
            CasseroleItem1 = BaseView.FindObject("PageItems/沙锅 (1)", transform);
            CasseroleItem2 = BaseView.FindObject("PageItems/沙锅 (2)", transform);
            CasseroleItem3 = BaseView.FindObject("PageItems/沙锅 (3)", transform);
            CasseroleItem4 = BaseView.FindObject("PageItems/沙锅 (4)", transform);
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            FuGameMgr = BaseView.FindObject("夫_小游戏", transform);
            CameraPos = BaseView.FindObject("夫_小游戏/CameraPos", transform);
            EndElf = BaseView.FindObject("夫_小游戏/BigElfPos (1)/大精灵", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The end elf starts at zero scale and is grown to full size only in FuEndShow.
            EndElf.transform.localScale = Vector3.zero;
            _endElfAnim_Widget = AddWidget<BigElfAnim_Widget>(EndElf.transform.GetChild(0));
            _endElfAnim_Widget.Init();
            // The five pots are wrapped in the order CasseroleItem to CasseroleItem4. InitGame,
            // SetSpeak and FallDownStart treat index 1 as the starting pot.
            _casseroleItems=new FuCasseroleItem_Widget[5];
            _casseroleItems[0] = this.AddWidget<FuCasseroleItem_Widget>(CasseroleItem.transform);
            _casseroleItems[0].FindOutside(CasseroleItem.transform);
            _casseroleItems[1] = this.AddWidget<FuCasseroleItem_Widget>(CasseroleItem1.transform);
            _casseroleItems[1].FindOutside(CasseroleItem1.transform);
            _casseroleItems[2] = this.AddWidget<FuCasseroleItem_Widget>(CasseroleItem2.transform);
            _casseroleItems[2].FindOutside(CasseroleItem2.transform);
            _casseroleItems[3] = this.AddWidget<FuCasseroleItem_Widget>(CasseroleItem3.transform);
            _casseroleItems[3].FindOutside(CasseroleItem3.transform);
            _casseroleItems[4] = this.AddWidget<FuCasseroleItem_Widget>(CasseroleItem4.transform);
            _casseroleItems[4].FindOutside(CasseroleItem4.transform);
            //摄像机设置
            _maskCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").PropCamera;
            _maskCamera.enabled = false;
            _isTV = ChineseCharacterUtility.IsTV();
            // OnDisable is hooked to the object's disable event here and unhooked in OnDispose.
            gameObject.HandleOnDisableEvent(OnDisable);
        }

        /// <summary>
        /// 获得需要达成的目标数
        /// </summary>
        /// <returns></returns>
        public int GetTargetCount()
        {
            // Sums the per-level counts: 2 + 3 = 5 rescues for the whole game.
            int count = 0;
            for (int i = 0; i < _rescuedLevelNum.Length; i++)
            {
                count += _rescuedLevelNum[i];
            }
            return count;
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            // Skips the unhook and TV unbinding when the GameObject is already gone.
            if (gameObject == null)
            {
                return;
            }
            gameObject.UnHandleOnDisableEvent(OnDisable);
            UnbindTVButton();
        }

        public void InitGame(string character)
        {
            _boilCaslist.Clear();
            canBoilCaslist.Clear();
            // Every pot gets the character and this widget. InitCasserole is skipped for index 1,
            // which enters through FallDownAndStart instead.
            for (int i = 0; i < _casseroleItems.Length; i++)
            {
                _casseroleItems[i].SetCasseroleParamer(character,this);
                if (i!=1)
                {
                    _casseroleItems[i].InitCasserole();
                }
            }
        }
        public void SetSpeak(float time)
        {
            _casseroleItems[1].bigElfItem.SetBigElfSpeak(time);
        }

        /// <summary>
        /// 初始精灵出场
        /// </summary>
        public void FallDownStart()
        {
            _casseroleItems[1].FallDownAndStart();
        }
        /// <summary>
        /// 开始游戏
        /// </summary>
        public void StartGame()
        {
            //开启循环播放沸腾音效
            Audio.Sound.Play("z_0x592b.seg/audio/sound/sfxcgxzfu09401.ogg", true);
            // Moves the camera over 0.5 s. After the same 0.5 s it binds the starting pot for the
            // TV remote, resets the rescue count and starts the first boil, which is the guided
            // one while isGuide is true.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", new object[] { CameraPos.transform, 0.5f });
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                BindTVButton(_casseroleItems[1].gameObject);
                _rescueNum = 0;
                SetBoilCasserole();
                
            }, 0.5f);
        }
        /// <summary>
        /// 取消沸腾循环
        /// </summary>
        public void CancelInvokeBoilSet()
        {
            // Stops the repeating boil timer and ends boiling on any pot still boiling.
            ChineseCharacterUtility.CancelInvokeRepeating(_actionHandler);
            for (int i = 0; i < _casseroleItems.Length; i++)
            {
                if (_casseroleItems[i].IsInBoiling())
                {
                    _casseroleItems[i].SetUnBoiling();
                }
            }
        }

        public void BoilCasseroleSet()
        {
            // Passes the interval and the interval plus boil time for the current level: 2 and 4
            // at level 0 (2 + 2), and 1.3 and 2.8 at level 1 (1.3 + 1.5).
            _actionHandler = ChineseCharacterUtility.InvokeRepeating(RefSObject, SetBoilCasserole,_interalTime[_level],_interalTime[_level] + _boilTime[_level],0);
        }
        public void SetBoilCasserole()
        {
            // Picks a random pot from canBoilCaslist. The integer Range excludes its upper bound,
            // giving 0 to Count - 1, and the list must not be empty. In the guided round the last
            // pot in the list is used instead, and the tips start at once.
            int index = UnityEngine.Random.Range(0, canBoilCaslist.Count);
            if (isGuide)
            {
                index = canBoilCaslist.Count-1;
                InvokeTip(0f);
            }
            // The chosen pot boils for the current level's boil time and becomes the TV button on
            // TV. It then moves from the available list to the boiling list.
            canBoilCaslist[index].SetBoiling(_boilTime[_level]);
            if (_isTV)
            {
                BindTVButton(canBoilCaslist[index].gameObject);
            }
            _boilCaslist.Add(canBoilCaslist[index]);
            canBoilCaslist.Remove(canBoilCaslist[index]);
        }
        public void InvokeTip(float time)
        {
            // Earlier tip timers are cancelled first, so repeated calls replace rather than add
            // timers, and nothing is scheduled once the game is over. The gesture hint fires once
            // and only in the guided round; the voice tip repeats every 7 s after the given delay.
            CancleTip();
            if (!isGameOver)
            {
                if (isGuide)
                {
                    _gestureClickHandler = ChineseCharacterUtility.Invoke(RefSObject, GestureClickTip, time);
                }
                _audioTipHandler = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlaySoundTip,time,7);
            }
        }
        public void CancleTip()
        {
            // Also hides the on-screen guide and cuts off the guided voice clip if it is playing.
            ChineseCharacterUtility.CancelInvoke(_gestureClickHandler);
            ChineseCharacterUtility.CancelInvokeRepeating(_audioTipHandler);
            AppCore.Facade?.SendNotification("guidecmds_hide_guide");
            StopVoice("z_0x592b.seg/audio/voice/vxzfu002.ogg");
        }
        /// <summary>
        /// 手势点击 沙锅提示
        /// </summary>
        private void GestureClickTip()
        {
            // Does nothing if no pot is boiling or the game is over by the time the delay ends.
            if (_boilCaslist.Count > 0 && !isGameOver)
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide",_boilCaslist[0].bigElfItem.transform.position);
            }
        }
        /// <summary>
        /// 播放提示语音
        /// </summary>
        private void PlaySoundTip()
        {
            // The clip is chosen on each repeat, so once isGuide is cleared the next repeat plays
            // the other voice clip.
            if (isGuide)
            {
                Audio.Voice.Play("z_0x592b.seg/audio/voice/vxzfu002.ogg");
            }
            else
            {
                Audio.Voice.Play("z_0x592b.seg/audio/voice/vxzfu003.ogg");
            }
        }

        public void StopVoice(string audioName)
        {
            IAudioPlaybackInfo voicePlaybackInfo= Audio.Voice.GetInfo(audioName);
            if (voicePlaybackInfo != null)
            {
                voicePlaybackInfo.Stop();
            }
        }

        public void RemoveBoilCasList(FuCasseroleItem_Widget item)
        {
            // Returns a pot from the boiling list to the available list.
            canBoilCaslist.Add(item);
            _boilCaslist.Remove(item);
        }
        /// <summary>
        /// 数量增加
        /// </summary>
        public void  IsChangeLevel(FuCasseroleItem_Widget fuCasserole)
        {
            // Rescues reported after the game is over are logged and ignored.
            if (lastCasseroleItem!=null)
            {
                Log.Info("已经达到目标，但是再多点击一次");
                return;
            }
            // The first rescue ends the guided round and starts the repeating boil timer with
            // level 0 timing.
            if (isGuide)
            {
                isGuide = false;
                BoilCasseroleSet();
            }
            UnbindTVButton();
            CancleTip();
            // For example, rescues 1 and 2 complete level 0, so _level becomes 1, the count resets
            // and the timer restarts with level 1 timing. Rescues 3 to 5 then reach 3, _level
            // becomes 2, which equals the array length, and the game ends.
            _rescueNum++;
            if (_rescueNum==_rescuedLevelNum[_level])
            {
                _level++;
                //展示最后一个沙锅小人结束游戏
                if (_level==_rescuedLevelNum.Length)
                {
                    // The boil timer is stopped, the rescuing pot is kept as lastCasseroleItem,
                    // and the tips are cleared.
                    CancelInvokeBoilSet();
                    lastCasseroleItem = fuCasserole;
                    isGameOver = true;
                    CancleTip();
                }
                else
                {
                    _rescueNum = 0;
                    CancelInvokeBoilSet();
                    BoilCasseroleSet();
                }
            }
        }
        /// <summary>
        /// 沙锅释放完毕动画.
        /// </summary>
        public void DisAppearCasserole(FuCasseroleItem_Widget fuCasserole)
        {
            // Only the pot kept by the final rescue ends the step: the boiling loop sound stops
            // and _finishCallBack is invoked if it is set.
            if (lastCasseroleItem==fuCasserole)
            {
                StopSound("z_0x592b.seg/audio/sound/sfxcgxzfu09401.ogg");
                _finishCallBack?.Invoke();
            }
        }

        /// <summary>
        ///END
        /// </summary>
        public void FuEndShow(float sTime)
        {
            // Shows the black mask, turns on the prop camera and moves the end elf to layer 13. It
            // then scales the elf from zero to 1 over sTime, with SetLink tying the tween to the
            // elf object.
            AppCore.UI.Show(UIs.WndBlackMask);
            _maskCamera.enabled = true;
            ChineseCharacterUtility.ChangeLayer(EndElf.transform,13);
            EndElf.transform.DOScale(1, sTime).SetLink(EndElf); ;
        }

        /// <summary>
        /// 对话
        /// </summary>
        public void SpeakShowEnd()
        {
            _endElfAnim_Widget.SetAnim("Speak");
        }
        public void StopSpeak(float time=0.2f)
        {
            // Stops the speaking sound and idles the elf. After time seconds it undoes FuEndShow:
            // the mask closes, the camera turns off, the layer goes back to 0 and the elf is
            // hidden.
            StopSound("z_0x592b.seg/audio/sound/sfxcgxzfu09403.ogg");
            _endElfAnim_Widget.SetAnim("Idle");
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                AppCore.UI.Close(UIs.WndBlackMask);
                _maskCamera.enabled = false;
                ChineseCharacterUtility.ChangeLayer(EndElf.transform, 0);
                ShowDisappearEF();
            },time);
           
        }
        /// <summary>
        /// 闭合消失
        /// </summary>
        public void ShowDisappearEF()
        {
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty026.ogg");
            EndElf.gameObject.SetActive(false);
        }
        public void OnDisable()
        {
            // Cleanup on disable: closes the mask and stops both looping sounds, the boil timer
            // and the tips.
            AppCore.UI.Close(UIs.WndBlackMask);
            StopSound("z_0x592b.seg/audio/sound/sfxcgxzfu09401.ogg");
            StopSound("z_0x592b.seg/audio/sound/sfxcgxzfu09403.ogg");
            ChineseCharacterUtility.CancelInvokeRepeating(_actionHandler);
            CancleTip();
        }
        public  void StopSound(string soundName)
        {
            var soundPlaybackInfo = Audio.Sound.GetInfo(soundName);
            // Stops the sound only when playback info exists and it is still playing.
            if (soundPlaybackInfo != null&&soundPlaybackInfo.IsPlaying)
            {
                soundPlaybackInfo.Stop();
            }
        }

        /// <summary>
        /// 电视薄板绑定控件
        /// </summary>
        /// <param name="objItem">游戏对象</param>
        private void BindTVButton(GameObject objItem)
        {
            // Acts only on TV. Any previously bound object is unbound, the new one is added and
            // made the default item, and the cursor is hidden.
            if (_isTV)
            {
                _isBindTVButton = true;
                if (_curButtonOnTVObj != null)
                {
                    UnbindTVButton();
                }
                _curButtonOnTVObj = objItem;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, _curButtonOnTVObj);
                SetDefaultButton();
            }
        }
        /// <summary>
        /// 设置当前绑定的工程为默认选项
        /// </summary>
        private void SetDefaultButton()
        {
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, _curButtonOnTVObj);
            Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
        }
        /// <summary>
        /// 解绑当前工程
        /// </summary>
        private void UnbindTVButton()
        {
            // Hides the cursor and removes the current object from the default remote-control
            // manifest.
            if (!_isTV) { return; }
            Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
            _isBindTVButton = false;
            if (_curButtonOnTVObj != null)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, _curButtonOnTVObj);
            }
        }
    }
}
