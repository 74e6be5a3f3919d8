/*
 * Runs the follow-read step of character learning. On the start notice it picks the read
 * interaction type, loads the interaction prefab, waits until the prefab reports that it has
 * loaded, configures the camera and book pages, and flips the book. On the environment-ready
 * notice it starts the interaction, checks microphone permission (not on TV), shows the character
 * panel, and ReadWord plays the pronunciation before recording locally or through the SDK. The
 * good result, the not-good result and both fake-read paths end in PlayGoodResultFeedback, and
 * that ends in FinishStep, which tears everything down and resets the _isLoadedInteraction and
 * _hasStartInteraction flags.
 */
using System;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Audio = Hotfix.Audio;
using DG.Tweening;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.ReadStep
{
    public class ReadStepBlock : ReadBaseBlock
    {
        /// <summary>
        /// Hides the base NAME with new, so the base constructor receives this block's own name.
        /// </summary>
        public new const string NAME = "ReadStepBlock";

        /// <summary>
        /// Supplies the character list, the current character index and the lesson index, which are
        /// used to choose the read type and the character being read.
        /// </summary>
        private CharacterLearningProxy _characterLearningProxy;

        //互动
        private GameObject _readInteractionManager;
        /// <summary>
        /// Wraps the instantiated interaction prefab. It is null until the load in
        /// InitReadInteractionManager finishes and again after FinishStep, so most methods check it
        /// before use.
        /// </summary>
        private ReadInteractionManagerWidget _readInteractionManagerWidget;

        //开始互动
        private bool _hasStartInteraction;
        /// <summary>
        /// Only the widget's LoadInteraction callback sets this, and WaitingLoadInteraction polls
        /// it. _hasStartInteraction above stops StartReadInteraction from running twice. FinishStep
        /// is the only place that clears both flags.
        /// </summary>
        private bool _isLoadedInteraction;
        
        public ReadStepBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Adds this block's two notices to _listenNotices after the base call, then returns that
        /// same list.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.AddRange(new List<string>()
            {
                "readstepcmds_start_read_step",
                "readstepcmds_interaction_environment_ready",
            });
            
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            // The start notice carries two bools, isFirstLearning then isForward. They are cast
            // without checks and passed on to the book flip at the end of WaitingLoadInteraction.
            switch (name)
            {
                case "readstepcmds_start_read_step":
                    UpdateInitReadStep((bool)args[0], (bool)args[1]);
                    break;
                case "readstepcmds_interaction_environment_ready":
                    StartReadInteraction();
                    break;
            }
        }

        private bool _isTriggerPermissionAutoPause = false;
        
        protected override void OnRegistered()
        {
            base.OnRegistered();

            _characterLearningProxy = AppCore.Facade.GetProxy<CharacterLearningProxy>("CharacterLearningProxy");

            // Picks the interaction type once at registration. UpdateInitReadStep repeats this so
            // the type follows the current character or lesson at each start.
            SetReadType();
        }

        private void SetReadType()
        {
            ReadInteractionType type;
            // In a connect course the lesson is looked up from the current character through
            // TableDataProxy. Otherwise the current lesson index is used directly. Both paths then
            // set the type and interaction name on the read-step proxy.
            if (_readStepProxy.GameProxy.isFromConnectCourse)
            {
                type = _readStepProxy.ConfigProxy.GetReadType(
                    AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetLessonId(
                        _characterLearningProxy.Characters[_characterLearningProxy.CurCharacterIndex]));
            }
            else
            {
                type = _readStepProxy.ConfigProxy.GetReadType(_characterLearningProxy.CurLessonIndex);
            }
            _readStepProxy.SetInteractionType(type);
            _readStepProxy.SetInteractionName();
        }

        /// <summary>
        /// 来自首页的调用，就是跟读的开始/描红结束了，才是开始跟读流程的
        /// 1，再从创建跟读UI开始等
        /// 2，重配互动，配书页
        /// </summary>
        /// <param name="isFirstLearning">isFirstLearning</param>
        /// <param name="isForward">isForward</param>
        private void UpdateInitReadStep(bool isFirstLearning, bool isForward)
        {
            XPI.Log.Info("---------------读步骤开始--------------");
            //1，再从创建跟读UI开始等
            SetReadType();
            
            // InitReadInteractionManager is async void and returns at its first await, so the
            // lines below run before the prefab exists. _isLoadedInteraction is therefore normally
            // still false here, which the log reports and the coroutine then waits out.
            InitReadInteractionManager();
            SendNotification("readstepcmds_ready_interaction_page_tex");
            
            if (!_isLoadedInteraction)
            {
                XPI.Log.Info($"还没加载完跟读互动=={_readStepProxy.Type}", Color.red);
            }
            // The first audio tip applies only to the character at index 0.
            _readStepProxy.IsFirstAudioTip = _characterLearningProxy.CurCharacterIndex == 0;
            _readStepProxy.IsOpenPermissionWindow = false;
            ResetParameter();
            _readStepProxy.Character = _characterLearningProxy.Characters[_characterLearningProxy.CurCharacterIndex];
            // The coroutine polls _isLoadedInteraction, which the load callback sets, so this is
            // where the asynchronous load joins back into the step.
            ChineseCharacterUtility.StartCor(RefSObject, WaitingLoadInteraction(isFirstLearning, isForward));
        }

        /// <summary>
        /// 创建跟读UI
        /// </summary>
        private async void InitReadInteractionManager()
        {
            XPI.Log.Info("跟读===预加载跟读对象，InitReadInteractionManager："+_readStepProxy.IsShowStep.ToString());
            // Cancellation comes back as a flag instead of being thrown. If the result is null, or
            // the block was destroyed during the await, nothing is created and the wait coroutine
            // keeps polling until the step is hidden.
            var (isCanceled, gameResoure) = await _readStepProxy.GetLoadManagerObj().SuppressCancellationThrow();
            if (gameResoure != null && !Destroyed)
            {
                // Creates the instance only once per step. FinishStep destroys the object, and
                // Unity's overloaded equality makes the destroyed reference compare equal to null,
                // so the next start creates a new one.
                if (_readInteractionManager == null)
                {
                    _readInteractionManager = GameObject.Instantiate(gameResoure);
                    _readInteractionManagerWidget =
                        AddWidget<ReadInteractionManagerWidget>(_readInteractionManager.transform);
                    // This callback is the only place where _isLoadedInteraction becomes true.
                    _readInteractionManagerWidget.LoadInteraction(() =>
                    {
                        XPI.Log.Info("has loadedinteraction");
                        _isLoadedInteraction = true;
                    });
                }
            }
        }

        private IEnumerator WaitingLoadInteraction(bool isFirstLearning, bool isForward)
        {
            // Checks every 0.1 s and stops waiting if the block is destroyed or the step is
            // hidden. The notices below are still sent in that case, and the widget null check
            // skips page setup when nothing was loaded.
            while (!_isLoadedInteraction)
            {
                XPI.Log.Info($"跟读===等待加载互动，_isLoadedInteraction：{_isLoadedInteraction}", Color.yellow);
                yield return Coro.Wait(0.1f);
                if (Destroyed || !_readStepProxy.IsShowStep)
                {
                    break;
                }
            }

            XPI.Log.Info($"跟读===加载互动完成，_isLoadedInteraction：{_isLoadedInteraction}", Color.yellow);
            //播放资源前的通知外部的音效资源
            SendNotification("readstepcmd_close_rest_sys");
            //1，重配互动，配书页
            if (_readInteractionManagerWidget != null)
            {
                _readInteractionManagerWidget.Init();
                // 初始化相机
                if (null != _readInteractionManagerWidget.GetInteractionCamPoint())
                {
                    SendNotification("scenecameracmds_move_to_point", _readInteractionManagerWidget.GetInteractionCamPoint());
                }
                
                SendNotification("readstepcmds_page_items_configuration_complete", 
                    _readInteractionManagerWidget.GetInteractionPageInfoDic(),
                    _readInteractionManagerWidget.GetInteractionPageItem());

                XPI.Log.Info($"跟读===书页配置，_readInteractionManagerWidget：{_readInteractionManagerWidget == null}", Color.yellow);
            }
            // The book flip is sent even when the widget is null, using the two bools from the
            // start notice.
            SendNotification("interactionstepcmds_flip_book", isFirstLearning, isForward);
            yield break;
        }
        #region 开始互动
        /// <summary>
        /// 开始互动,点击互动
        /// </summary>
        private void StartReadInteraction()
        {
            // Returns without starting in three cases: the widget is not loaded yet, the widget
            // already reports an interaction in progress, or this step has already started one.
            // Only the first ready notice after loading gets through.
            if (_readInteractionManagerWidget == null || _readInteractionManagerWidget.IsInteraction() ||
                _hasStartInteraction)
            {
                XPI.Log.Info($"_readInteractionManagerWidget是空：{_readInteractionManagerWidget == null}==" +
                             $"互动为空：{_readInteractionManagerWidget != null && _readInteractionManagerWidget.IsInteraction()}===" +
                             $"已经开始互动：{_hasStartInteraction}，=true，返回", Color.red);
                return;
            }
            
            _hasStartInteraction = true;
            
            // CheckAndStartShow runs as the callback of the widget's PlayStart.
            _readInteractionManagerWidget.PlayStart(CheckAndStartShow);
        }
        /// <summary>
        /// 检测权限和联网
        /// </summary>
        private void CheckAndStartShow()
        {
            _readStepProxy.IsInReading = true;
            // On TV the microphone check is skipped and the step goes straight to the panel and
            // reading.
            if (_isTv)
            {
                PlayStartTalkAndStartRead();
                return;
            }

            bool per = _readStepProxy.NativeProtocolProxy.HasRecordPermission();
            XPI.Log.Info($"跟读=======CheckMicrophonePermission===={per}==========", Color.green);
            // Without permission, the check is handed off by notice and reading does not start
            // here. With permission, the waiting flag is cleared and the permission state is
            // stored as apply before reading starts.
            if (!per)
            {
                SendNotification("readstepcmd_check_microphone_permission");
            }
            else
            {
                _readStepProxy.IsWaitingCheckPermission = false;
                _readStepProxy.permissionState = (int)READSTEP_PERMISSION_STATE.apply;
                PlayStartTalkAndStartRead();
            }
        }
        /// <summary>
        /// 播放开始说话并开始跟读
        /// </summary>
        protected override async void PlayStartTalkAndStartRead()
        {
            // Waits for the character panel window to open. If the block was destroyed meanwhile,
            // nothing else runs.
            await AppCore.UI.ShowAsync(UIs.WndReadStepCharacterPanel);
        
            if (Destroyed)
            {
                return;
            }

            SendNotification("readstepcmds_init_character_panel_data");

            SendNotification("readstepcmds_show_character_panel");

            if (_readStepProxy.Type == ReadInteractionType.EggTwistingMachine)
            {
                Audio.Sound.Play("readstepeggtwistingmachine.seg/audio/sound/sfxcgdu004.ogg");
            }

            // Reading starts one second after the panel is shown. _readCor and _readCoroutineID
            // keep handles to the delayed call and to the coroutine it starts.
            _readCor = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                _readCoroutineID = ChineseCharacterUtility.StartCor(RefSObject, ReadWord());
            }, 1f);
        }

        private IEnumerator ReadWord()
        {
            XPI.Log.Info($"跟读===ReadWord====家长验证：{_readStepProxy.IsShowVerification}：false===" +
                         $"_isOpenSettingPause：{_isOpenSettingPause}：false===" +
                         $"权限弹窗有被打开：{_readStepProxy.IsOpenPermissionWindow}：true====", Color.green);
            // The pronunciation plays only when no parent verification is shown and settings have
            // not paused the step. If the permission window had been opened, the widget's
            // read-aloud prompt plays first and its returned length in seconds is waited out.
            if (!_readStepProxy.IsShowVerification && !_isOpenSettingPause)
            {
                if (_readStepProxy.IsOpenPermissionWindow)
                {
                    _readStepProxy.IsOpenPermissionWindow = false;
                    if (_readInteractionManagerWidget != null)
                    {
                        var tm = _readInteractionManagerWidget.PlayFollowReadLoud();
                        yield return Coro.Wait(tm);
                    }
                }
                
                SendNotification("characterlearningcmds_play_character_pronunciation");
            }
            
            // The color notice is sent twice, 0.7 s apart, with the background music paused in
            // between, before recording begins.
            SendNotification("readstepcmds_change_character_color");
            AppCore.Facade.SendNotification("audioplaymanagercmds_pause_bgm");
            yield return Coro.Wait(0.7f);
            SendNotification("readstepcmds_change_character_color");
            XPI.Log.Info($"跟读===是否为预装：{ChineseCharacterUtility.IsCloseSingsoundRead()}", Color.green);

            // IsRealRead marks a recorded attempt, unlike the fake-read paths below. In the
            // editor, or when singsound reading is closed, recording runs locally in a coroutine
            // that replaces any earlier one. Otherwise the SDK records.
            _readStepProxy.IsRealRead = true;
            if (Application.isEditor || ChineseCharacterUtility.IsCloseSingsoundRead())
            {
                RemoveLocalRecordCor();
                _localRecordCoroutine = ChineseCharacterUtility.StartCor(RefSObject, RecordNotFromSDK());
            }
            else
            {
                RecordFromSDK();
            }
        }

        /// <summary>
        /// 跟读读对
        /// </summary>
        protected override async void FollowReadGood()
        {
            // Feedback after a good read always uses level 2. The isFenviTor config skips every
            // check and plays feedback at once. On TV the pronunciation and the show effect play
            // first, and feedback starts one second later.
            _readStatus = SharjahEventProxy.ReadStatus.读对;
            _readStepProxy.IsReadingSuccess = true;
            if (_readStepProxy.ConfigProxy.isFenviTor)
            {
                _level = 2;
                _feedBackCor = ChineseCharacterUtility.StartCor(RefSObject, PlayGoodResultFeedback());
                return;
            }

            if (_isTv)
            {
                SendNotification("characterlearningcmds_play_character_pronunciation");
                SendNotification("readstepcmds_play_effect_show");
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    _level = 2;
                    _feedBackCor = ChineseCharacterUtility.StartCor(RefSObject, PlayGoodResultFeedback());
                }, 1f);
                return;
            }

            // If VoiceReadBySelf returns false, this path ends. Otherwise the block must still
            // exist and still hold its widget, because the feedback coroutine reads from that
            // widget.
            bool isContinue = await VoiceReadBySelf();
            if (!isContinue)
            {
                return;
            }

            if (Destroyed || _readInteractionManagerWidget == null)
            {
                return;
            }

            _level = 2;
            _feedBackCor = ChineseCharacterUtility.StartCor(RefSObject, PlayGoodResultFeedback());
        }

        /// <summary>
        /// 跟读没读好
        /// </summary>
        protected override async void FollowReadNotGood()
        {
            // Runs the same self-read check, then plays a fixed voice prompt and waits its length
            // plus 0.2 s. For example, a 2.3 s clip gives a 2.5 s delay. The wait uses a freshly
            // reset voice token.
            if (Destroyed || _readInteractionManagerWidget == null)
            {
                return;
            }

            bool isContinue = await VoiceReadBySelf();
            if (!isContinue)
            {
                return;
            }

            ResetVoiceToken(true);
            var info = await Audio.Voice.PlayAsync("readstep.seg/audio/voice/vxzty1204.ogg", _voiceTokenSource.Token, false);
            await UniTask.Delay(TimeSpan.FromSeconds(info.Length + 0.2f), false, PlayerLoopTiming.Update,
                _voiceTokenSource.Token);
            if (Destroyed || !_readStepProxy.IsShowStep)
            {
                return;
            }

            // Replays the pronunciation with the color change. After 1.2 s, CheckReadAgain decides
            // whether to go on; true leads to the same good-result feedback, and _level is not set
            // on this path.
            SendNotification("characterlearningcmds_play_character_pronunciation");
            SendNotification("readstepcmds_change_character_color");

            await UniTask.Delay(TimeSpan.FromSeconds(1.2f), false, PlayerLoopTiming.Update,
                _voiceTokenSource.Token);
            if (Destroyed)
            {
                return;
            }

            bool isGoOn = await CheckReadAgain();
            if (!isGoOn)
            {
                return;
            }

            _feedBackCor = ChineseCharacterUtility.StartCor(RefSObject, PlayGoodResultFeedback());
            SendNotification("readstepcmds_play_effect_hide");
        }

        /// <summary>
        /// 假跟读，没有网的跟读,有权限 无网络
        /// </summary>
        protected override async void HasPermissionButNoNet()
        {
            XPI.Log.Info($"有录音权限无网络，假跟读---{_readStepProxy.Type} ====", Color.green);
            // Both fake-read paths set _isForceSkip, so FinishStep calls ForceSkip instead of
            // sending the finish notice. IsFakeRead stays true until the progress bar ends.
            _isForceSkip = true;
            _readStepProxy.IsFakeRead = true;
            ResetFakeReadToken(true);
            if (_readStepProxy.Type == ReadInteractionType.EggTwistingMachine)
            {
                Audio.Sound.Play("readstepeggtwistingmachine.seg/audio/sound/sfxcgdu004.ogg");
            }

            // Waits a fixed 4000 ms on the fake-read token before the progress bar starts.
            await UniTask.Delay(4000, false, PlayerLoopTiming.Update, _fakeReadTokenSource.Token);
            if (Destroyed)
            {
                return;
            }

            ShowAndHideProgressRead();
        }
        
        /// <summary>
        /// 假跟读，没有网的跟读,没有权限 有网络
        /// </summary>
        protected override async void HasNoPermissionPlay()
        {
            XPI.Log.Info($"无录音权限，假跟读---{_readStepProxy.Type} ===权限弹窗打开过被取消：{_readStepProxy.IsOpenPermissionWindow}：true==", Color.green);
            
            _isForceSkip = true;
            _readStepProxy.IsFakeRead = true;
            
            ResetFakeReadToken(true);

            // Unlike PlayStartTalkAndStartRead, a cancelled panel open is not thrown here. The
            // step must still be shown for the flow to continue.
            await AppCore.UI.ShowAsync(UIs.WndReadStepCharacterPanel).SuppressCancellationThrow();
            if (Destroyed || !_readStepProxy.IsShowStep)
            {
                return;
            }

            SendNotification("readstepcmds_init_character_panel_data");
            
            SendNotification("readstepcmds_show_character_panel");

            // If the permission window was opened and then declined, the widget's read-aloud
            // prompt plays first, and the seconds it returns become the delay.
            if (_readStepProxy.IsOpenPermissionWindow)
            {
                _readStepProxy.IsOpenPermissionWindow = false;
                await UniTask.Delay(TimeSpan.FromSeconds(_readInteractionManagerWidget.PlayFollowReadLoud()), false, PlayerLoopTiming.Update,
                    _fakeReadTokenSource.Token);
                if (Destroyed || !_readStepProxy.IsShowStep)
                {
                    return;
                }
            }
            
            SendNotification("characterlearningcmds_play_character_pronunciation");
            
            SendNotification("readstepcmds_change_character_color");

            await UniTask.Delay(TimeSpan.FromSeconds(0.7f), false, PlayerLoopTiming.Update,
                _fakeReadTokenSource.Token);
            if (Destroyed)
            {
                return;
            }
            
            SendNotification("readstepcmds_change_character_color");
            if (_readStepProxy.Type == ReadInteractionType.EggTwistingMachine)
            {
                //告诉我考拉的声音不播放，需要专门播放长按音效
                Audio.Sound.Play("readstepeggtwistingmachine.seg/audio/sound/sfxcgdu004.ogg");
            }

            ShowAndHideProgressRead();
        }

        /// <summary>
        /// 显示进度条 -> 等待 -> 隐藏进度条 -> 播放读对反馈
        /// </summary>
        private async void ShowAndHideProgressRead()
        {
            // Clears any pending feedback coroutine and takes a fresh fake-read token before the
            // timed wait.
            RemoveFeedBackCor();
            ResetFakeReadToken(true);
            SendNotification("readstepcmds_show_progress", _maxReadTime);
            
            // _maxReadTime is in seconds and is cast to whole milliseconds; for example, 3.5 gives
            // 3500. The same value sizes the progress bar.
            await UniTask.Delay((int)(_maxReadTime * 1000), false, PlayerLoopTiming.Update, _fakeReadTokenSource.Token);
            if (Destroyed || !_readStepProxy.IsShowStep)
            {
                return;
            }

            SendNotification("readstepcmds_hide_progress");
            _readStepProxy.IsFakeRead = false;
            // Clears IsFakeRead and sets level 2 before the pronunciation and the 0.7 s color
            // toggle, which come before the good-result feedback.
            _level = 2;
            SendNotification("characterlearningcmds_play_character_pronunciation");
            SendNotification("readstepcmds_change_character_color");

            await UniTask.Delay(TimeSpan.FromSeconds(0.7f), false, PlayerLoopTiming.Update,
                _fakeReadTokenSource.Token);
            if (Destroyed)
            {
                return;
            }
            SendNotification("readstepcmds_change_character_color");
            //播放跟读很棒
            _feedBackCor = ChineseCharacterUtility.StartCor(RefSObject, PlayGoodResultFeedback());
            SendNotification("readstepcmds_play_effect_hide");
        }

        /// <summary>
        /// 播放反馈的动画 -> 播放尾巴效果 -> 播放结束语音 -> 发送通知，结束流程
        /// </summary>
        /// <returns></returns>
        private IEnumerator PlayGoodResultFeedback()
        {
            // Clears IsInReading at the start, so the step no longer counts as reading while the
            // feedback animation plays.
            _readStepProxy.IsInReading = false;
            yield return Coro.Wait(0.2f);

            SendNotification("readstepcmds_hide_character");
            // With no widget, the coroutine stops after hiding the character and never reaches
            // FinishStep.
            if (_readInteractionManagerWidget == null)
            {
                yield break;
            }

            // The flower effect plays only when the widget reports a positive count. After that,
            // the level and score are set, the background music resumes and the widget is stopped.
            if (_readInteractionManagerWidget.GetShowEffectFromFlower() > 0)
            {
                _readInteractionManagerWidget.ShowEffectFromFlower(_level);
            }

             //设置成功等级
             _readInteractionManagerWidget.SetLevel(_level, _score);

             SendNotification("audioplaymanagercmds_unpause_bgm");
             _readInteractionManagerWidget.Stop();

             // Tails are handled 0.1 s apart, and a tail with an empty path gets no effect. After
             // the widget's tail move time, one feedback notice per tail is sent if the widget
             // asks for them. For example, two tails cost 0.2 s plus the move time.
             int amount = _readInteractionManagerWidget.GetTailNum();
             if (amount > 0)//有尾巴
             {
                 for (int i = 0; i < amount; i++)
                 {
                     yield return Coro.Wait(0.1f);
                     List<Vector3> path = _readInteractionManagerWidget.GetTailMovePathV3(AppCore.UI.UICamera,i);

                     if (path.Count > 0)
                     {
                         SendNotification("readstepcmds_play_tail_effect",
                             path,
                             i,
                             _readInteractionManagerWidget.type);
                         SendNotification("readstepcmds_play_effect_hide");
                     }
                 }
                 //等待动画时间移动之后，在播放跟读结果反馈
                 yield return Coro.Wait(_readInteractionManagerWidget.GetTailMoveTime());

                 //动画播放完后在播放每一个尾巴的反馈
                 if (_readInteractionManagerWidget.IsNeedTailFeedBack())
                 {
                     for (int i = 0; i < amount; i++)
                     {
                         SendNotification("readstepcmds_play_tail_feedback_effect", i);
                     }
                 }
             }

             SendNotification("readstepcmds_play_effect_hide");
             XPI.Log.Warning("PlayGoodResultFeedback!!!!!!");
             // Waits in turn for the durations returned by AfterHidePanel and PlayEndVoice. Then
             // the finish effect gets 1.5 s before FinishStep runs.
             yield return Coro.Wait(_readInteractionManagerWidget.AfterHidePanel());

             yield return Coro.Wait(_readInteractionManagerWidget.PlayEndVoice());

             AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
             yield return Coro.Wait(1.5f);
             FinishStep();
        }

        /// <summary>
        /// Tears down the step. Tokens, the record and read coroutines, the tail effects, the
        /// widget's playback, the panel and the speech SDK session are stopped or closed first.
        /// </summary>
        protected override void FinishStep(bool isSkip = false)
        {
            SendNotification("readstepcmd_open_rest_sys");

            ResetVoiceToken();
            ResetFakeReadToken();
            
            RemoveLocalRecordCor();
            CancelReadCor();

            SendNotification("readstepcmds_hide_tail_effect");
            SendNotification("readstepcmds_hide_tail_feedback_effect");

            if (_readInteractionManagerWidget != null)
            {
                _readInteractionManagerWidget.Skip();
            }

            AppCore.UI.Close(UIs.WndReadStepCharacterPanel);

            //->手动结束SDK
            SendNotification("speechevalcmds_manual_stop");
            // A skip ends here without saving or notifying. Otherwise data is saved, and either
            // the finish notice with _readStatus is sent or, after a fake read, ForceSkip runs.
            // This must happen before IsShowStep is cleared below, because ForceSkip returns early
            // when the step is not shown.
            if (!isSkip)
            {
                SaveData();
                if (!_isForceSkip)
                {
                    SendNotification("readstepcmds_read_step_finish", _readStatus);
                }
                else
                {
                    ForceSkip();
                }
            }

            _readStepProxy.IsShowStep = false;

            //互动组件
            if (_readInteractionManagerWidget != null)
            {
                // The widget is removed and set to null, the prefab instance is destroyed, and
                // both flags are reset, so the next start notice reloads and restarts the
                // interaction.
                RemoveWidget(_readInteractionManagerWidget, false);
                _readInteractionManagerWidget = null;
                RemoveFeedBackCor();
            }

            if (null != _readInteractionManager)
            {
                GameObject.DestroyImmediate(_readInteractionManager);
            }

            _hasStartInteraction = false;
            _isLoadedInteraction = false;
            //停止协程
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
        }

        /// <summary>
        /// 强制跳过，清空记录的集合数
        /// </summary>
        protected override void ForceSkip()
        {
            // The character list is dropped even when the step is no longer shown. The forced
            // skip-learning notice is sent only while the step is shown.
            _readStepProxy.characterList = null;
            if (!_readStepProxy.IsShowStep)
            {
                return;
            }
            
            SendNotification("readstepcmd_open_rest_sys");
            SendNotification("characterlearningcmds_skip_learning", "force");
        }

        

        /// <summary>
        /// 再试一次
        /// </summary>
        protected override void ReadAgain()
        {
            // Both retry entry points reset the read state and run ReadWord again directly,
            // without the one-second delay used on the first attempt.
            RestartRead();
        }

        /// <summary>
        /// 重新读
        /// </summary>
        protected override void RestartRead()
        {
            ResetRead();
            ChineseCharacterUtility.StartCor(RefSObject, ReadWord());
        }

        #endregion
    }
}
