/*
 * Runs the read-aloud step for one character in the premium interaction flow. It listens for
 * notifications and passes display commands on to its widget. An update notice stores the
 * character, resets state and starts a coroutine that checks microphone permission. With
 * permission, or always on TV, it plays a prompt voice and then starts ReadWord, which records
 * either locally or through the SDK. Most result paths (good, not good, no network, no permission)
 * end in PlayGoodResultFeedback, which raises the exercise count and calls FinishStep; FinishStep
 * and the skip paths cancel the tokens, coroutines and invokes tied to RefSObject, so each await
 * re-checks Destroyed or IsShowStep.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;


namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    public class PremiumReadStepBlock : ReadBaseBlock
    {
        /// <summary>
        /// Declared with new so it hides the base constant, and it is passed to the base
        /// constructor as this block's name.
        /// </summary>
        public new const string NAME = "PremiumReadStepBlock";
        
        private PremiumInteractionStepProxy _stepProxy;
        private PremiumReadStepWidget _view;
        /// <summary>
        /// Copied from StorageGuideDataProxy at every step start; when it is false, the one-time
        /// intro voice plays before reading.
        /// </summary>
        private bool _isFirstAudioTip;
        private bool _isTriggerPermissionAutoPause;

        public PremiumReadStepBlock() : base(NAME)
        {
        }
        
        public override List<string> ListenNotices()
        {
            // The base call fills _listenNotices first, and these five names are appended to that
            // same list.
            base.ListenNotices();
            _listenNotices.AddRange(new List<string>() 
            {
                "premiuminteractionbasecmds_update_read_step",
                "readstepcmds_play_effect_show",
                "readstepcmds_play_effect_hide",
                "readstepcmds_show_progress",
                "readstepcmds_hide_progress",
            });

            return _listenNotices;
        }
        
        public override void HandleNotices(string name, object[] args)
        {
            // The base class handles its own notices first. The casts below expect a string for
            // the update notice and a boxed float for show_progress; any other boxed type throws
            // InvalidCastException.
            base.HandleNotices(name, args);
            switch (name)
            {
                case "premiuminteractionbasecmds_update_read_step":
                    UpdateInitReadStep((string)args[0]);
                    break;
                case "readstepcmds_show_progress":
                    // Relies on OnRegistered having already set _view; a view that is not a
                    // PremiumReadStepWidget leaves it null.
                    _view.ShowProgress((float)args[0]);
                    break;
                case "readstepcmds_hide_progress":
                    _view.HideProgress();
                    break;
                case "readstepcmds_play_effect_show":
                    _view.PlayEffectShow();
                    break;
                case "readstepcmds_play_effect_hide":
                    _view.PlayEffectHide();
                    break;
            }
        }
        
        protected override void OnRegistered()
        {
            base.OnRegistered();
            _view = ViewComponent as PremiumReadStepWidget;
            // The proxy is fetched by the name "PremiumInteractionProxy"; only Skip and ForceSkip
            // use it, to read IsReadStep.
            _stepProxy = AppCore.Facade.GetProxy<PremiumInteractionStepProxy>("PremiumInteractionProxy");
        }
        
        private void UpdateInitReadStep(string character)
        {
            _isFirstAudioTip = AppCore.Facade
                .GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").IsFirstPremiumReadStepAudioTipOver;
            Log.Info($"跟读---------------读步骤开始----{character}----_isFirstAudioTip:{_isFirstAudioTip}---istv：{_isTv}---", Color.green);
            // State is reset before the new character is stored and before the rest system is
            // closed; FinishStep and ForceSkip send the matching open notice.
            ResetParameter();
            _readStepProxy.Character =character;
            SendNotification("readstepcmd_close_rest_sys");
            ChineseCharacterUtility.StartCor(RefSObject,CheckAndStartShow());
        }
        
         private IEnumerator CheckAndStartShow()
         {
             // Cleared again in PlayGoodResultFeedback when the step succeeds.
             _readStepProxy.IsInReading = true;
             bool hasRecordPermission = _readStepProxy.NativeProtocolProxy.HasRecordPermission();
             Log.Info($"跟读=======CheckMicrophonePermission===={hasRecordPermission}==========", Color.green);
             // On TV the permission result is ignored. The branch below also skips setting
             // IsWaitingCheckPermission and permissionState there.
             if (_isTv)
             {
                 hasRecordPermission = true;
             }
             
             // Without permission the intro voice plays and its length is awaited, followed by a
             // 0.6 s idle pause, and then a permission check is requested. Reading is not started
             // on this path.
             if (!hasRecordPermission)
             {
                 SendNotification("premiuminteractionbasecmds_play_taiyi_speak");
                 yield return Coro.Wait(Audio.Voice.Play("premiuminteractionstep.seg/audio/voice/vxzty2401.ogg").Length);
                 SendNotification("premiuminteractionbasecmds_play_taiyi_idle");
                 yield return  Coro.Wait(0.6f);
                 SendNotification("readstepcmd_check_microphone_permission");
             }
             else
             {
                 if (!_isTv)
                 {
                     _readStepProxy.IsWaitingCheckPermission = false;
                     _readStepProxy.permissionState = 1;
                 }

                 SendNotification("premiuminteractionbasecmds_play_taiyi_speak");

                 if (!_isFirstAudioTip)
                 {
                     // The flag is saved before the voice is awaited, so leaving during the voice
                     // still marks the intro as played.
                     _isFirstAudioTip = true;
                     AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").IsFirstPremiumReadStepAudioTipOver = _isFirstAudioTip;
                     yield return Coro.Wait(Audio.Voice.Play("premiuminteractionstep.seg/audio/voice/vxzty2401.ogg").Length);
                 }
                 PlayStartTalkAndStartRead();
             }
         }
         
         protected override void PlayStartTalkAndStartRead()
         {
             _readStepProxy.IsRealRead = true;
             SendNotification("premiuminteractionbasecmds_play_taiyi_speak");
             float time=Audio.Voice.Play("premiuminteractionstep.seg/audio/voice/vxzty2402.ogg").Length;
             // A clip length of 0.01 s or less falls back to 1 s, so 0.005 becomes 1 and 2.3 stays
             // 2.3.
             time = time > 0.01f ? time : 1; 
             // The handle is kept in _readCor so that CancelReadCor in FinishStep can cancel a
             // read that has not started yet.
             _readCor=ChineseCharacterUtility.Invoke(RefSObject,()=> {ChineseCharacterUtility.StartCor(RefSObject,ReadWord());},time);
         }
         
         private IEnumerator ReadWord()
         {
             Log.Info($"跟读=ReadWord======家长验证：{_readStepProxy.IsShowVerification}：false=======_isOpenSettingPause：{_isOpenSettingPause}：false=", Color.green);
             SendNotification("premiuminteractionbasecmds_play_taiyi_idle");
             // While parental verification or the settings pause is shown, the shine and
             // pronunciation are skipped, but the BGM pause and recording still go ahead.
             if (!(_readStepProxy.IsShowVerification || _isOpenSettingPause))
             {
                 SendNotification("premiuminteractionbasecmds_shine_character");
                 SendNotification("premiuminteractionstepcmds_play_charater_pronounciation",_readStepProxy.Character);
             }
             
             AppCore.Facade.SendNotification("audioplaymanagercmds_pause_bgm",true);
             // Recording begins 1.5 s after the pronunciation notice.
             yield return Coro.Wait(1.5f);
             Log.Info($"跟读==是否为预装：{ChineseCharacterUtility.IsPreinstall()}", Color.green);
             
            if (Application.isEditor || ChineseCharacterUtility.IsCloseSingsoundRead())
            {
                // Any earlier local recording coroutine is removed first, so only one
                // RecordNotFromSDK runs at a time.
                RemoveLocalRecordCor();
                _localRecordCoroutine = ChineseCharacterUtility.StartCor(RefSObject,RecordNotFromSDK());
            }
            else
            {
                RecordFromSDK();
            }
         }
         
         /// <summary>
         /// The method is async void, so callers cannot await it. It sets the read status and the
         /// success flag before any branch. The isTianMao path gives feedback at once. The TV path
         /// replays the character and gives feedback 1 s later through Invoke. Otherwise it waits
         /// for VoiceReadBySelf and stops if that returns false or the block has been destroyed.
         /// </summary>
         protected override async void FollowReadGood()
         {
             bool isTianMao = _readStepProxy.ConfigProxy.isTianMao;
             _readStatus = SharjahEventProxy.ReadStatus.读对;

             _readStepProxy.IsReadingSuccess = true;
             if (isTianMao)
             {
                 StartGoodResultFeedback();
             }
             else
             {
                 if (_isTv)
                 {
                     // 播放按钮亮起
                     SendNotification("premiuminteractionbasecmds_shine_character");
                    SendNotification("premiuminteractionstepcmds_play_charater_pronounciation", _readStepProxy.Character);
                    // 出现图标
                    SendNotification("readstepcmds_play_effect_show");
                    ChineseCharacterUtility.Invoke(RefSObject,()=>
                    {
                        StartGoodResultFeedback();
                    },1f);
                    return;
                }

                bool isReadOver = await VoiceReadBySelf();

                if (!isReadOver)
                {
                    return;
                }

                if (Destroyed)
                {
                    return;
                }

                StartGoodResultFeedback();
            }
        }
        
        /// <summary>
        /// Handles a poor reading. After the self-read voice, a second voice plays and its length
        /// plus 0.2 s is awaited; for example, a 2.0 s clip gives a 2.2 s wait. The character is
        /// then shone and pronounced, 1.2 s passes, and feedback runs only if CheckReadAgain
        /// returns true. _level is not set to 2 on this path.
        /// </summary>
        protected override async void FollowReadNotGood()
        {
            if (Destroyed)
            {
                return;
            }
            XPI.Log.Info($"跟读=======有权限=====", UnityEngine.Color.green);
            bool isReadOver = await VoiceReadBySelf();

            if (!isReadOver)
            {
                return;
            }
            //播不好回放
            ResetVoiceToken(true);
            var audio = await Audio.Voice.PlayAsync("premiuminteractionstep.seg/audio/voice/vxzty1204.ogg", _voiceTokenSource.Token);
            if (Destroyed)
            {
                return;
            }

            // Stops here if the step was closed while the voice was loading. The checks after each
            // delay cover the same case later on.
            if (!_readStepProxy.IsShowStep)
            {
                return;
            }
            
            await UniTask.DelaySeconds((float)audio.Length + 0.2f, false, PlayerLoopTiming.Update, _voiceTokenSource.Token);
            
            if (Destroyed || !_readStepProxy.IsShowStep)
            {
                return;
            }

            SendNotification("premiuminteractionbasecmds_shine_character");
            SendNotification("premiuminteractionstepcmds_play_charater_pronounciation", _readStepProxy.Character);
            await UniTask.DelaySeconds(1.2f, false, PlayerLoopTiming.Update, _voiceTokenSource.Token);
            
            if (Destroyed || !_readStepProxy.IsShowStep)
            {
                return;
            }
            
            if (await CheckReadAgain())
            {
                _feedBackCor=ChineseCharacterUtility.StartCor(RefSObject,PlayGoodResultFeedback());
            }
        }
        
        private void StartGoodResultFeedback()
        {
            // The same value is set by ShowAndHideProgressRead before its own feedback.
            _level = 2;
            _feedBackCor=ChineseCharacterUtility.StartCor(RefSObject,PlayGoodResultFeedback());
        }
        
        private IEnumerator PlayGoodResultFeedback()
        {
            _readStepProxy.IsInReading = false;
            // The energy effect is only sent while the widget shows its speaker. After 0.2 s the
            // BGM is resumed, and after 0.5 s more the count is added and the step is finished.
            if (_view.isShowSpeaker)
            {
                SendNotification("premiuminteractionbasecmds_show_read_energy", _view.TailEffectParentTrans.transform);
            }
            SendNotification("readstepcmds_play_effect_hide");
            yield return Coro.Wait(0.2f);
            SendNotification("audioplaymanagercmds_unpause_bgm");
            Log.Warning("PlayGoodResultFeedback!!!!!!");
            yield return Coro.Wait(0.5f);
            // The notice carries a single object[] argument that wraps a one-item list holding the
            // current character.
            AppCore.Facade.SendNotification("characterlearningpremiumcmds_add_exercise_count", new object[] { new List<string>() { _readStepProxy.Character } });
            FinishStep();
        }
        
        /// <summary>
        /// Cleanup runs in this order: reopen the rest system, cancel the voice token, stop the
        /// local recording and any pending read start, skip the view, and stop speech evaluation. A
        /// normal finish saves data and sends the finish notice, or calls ForceSkip when
        /// _isForceSkip is set. A skip calls ForceSkip without saving.
        /// </summary>
        protected override void FinishStep(bool isSkip=false)
        {
            SendNotification("readstepcmd_open_rest_sys");
            ResetVoiceToken();
            RemoveLocalRecordCor();
            CancelReadCor();
            if (_view != null)
            {
                _view.Skip();
            }
            SendNotification("speechevalcmds_manual_stop");
            if (!isSkip)
            {
                SaveData();
                if(!_isForceSkip)
                    SendNotification("premiuminteractionbasecmds_finish_read_step");
                else
                    ForceSkip();
            }
            else
            {
                ForceSkip();
            }
            // This is cleared only after ForceSkip has run, so ForceSkip's guard still sees the
            // earlier value.
            _readStepProxy.IsShowStep = false;
            if (_view != null)
            {
                RemoveFeedBackCor();
                _feedBackCor = null;
            }
            // Any coroutine or delayed call still registered on RefSObject is dropped here,
            // including TV feedback whose Invoke delay has not yet run.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
        }
        
        protected override void Skip()
        {
            Log.Warning($"跟读=====跳过====={_readStepProxy.IsShowStep}====={_stepProxy.IsReadStep}=");
            // Does nothing unless the step is shown or the step proxy reports the read step.
            if (!_readStepProxy.IsShowStep && !_stepProxy.IsReadStep)
            {
                return;
            }
            SendNotification("audioplaymanagercmds_skip_permission");
            FinishStep(true);
        }
        
        protected override void ForceSkip()
        {
            // The character list is cleared before the guard, so it is cleared even when the
            // method returns early.
            _readStepProxy.characterList = null;
            if (!_readStepProxy.IsShowStep && !_stepProxy.IsReadStep)
            {
                return;
            }
            
            // 打开休眠系统
            SendNotification("readstepcmd_open_rest_sys");
            SendNotification("premiuminteractionbasecmds_skip_premium_read_step");
        }
         
        /// <summary>
        /// Fakes a reading when there is permission but no network. After 4 s on the fake-read
        /// token, it runs the same progress sequence as the no-permission path.
        /// </summary>
        protected override async void HasPermissionButNoNet()
        {
            XPI.Log.Info($"有录音权限无网络，假跟读---====", UnityEngine.Color.green);
            _readStepProxy.IsFakeRead = true;
            ResetFakeReadToken(true);
            await UniTask.DelaySeconds(4f, false, PlayerLoopTiming.Update, _fakeReadTokenSource.Token);
            if (Destroyed)
            {
                return;
            }
            
            ShowAndHideProgressRead();
        }
        
        /// <summary>
        /// 无录音权限假跟读
        /// </summary>
        protected override async void HasNoPermissionPlay()
        {
            // For example, a 2 s prompt gives 2 + 0.3 + 0.7 = 3 s before the BGM pauses and the
            // progress bar starts.
            XPI.Log.Info($"无录音权限，假跟读---", UnityEngine.Color.green);
            _readStepProxy.IsFakeRead = true;
            ResetFakeReadToken(true);
            
            SendNotification("premiuminteractionbasecmds_play_taiyi_speak");
            float time = Audio.Voice.Play("premiuminteractionstep.seg/audio/voice/vxzty2402.ogg").Length;
            await UniTask.DelaySeconds(time, false, PlayerLoopTiming.Update, _fakeReadTokenSource.Token);
            if (Destroyed)
            {
                return;
            }
            SendNotification("premiuminteractionbasecmds_play_taiyi_idle");
            SendNotification("premiuminteractionstepcmds_play_charater_pronounciation",_readStepProxy.Character);
            await UniTask.DelaySeconds(0.3f, false, PlayerLoopTiming.Update, _fakeReadTokenSource.Token);
            if (Destroyed)
            {
                return;
            }
            SendNotification("premiuminteractionbasecmds_shine_character");
            await UniTask.DelaySeconds(0.7f, false, PlayerLoopTiming.Update, _fakeReadTokenSource.Token);
            if (Destroyed)
            {
                return;
            }
            SendNotification("audioplaymanagercmds_pause_bgm");
            ShowAndHideProgressRead();
        }
        
        private async void ShowAndHideProgressRead()
        {
            RemoveFeedBackCor();
            // A fresh fake-read token is created here, so the progress waits and the feedback
            // delay share one token.
            ResetFakeReadToken(true);
            // _maxReadTime is both the progress value sent to the widget and the length of the
            // wait that follows, after which the bar is hidden.
            SendNotification("readstepcmds_show_progress",_maxReadTime);
            await UniTask.DelaySeconds(_maxReadTime, false, PlayerLoopTiming.Update, _fakeReadTokenSource.Token);
            if (Destroyed)
            {
                return;
            }
            SendNotification("readstepcmds_hide_progress");
            
            // The fake read always counts as a success: _level is set to 2 and the normal good
            // feedback runs after 0.7 s.
            _readStepProxy.IsFakeRead = false;
            _level = 2;
            SendNotification("premiuminteractionbasecmds_shine_character");
            SendNotification("premiuminteractionstepcmds_play_charater_pronounciation",_readStepProxy.Character);
            await UniTask.DelaySeconds(0.7f, false, PlayerLoopTiming.Update, _fakeReadTokenSource.Token);
            if (Destroyed)
            {
                return;
            }
            _feedBackCor=ChineseCharacterUtility.StartCor(RefSObject,PlayGoodResultFeedback());
        }
        
        protected override void ReadAgain()
        {
            // Unlike RestartRead, this skips the prompt voice and goes straight to ReadWord with
            // IsRealRead set.
            ResetRead();
            
            _readStepProxy.IsRealRead = true;
            ChineseCharacterUtility.StartCor(RefSObject,ReadWord());
        }
         
        protected override void RestartRead()
        {
            ResetRead();
            // The read state is reset first; PlayStartTalkAndStartRead then replays the prompt and
            // starts ReadWord after it ends.
            PlayStartTalkAndStartRead();
        }
    }
}
