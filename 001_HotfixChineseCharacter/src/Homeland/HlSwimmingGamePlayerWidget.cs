/*
 * Drives the player's swim-ring character in the swimming race: first as seats to fill with
 * sprites, then as a racer whose speed, animation, effects and looping sound follow presses and
 * quiz answers. Initialize builds the seat widgets, the touch plane used to detect presses and the
 * speed settings. GenerateSprite and AutoGenerateSprite fill seats and count them; once every seat
 * is filled, CompleteGenerate ends the prepare stage by notification. During the race,
 * CheckInteractiveSpeed starts and stops the click boost on press and release, and
 * ExitQuestionState applies a timed answer boost and requests the next tool. The flags _isSpeed,
 * _isToolSpeed, _hasGuide and _isNeedIgnoreFingerGuide are shared by these paths and reset by
 * SetIsInGameState(false).
 */
using App.Main;
using App.Main.Effects;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 泳圈角色
    /// </summary>
    public class HlSwimmingGamePlayerWidget : HlSwimmingGameControlBaseWidget
    {
        //当前放置的精灵数量
        private int _currentPutCount;
        //角色放置点位的集合
        private HlHolidaySpriteAreaWidget[] _spriteAreaWidgets;
        //快速移动特效
        private GameObject _clickEffect;
        //快速移动特效动画
        private Animator _clickEffectAnimator;
        //快速移动特效动画
        private Animator _fastEffectAnimator;
        //游戏控制脚本
        private HlSwimmingGameProxy _swimmingGameProxy;
        //引导延迟时间
        private float _guideDelayTime;
        //交互监听
        private HlHolidayPlayerInteractiveWidget _interactiveWidget;

        //是否正在加速
        private bool _isSpeed;
        //道具加速中
        private bool _isToolSpeed;

        /// <summary>
        /// Overwritten in Initialize from GameProxy. While it is false, the first press in the race
        /// sends the drag guide state notification with false and sets this flag, and
        /// ShowFingerGuide sends the same notification with true.
        /// </summary>
        private bool _hasGuide = true;

        /// <summary>
        /// Starts equal to _hasGuide. While it is true, the next ShowFingerGuide call is swallowed
        /// and clears it; the first press also clears it.
        /// </summary>
        private bool _isNeedIgnoreFingerGuide = true;
        //是否是最后一个道具，且游戏结束，收集结束
        private bool _isAllRightToSpeed;
        //时间监听
        private ITimeHandler _timeHandler;
        //正常待机音效
        private IAudioPlaybackInfo _normaLoopInfo;
        //快速移动音效
        private IAudioPlaybackInfo _fastLoopInfo;
        #region 加速速度规则
        //加速时间规则  角色正常移动速度：2  点击加速速度：4   互动答题加速速度：5
        private float _normalSpeed = 2;
        //点击加速  点击加速 2秒内加速到4，彻底停止点击则返回正常速度 彻底抬起手指适用于比赛引导
        private float _interactiveSpeed = 4;
        //点击加速速度    固定加速5点 2秒内加速到5，成功答对持续3秒，答错不做变化。
        private float _questionSuccessSpeed = 5;
        /// <summary>
        /// 正常答题成功加速时间
        /// </summary>
        private float _questionSuccessSpeedTime = 3;
        /// <summary>
        /// 全对加速时间
        /// </summary>
        private float _allWinSpeedTime = 10;

        #endregion
        protected HlSwimmingGamePlayerWidget(Transform transform)
                : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // _animator is the base class field; the triggers "待机", "行驶" and "快速行驶" used below are
            // set on this Animator.
            _animator = BaseView.FindObject("汉字@独角兽泳圈_NOani_0", transform).GetComponent<Animator>();
            _swimmingGameProxy = AppCore.Facade.GetProxy<HlSwimmingGameProxy>();
            // Presses are read from this plane under the race camera, not from the character
            // itself; CheckInteractiveSpeed polls it through CheckIsDown.
            _interactiveWidget = AddWidget<HlHolidayPlayerInteractiveWidget>(_swimmingGameProxy._cameraWidget.transform.Find("比赛镜头/Plane"));
            _interactiveWidget.SetIsIgnoreSound(true);
            _hasGuide = AppCore.Facade.GetProxy<GameProxy>().HasDragSwimmingGameGuide();
            // Both flags start from the same saved guide state.
            _isNeedIgnoreFingerGuide = _hasGuide;
            //角色点位的控制脚本和相关方法
            if (_spriteAreaWidgets == null)
            {
                _spriteAreaWidgets = new HlHolidaySpriteAreaWidget[1];
                for (int i = 0; i < _spriteAreaWidgets.Length; i++)
                {
                    // Seat i is found by the "角色点位{i}" suffix under the ring's bone path, so the
                    // seat count must match the objects present.
                    _spriteAreaWidgets[i] = AddWidget<HlHolidaySpriteAreaWidget>(BaseView.FindObject($"汉字@独角兽泳圈_NOani_0/yYQ001/yYQ002/yYQ003/角色点位{i}", transform).transform);
                    _spriteAreaWidgets[i].InitArea(HolidayType.游泳比赛);
                }
            }

            // Preloads the boost and trail effect holders; PlayClickEffect and PlayFastEffect
            // later show them and fetch the Animators on their "(Clone)" children.
            App.Main.EffectManager.PreloadHolders(BaseView.FindObject("泳圈加速特效_EffectHolder", transform).name, BaseView.FindObject("泳圈加速特效_EffectHolder", transform));
            App.Main.EffectManager.PreloadHolders(BaseView.FindObject("泳圈拖尾特效_EffectHolder", transform).name, BaseView.FindObject("泳圈拖尾特效_EffectHolder", transform));

            // Editor only: reads four tuning values from the SceneData on the "作弊" object under
            // the race camera, replacing the defaults 2, 4, 5 and 3. _allWinSpeedTime stays at 10.
            if (Sys.Info.IsEditor)
            {
                SceneData sceneData = BaseView.FindObject("作弊", _swimmingGameProxy._cameraWidget.transform).GetComponent<SceneData>();
                _normalSpeed = sceneData.GetFloat("角色速度", "PlayerNormalSpeed");
                _interactiveSpeed = sceneData.GetFloat("角色速度", "PlayerClickSpeed");
                _questionSuccessSpeed = sceneData.GetFloat("角色速度", "PlayerQuestionSpeed");
                _questionSuccessSpeedTime = sceneData.GetFloat("角色速度", "QuestionSpeedTime");
                Log.Info($"获取作弊速度：_normalSpeed：{_normalSpeed} " +
                         $"---_interactiveSpeed：{_interactiveSpeed} " +
                         $"---_questionSuccessSpeed：{_questionSuccessSpeed} " +
                         $"---_questionSuccessSpeedTime：{_questionSuccessSpeedTime} ", Color.red);
            }
        }

        //初始放置完成展示空提示
        public void ShowEmptyEffect()
        {
            // Iterates every seat; each area widget decides how its empty hint looks.
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                _spriteAreaWidgets[i].ShowEmptyEffect();
            }
        }

        /// <summary>
        /// 生成一个精灵放置到点位上
        /// </summary>
        /// <param name="spriteId"></param>
        public async void GenerateSprite(string spriteId, GameObject spritePrefab)
        {
            // Fills the first empty seat and returns right after it. If every seat is already
            // full, the loop falls through to the log and nothing changes.
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                HlHolidaySpriteAreaWidget spriteAreaWidget = _spriteAreaWidgets[i];
                if (spriteAreaWidget.IsEmpty)
                {
                    // Awaited, so the count and the notifications follow the sprite's generation.
                    // The disposal check stops further work if this widget was torn down during
                    // the await.
                    await spriteAreaWidget.GenerateSprite(spriteId, spritePrefab, true, true);
                    if (IsDisposed)
                    {
                        return;
                    }
                    spriteAreaWidget.HideEmptyEffect();
                    spriteAreaWidget.SetSpriteIsCanInteractive(true);
                    _currentPutCount++;
                    // Example with one seat: the count goes from 0 to 1, and 1 >= 1, so the
                    // prepare stage completes and the sprite bar is hidden. With more seats, the
                    // click mask switch notification is sent with false instead.
                    if (_currentPutCount >= _spriteAreaWidgets.Length)
                    {
                        Log.Info($"放置满了，直接收起ui 开始下一环节");
                        CompleteGenerate();
                        AppCore.Facade.SendNotification("homelandcmds_hide_sprite_bar");
                    }
                    else
                    {
                        Log.Info($"没有满，继续放置");
                        AppCore.Facade.SendNotification("homelandswimminggamecmds_click_mask_switch", false);
                    }
                    return;
                }
            }
            Log.Info($"放置满了 仍发送放置成功回调 检查",Color.red);
        }

        /// <summary>
        /// 放置完成后的特效与动画
        /// </summary>
        private void CompleteGenerate()
        {
            // Seats are locked first. After 1 s a voice clip plays, and complete_prepare_stage is
            // sent once the clip's length has passed, so the stage change arrives 1 s plus the
            // clip length after the last placement.
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                _spriteAreaWidgets[i].SetSpriteIsCanInteractive(false);
            }
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                float voiceLength = Audio.Voice.Play("homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10035.ogg").Length;
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    AppCore.Facade.SendNotification("homelandswimminggamecmds_complete_prepare_stage");
                }, voiceLength);
            }, 1f);
        }

        /// <summary>
        /// 复位精灵
        /// </summary>
        /// <param name="spriteId"></param>
        public void ResetSpriteToUiBar(string spriteId)
        {
            // Clears only the first seat holding this sprite id and lowers the count, so a later
            // placement can refill the ring. An id that is not found changes nothing.
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                HlHolidaySpriteAreaWidget spriteAreaWidget = _spriteAreaWidgets[i];
                if (spriteAreaWidget.CurrentSpriteId == spriteId)
                {
                    spriteAreaWidget.DestroyCurrentSprite();
                    _currentPutCount--;
                    break;
                }
            }
        }

        /// <summary>
        /// 自动帮小朋友生成点击完的精灵
        /// </summary>
        /// <param name="spriteId"></param>
        public void AutoGenerateSprite(string spriteId, GameObject spritePrefab)
        {
            // The prefab's name is overwritten with its sprite id before it is placed.
            spritePrefab.name = $"spritePrefab-{spriteId}";
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                HlHolidaySpriteAreaWidget spriteAreaWidget = _spriteAreaWidgets[i];
                if (spriteAreaWidget.IsEmpty)
                {
                    // Not awaited: generation continues in the background with cancellation
                    // suppressed, and the seat is marked interactive and counted at once. Unlike
                    // GenerateSprite, this path does not hide the empty hint, check for a full
                    // ring or send any notification.
                    spriteAreaWidget.GenerateSprite(spriteId, spritePrefab, false, false).SuppressCancellationThrow();
                    if (IsDisposed)
                    {
                        break;
                    }
                    spriteAreaWidget.SetSpriteIsCanInteractive(true);
                    _currentPutCount++;
                    break;
                }
            }
        }

        public override void SetCharacterGameState()
        {
            base.SetCharacterGameState();
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                // Sets each seat to a fixed 3-degree turn about the vertical axis rather than
                // adding to its current rotation.
                _spriteAreaWidgets[i].transform.localEulerAngles = Vector3.up * 3;
            }
        }

        public override void EnterGameProgress()
        {
            base.EnterGameProgress();
            PlayNormalSwim(true);
            // The race starts at _normalSpeed (default 2). _moveSpeeed is the movement speed field
            // of the base class.
            _moveSpeeed = _normalSpeed;
            _animator.enabled = true;
            //如果没有引导就播放语音，有就直接播放比赛引导
            _swimmingGameProxy.StartVoiceTip(_guideDelayTime,HlSwimmingGameProxy.SwimmingGameGuideType.比赛引导,ShowFingerGuide, HideFingerGuide);
            // _guideDelayTime is 0 on the first race entry, so the first prompt is started with no
            // delay; every later StartVoiceTip call passes 5 s.
            _guideDelayTime = 5;

        }

        public override void StartMove()
        {
            base.StartMove();
            // The first tool is requested at the GetToolBornPos position ahead of the character.
            AppCore.Facade.SendNotification("homelandswimminggamecmds_generate_tool", GetToolBornPos(true));
        }

        public override void ExitGameProgress()
        {
            base.ExitGameProgress();
            PlayNormalIdle();
        }

        protected override void CheckInteractiveSpeed()
        {
            // No click boost while an answer boost runs, outside the race, or while time is paused
            // (timeScale 0).
            if (_isToolSpeed || !_isInGameState || Time.timeScale == 0)
            {
                return;
            }
            // Only transitions act: a press held beyond its first check returns at _isSpeed, and a
            // release with no boost active also returns. So each press starts the boost once and
            // each release ends it once.
            if (_interactiveWidget.CheckIsDown())
            {
                if (_isSpeed)
                {
                    return;
                }
                _isSpeed = true;
                // The first press by a player without the guide turns the drag guide state off and
                // records the guide as done.
                if (!_hasGuide)
                {
                    AppCore.Facade.SendNotification("homelandswimminggamecmds_set_is_in_drag_guide_state", false);
                    _hasGuide = true;
                }
                if (_isNeedIgnoreFingerGuide)
                {
                    _isNeedIgnoreFingerGuide = false;
                }
                // Pressing stops the pending voice and finger prompt; releasing restarts it after
                // _guideDelayTime.
                _swimmingGameProxy.StopVoiceTip();
                PlayClickFastSwim();
            }
            else
            {
                if (!_isSpeed)
                {
                    return;
                }
                _isSpeed = false;
                _swimmingGameProxy.StartVoiceTip(_guideDelayTime,HlSwimmingGameProxy.SwimmingGameGuideType.比赛引导,ShowFingerGuide, HideFingerGuide);
                // On release, the base class helpers bring speed back toward _normalSpeed and the
                // animator speed toward 1, and the boost effect gives way to the normal travel
                // effect.
                SlowDownSpeedClamp(_normalSpeed);
                SlowDownAnimatorSpeedClamp(1f);
                PlayNormalEffect(true);
                PlayClickEffect(false);
            }
        }

        protected override void PlayNormalEffect(bool isPlay)
        {
            base.PlayNormalEffect(isPlay);
            // The travel effect holder is found and shown on the first call, whether that call
            // turns it on or off; later calls only toggle it.
            if (_normalEffect == null)
            {
                _normalEffect = BaseView.FindObject("汉字@独角兽泳圈_NOani_0/yYQ001/yYQ002/yYQ003/泳圈行驶特效_EffectHolder", transform);
                EffectManager.ShowHolders(_normalEffect.name, _normalEffect);
            }

            if (isPlay)
            {
                // Turning the normal travel effect on also switches the loop sound to the normal
                // loop.
                PlayLoopEnvironmentSound(false);
                _normalEffect.SetActive(true);
            }
            else
            {
                _normalEffect.SetActive(false);
            }
        }

        protected override void PlayFastEffect(bool isPlay)
        {
            base.PlayFastEffect(isPlay);
            // _clickEffect holds the trail effect holder; it and its "(Clone)" Animator are looked
            // up on the first call.
            if (_clickEffect == null)
            {
                _clickEffect = BaseView.FindObject("泳圈拖尾特效_EffectHolder", transform);
                EffectManager.ShowHolders(_clickEffect.name, _clickEffect);
                _clickEffectAnimator = BaseView.FindObject("泳圈拖尾特效_EffectHolder/泳圈拖尾特效(Clone)", transform).GetComponent<Animator>();
            }

            if (isPlay)
            {
                PlayLoopEnvironmentSound(true);
                _clickEffect.SetActive(true);
                _clickEffectAnimator.SetBool("出现", true);
            }
            else
            {
                // Turning off only clears the Animator's "出现" bool and leaves the holder active;
                // HideAllEffect deactivates it.
                _clickEffectAnimator.SetBool("出现", false);
            }
        }
        private void PlayClickEffect(bool isPlay)
        {
            // Binds the boost effect holder into the inherited _fastEffect field and its "(Clone)"
            // Animator into _clickEffectAnimator's counterpart on first use.
            if (_fastEffect == null)
            {
                _fastEffect = BaseView.FindObject("泳圈加速特效_EffectHolder", transform);
                EffectManager.ShowHolders(_fastEffect.name, _fastEffect);
                _fastEffectAnimator = BaseView.FindObject("泳圈加速特效_EffectHolder/泳圈加速特效(Clone)", transform).GetComponent<Animator>();
            }

            // Showing the boost switches the loop sound to the fast loop; hiding only clears "出现",
            // as with the trail.
            if (isPlay)
            {
                PlayLoopEnvironmentSound(true);
                _fastEffect.SetActive(true);
                _fastEffectAnimator.SetBool("出现", true);
            }
            else
            {
                _fastEffectAnimator.SetBool("出现", false);
            }
        }

        private void ShowFingerGuide()
        {
            // Passed to StartVoiceTip as the show callback. While _isNeedIgnoreFingerGuide is set,
            // one call is consumed and nothing is shown.
            if (_isNeedIgnoreFingerGuide)
            {
                _isNeedIgnoreFingerGuide = false;
                return;
            }
            if (!_hasGuide)
            {
                AppCore.Facade.SendNotification("homelandswimminggamecmds_set_is_in_drag_guide_state", true);

            }

            // The drag hint is shown whether or not the guide was done before; only the drag guide
            // state notification depends on _hasGuide.
            AppCore.Facade.SendNotification("appcmd_show_drag_guide_immediately", new Vector3(50, -100, 0), new Vector3(350, -100, 0), 1f, true);
        }

        private void HideFingerGuide()
        {
            AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
        }

        #region 汉字相关

        /// <summary>
        /// 进入答题状态
        /// </summary>
        public override void EnterQuestionState()
        {
            base.EnterQuestionState();
            // Idling clears _isSpeed, stops both loop sounds and hides the effects; the voice
            // prompt stays off while the question is open.
            PlayNormalIdle();
            _swimmingGameProxy.StopVoiceTip();
        }

        /// <summary>
        /// 退出答题状态
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        public override void ExitQuestionState(bool isSuccess, bool isLast, bool isAllRight)
        {
            base.ExitQuestionState(isSuccess, isLast, isAllRight);
            // The tool is hidden with the answer result on both branches.
            AppCore.Facade.SendNotification("homelandswimminggamecmds_hide_tool", isSuccess);
            if (isSuccess)
            {
                float speedTime = _questionSuccessSpeedTime;
                // Example: a correct answer gives speed 5 for 3 s, then back toward 2. When all
                // answers were right the boost lasts 10 s and is flagged so
                // SetIsInGameState(false) can end it early.
                if (isAllRight)
                {
                    speedTime = _allWinSpeedTime;
                    _isAllRightToSpeed = true;
                }
                ForceKillSpeedClamp();
                // Hiding before playing makes the pickup effect play afresh even if it was still
                // showing.
                _effectPlayer.Hide("泳圈吃道具特效");
                _effectPlayer.Play("泳圈吃道具特效");
                Log.Info("成功答题 持续加速");
                // _isToolSpeed makes CheckInteractiveSpeed ignore presses until the timeout below
                // clears it.
                _isToolSpeed = true;
                _moveSpeeed = _questionSuccessSpeed;
                PlayFastSwim();
                PlayAnswerRight();
                // Only the latest timeout is kept in _timeHandler. Its callback restores normal
                // swimming and, unless this was the last question, restarts the prompt and
                // requests the next tool.
                _timeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    SlowDownSpeedClamp(_normalSpeed);
                    _isSpeed = false;
                    _isToolSpeed = false;
                    PlayNormalSwim(false);
                    if (!isLast)
                    {
                        _swimmingGameProxy.StartVoiceTip(_guideDelayTime, HlSwimmingGameProxy.SwimmingGameGuideType.比赛引导, ShowFingerGuide, HideFingerGuide);
                        AppCore.Facade.SendNotification("homelandswimminggamecmds_generate_tool", GetToolBornPos(false));
                    }
                }, speedTime);

            }
            else
            {
                // A wrong answer keeps the current speed. Unless this was the last question, the
                // prompt restarts and the next tool is requested 1 s later.
                PlayNormalSwim(false);
                Log.Info("失败答题 维持原状");
                if (!isLast)
                {
                    _swimmingGameProxy.StartVoiceTip(_guideDelayTime, HlSwimmingGameProxy.SwimmingGameGuideType.比赛引导, ShowFingerGuide, HideFingerGuide);
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        AppCore.Facade.SendNotification("homelandswimminggamecmds_generate_tool", GetToolBornPos(false));
                    }, 1f);
                }

            }
        }

        private Vector3 GetToolBornPos(bool isFirstTool)
        {
            // isFirstTool does not change the result: tools appear 20 units right of and 0.8 up
            // from the character. For example, a character at (3, 0, 0) gives (23, 0.8, 0).
            return transform.position + Vector3.right * 20 + Vector3.up * 0.8f;
        }
        #endregion
        #region 动画相关
        /// <summary>
        /// 播放常规待机
        /// </summary>
        protected override void PlayNormalIdle()
        {
            base.PlayNormalIdle();
            _animator.SetTrigger("待机");
            // Idle undoes the click boost's double animator speed and clears _isSpeed so the next
            // press starts a fresh boost.
            _animator.speed = 1;
            _isSpeed = false;
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                _spriteAreaWidgets[i].PlayIdle();
            }
            _effectPlayer.Play("泳圈漂浮特效");
            // These calls find any effect holder not yet looked up, so the HideAllEffect call
            // after them finds all three holders set and deactivates them.
            PlayNormalEffect(false);
            PlayFastEffect(false);
            PlayClickEffect(false);
            StopLoopEnvironmentSound();
            HideAllEffect();
        }

        public void HideAllEffect()
        {
            // The null checks cover holders that no lazy lookup has found yet.
            if (_normalEffect != null)
            {
                _normalEffect.SetActive(false);
            }

            if (_fastEffect != null)
            {
                _fastEffect.SetActive(false);
            }

            if (_clickEffect != null)
            {
                _clickEffect.SetActive(false);
            }
        }
        /// <summary>
        /// 播放状态行驶状态
        /// </summary>
        protected override void PlayNormalSwim(bool isFromStart)
        {
            base.PlayNormalSwim(isFromStart);
            _animator.SetTrigger("行驶");
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                _spriteAreaWidgets[i].PlayIdle();
            }
            // Turning the normal effect on also starts the normal loop sound; the trail is faded
            // out through its Animator rather than deactivated.
            PlayNormalEffect(true);
            PlayFastEffect(false);
            _effectPlayer.Hide("泳圈漂浮特效");
        }

        /// <summary>
        /// 播放快速行驶
        /// </summary>
        protected override void PlayFastSwim()
        {
            base.PlayFastSwim();
            _animator.SetTrigger("快速行驶");
            PlayNormalEffect(true);
            // Used for the answer boost: turning on both the travel and trail effects switches the
            // loop sound to the fast loop.
            PlayFastEffect(true);
            Audio.Sound.Play("homelandswimminggame.seg/audio/sound/sfxcgjld08016.ogg");
            _effectPlayer.Hide("泳圈漂浮特效");
        }

        /// <summary>
        /// 播放点击加速效果
        /// </summary>
        public override void PlayClickFastSwim()
        {
            base.PlayClickFastSwim();
            // Any running speed clamp is killed before the fixed boost speed is written, so the
            // release path's slow-down does not carry over into a new press.
            ForceKillSpeedClamp();
            _moveSpeeed = _interactiveSpeed;
            // _interactiveSpeed (default 4) applies at once, and the animator runs at double speed
            // until a release or PlayNormalIdle resets it.
            _animator.speed = 2;
            PlayNormalEffect(true);
            PlayClickEffect(true);
            Audio.Sound.Play("homelandswimminggame.seg/audio/sound/sfxcgjld08015.ogg", new PlayOptions
            {
                PlayPolicy = PlayPolicy.StopAllAndPlay
            });
        }

        /// <summary>
        /// 播放回答正确状态
        /// </summary>
        protected override void PlayAnswerRight()
        {
            base.PlayAnswerRight();
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                _spriteAreaWidgets[i].PlayHappy2();
            }
        }

        /// <summary>
        /// 失败结算动画
        /// </summary>
        public override void PlayFailSettlement()
        {
            base.PlayFailSettlement();
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                _spriteAreaWidgets[i].PlayDisappointed();
            }
        }

        /// <summary>
        /// 成功结算动画
        /// </summary>
        public override void PlaySuccessSettlement()
        {
            base.PlaySuccessSettlement();
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                _spriteAreaWidgets[i].PlayDanceLoop();
            }
        }
        #endregion
        /// <summary>
        /// 输啦 进度步骤
        /// </summary>
        /// <param name="step"></param>
        public void PlayBlackLoseProgress(int step)
        {
            // Steps of the losing sequence set fixed speeds: step 1 slows to 1, step 2 to 1.5,
            // step 3 stops and idles, and step 4 only stops. Any other step leaves the speed
            // unchanged.
            switch (step)
            {
                case 1:
                    _moveSpeeed = 1;
                    break;
                case 2:
                    _moveSpeeed =1.5f;
                    break;
                case 3:
                    _moveSpeeed = 0;
                    PlayNormalIdle();
                    break;
                case 4:
                    _moveSpeeed = 0;
                    break;
            }
        }

        public override void SetIsInGameState(bool isIn)
        {
            base.SetIsInGameState(isIn);
            // Leaving the race clears the guide and press flags, stops the prompt and fades out
            // the boost effect.
            if (!isIn)
            {
                _swimmingGameProxy.StopVoiceTip();
                _isNeedIgnoreFingerGuide = false;
                _hasGuide = true;
                _isSpeed = false;
                PlayClickEffect(false);
                // If an all-right boost is still running, its restore timeout is removed and the
                // same restore runs now, returning to normal swim with the normal effect and no
                // trail.
                if (_isAllRightToSpeed)
                {
                    _isAllRightToSpeed = false;
                    if (_timeHandler != null)
                    {
                        SGlobal.CurrentScene.Time.Remove(_timeHandler);
                        _timeHandler = null;
                    }
                    SlowDownSpeedClamp(_normalSpeed);
                    _isSpeed = false;
                    _isToolSpeed = false;
                    PlayNormalSwim(false);
                    PlayNormalEffect(true);
                    PlayFastEffect(false);
                }

            }
        }

        #region 音效
        //循环环境音
        private void PlayLoopEnvironmentSound(bool isFast)
        {
            // Keeps at most one of the two loops playing: the other loop is stopped and released
            // first, and a request for the loop that is already playing does nothing.
            if (isFast)
            {
                if (_normaLoopInfo != null)
                {
                    _normaLoopInfo.Stop(true, true);
                    _normaLoopInfo = null;
                }

                if (_fastLoopInfo != null)
                {
                    return;
                }
                _fastLoopInfo = Audio.Sound.Play("homelandswimminggame.seg/audio/sound/sfxcgjld08013.ogg", new PlayOptions
                {
                    Loop = true,
                    FadeOptions = new FadeOptions(0.5f, 0.5f, 1f)
                });
            }
            else
            {
                if (_fastLoopInfo != null)
                {
                    _fastLoopInfo.Stop(true, true);
                    _fastLoopInfo = null;
                }
                if (_normaLoopInfo != null)
                {
                    return;
                }
                _normaLoopInfo = Audio.Sound.Play("homelandswimminggame.seg/audio/sound/sfxcgjld08014.ogg", new PlayOptions
                {
                    Loop = true,
                    FadeOptions = new FadeOptions(0, 0.3f, 1f)
                });
            }

        }

        private void StopLoopEnvironmentSound()
        {
            // Both handles are nulled after stopping, so the next PlayLoopEnvironmentSound starts
            // a new loop instead of returning early.
            if (_normaLoopInfo != null)
            {
                _normaLoopInfo.Stop(true, true);
                _normaLoopInfo = null;
            }

            if (_fastLoopInfo != null)
            {
                _fastLoopInfo.Stop(true, true);
                _fastLoopInfo = null;
            }
        }
        #endregion
    }
}
