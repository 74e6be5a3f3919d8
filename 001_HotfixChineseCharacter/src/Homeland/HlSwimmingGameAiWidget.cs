/*
 * Runs the AI swimmer in the swimming race. EnterGameProgress picks normal or slow mode: slow once
 * HomelandProxy reports two or more player losses, or when the editor cheat setting forces it. The
 * mode then sets the speed, the collider offset, the animator triggers and the effects. While
 * moving, the base class's per-frame UpdateMove calls CheckInteractiveSpeed, which in normal mode
 * jumps the AI to a faster speed when the player pulls far ahead and eases it back once the gap
 * closes. A correct answer gives a timed boost, after which speed and animation rate are tweened
 * back down. Initialize must run before the other methods, and SetPlayerTrans must be called
 * before a normal-mode race moves, because CheckInteractiveSpeed reads the player position.
 */
using App.Main;
using App.Main.Effects;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSwimmingGameAiWidget : HlSwimmingGameControlBaseWidget
    {
        /// <summary>
        /// Player's transform, set through SetPlayerTrans; CheckInteractiveSpeed compares its x
        /// position with this AI's each frame.
        /// </summary>
        private Transform _playerTrans;
        /// <summary>
        /// True selects slow mode: slow speed, 仰泳 triggers and effects, and no catch-up in
        /// CheckInteractiveSpeed. It is decided again on every EnterGameProgress, and the
        /// settlement sound and the idle and swim effects also branch on it.
        /// </summary>
        private bool      _isCheatLose;

        /// <summary>
        /// Character model that follows the swim-ring animator: its bodyAnimator and faceAnimator
        /// get the same triggers, bools and speeds as _animator throughout this class.
        /// </summary>
        private HlSwimmingGameCharacterWidget _characterWidget;

        /// <summary>
        /// Next slot in _normalEffectHand to replay; PlayNormalEffectHand wraps it back to 0 once
        /// it reaches the array length.
        /// </summary>
        private int             _handIandex;
        /// <summary>
        /// Five hand-splash holders and their animators, filled in matching order by Initialize;
        /// PlayFastSwim and SlowDownAnimatorSpeedClamp set the speed of all five animators.
        /// </summary>
        private GameObject[]    _normalEffectHand;
        private Animator[]      _handAnimator;

        /// <summary>
        /// Slow-mode swim and idle effects, looked up lazily with the normal ones on the first
        /// PlayNormalEffect or PlayIdleEffect call.
        /// </summary>
        private GameObject _cheatSlowEffect;
        private GameObject _cheatSlowIdleEffect;
            
        private Animator _cheatSlowIdleEffectAnimator;
        private Animator _idleEffectAnimator;
        private Animator _normalEffectAnimator;

        /// <summary>
        /// Collider whose center z EnterGameProgress sets per mode: -0.55 in slow mode, -0.78 in
        /// normal mode.
        /// </summary>
        private BoxCollider _checkBoxCollider;

        //常速度
        float _normalSpeed = 2.5f;

        //答题正确加速度
        float _questionSuccessSpeed     = 5f;
        /// <summary>
        /// Seconds the boost lasts before the timeout in ExitQuestionState starts easing speed back
        /// down.
        /// </summary>
        float _questionSuccessSpeedTime = 3f;

        //角色失败3速度
        float _cheatWinSpeed      = 4.5f;
        /// <summary>
        /// When the player's x is more than this far ahead of the AI, CheckInteractiveSpeed sets
        /// the speed straight to _cheatWinSpeed.
        /// </summary>
        float _cheatWinDistance   = 6f;
        /// <summary>
        /// Once the player's lead drops below this, speed eases back to _normalSpeed. With the
        /// defaults, a lead of 7 gives 4.5, a lead of 4 keeps whatever speed is current, and a lead
        /// of 2 starts the ease to 2.5.
        /// </summary>
        float _cheatWinCloseDistance = 3f;

        //慢速度 仰泳
        float _cheatLoseSpeed = 1f;

        //在加速状态标记
        private bool _isInSpeed;

        /// <summary>
        /// Time.time of the most recent hand splash, written by PlayNormalEffectHand.
        /// </summary>
        private float lastTime0;

        #region Init

        protected HlSwimmingGameAiWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds the swim-ring animator, hooks the hand-splash callback to its freestyle clip,
        /// starts loading the character and collects the hand effects. In the editor it then
        /// replaces the speed tuning with scene values.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // _animator is the swim-ring model's animator; every later animation call in this
            // class assumes it was found here.
            _animator = BaseView.FindObject("汉字@游泳比赛_多宝泳圈_NOani_0", transform).GetComponent<Animator>();

            _animationEventWidget = AddWidget<HlSwimmingGameAnimationEventWidget>(transform);
            // Only the normal action is passed and the fast action is null, so the event widget
            // registers just PlayNormalEffectHand on the freestyle clip.
            _animationEventWidget.InitEventData(_animator, PlayNormalEffectHand, null);

            //初始化角色
            _characterWidget = AddWidget<HlSwimmingGameCharacterWidget>(BaseView.FindObject("NewProtagonist", transform).transform);
            // InitCharacter is async void and returns before the model has loaded;
            // CheckIsCharacterLoadEnd reports when it is done.
            _characterWidget.InitCharacter();

            // The null guard makes the hand-effect lookup run only once, even if Initialize runs
            // again.
            if (_normalEffectHand == null)
            {
                _normalEffectHand = new GameObject[5];
                _handAnimator     = new Animator[5];
                for (int i = 0; i < _normalEffectHand.Length; i++)
                {
                    // Holder names are numbered from (1) to (5), so array index i uses suffix i +
                    // 1.
                    _normalEffectHand[i] = BaseView.FindObject($"多宝自由泳特效_手部水花_EffectHolder ({(i + 1)})", transform);
                    EffectManager.ShowHolders(_normalEffectHand[i].name, _normalEffectHand[i]);
                    // The animator sits on the (Clone) child of each holder and is looked up after
                    // ShowHolders has run on that holder.
                    _handAnimator[i] = BaseView.FindObject($"多宝自由泳特效_手部水花_EffectHolder ({(i + 1)})/多宝自由泳特效_手部水花(Clone)", transform).GetComponent<Animator>();
                }
            }

            // Editor only: a SceneData named 作弊 under the swimming proxy's camera overwrites the
            // seven tuning fields from its Ai速度 group; in other builds the field defaults stay.
            if (Sys.Info.IsEditor)
            {
                HlSwimmingGameProxy hlSwimmingGameProxy = AppCore.Facade.GetProxy<HlSwimmingGameProxy>("HlSwimmingGameProxy");
                SceneData          data                 = BaseView.FindObject("作弊", hlSwimmingGameProxy._cameraWidget.transform).GetComponent<SceneData>();
                _normalSpeed              = data.GetFloat("Ai速度", "AiNormalSpeed");
                _questionSuccessSpeed     = data.GetFloat("Ai速度", "AiQuestionSuccessSpeed");
                _questionSuccessSpeedTime = data.GetFloat("Ai速度", "AiQuestionSuccessSpeedTime");
                _cheatWinSpeed            = data.GetFloat("Ai速度", "AiCheatWinSpeed");
                _cheatWinDistance         = data.GetFloat("Ai速度", "AiCheatWinDistance");
                _cheatWinCloseDistance    = data.GetFloat("Ai速度", "AiCheatWinCloseDistance");
                _cheatLoseSpeed           = data.GetFloat("Ai速度", "AiCheatLoseSpeed");
                Log.Info($"获取作弊速度：_normalSpeed：{_normalSpeed} " +
                         $"---_questionSuccessSpeed：{_questionSuccessSpeed} " +
                         $"---_questionSuccessSpeedTime：{_questionSuccessSpeedTime} " +
                         $"---_cheatWinSpeed：{_cheatWinSpeed} " +
                         $"---_cheatWinDistance：{_cheatWinDistance}" +
                         $"---_cheatWinCloseDistance：{_cheatWinCloseDistance}" +
                         $"---_cheatLoseSpeed：{_cheatLoseSpeed}", Color.red);
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Caches this widget's own collider for the mode-dependent center set in
            // EnterGameProgress; the base class caches a separate private copy.
            _checkBoxCollider = gameObject.GetComponent<BoxCollider>();
        }

        public bool CheckIsCharacterLoadEnd()
        {
            // False while HlSwimmingGameCharacterWidget.InitCharacter is still loading, true once
            // it has finished.
            return _characterWidget.isLoadingEnd;
        }

        #endregion

        public void SetPlayerTrans(Transform trans)
        {
            _playerTrans = trans;
        }
        
        /// <summary>
        /// 正常进入游戏状态
        /// </summary>
        public override void EnterGameProgress()
        {
            base.EnterGameProgress();
            
            // Starts at normal speed; slow mode below replaces it with _cheatLoseSpeed.
            _moveSpeeed = _normalSpeed;

            // Two or more recorded player losses switch this race to slow mode. With the defaults,
            // a lose count of 2 gives speed 1 instead of 2.5.
            if (AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetPlayerLoseCount() >= 2)
            {
                Log.Info("输了超过两次,直接设置慢速ai", Color.green);
                _isCheatLose = true;
            }
            else
            {
                _isCheatLose = false;
            }

            // Editor cheat: when 是否开启作弊 is true, mode 1 forces normal, mode 2 forces slow, and any
            // other value keeps the lose-count result.
            if (Sys.Info.IsEditor)
            {
                HlSwimmingGameProxy hlSwimmingGameProxy = AppCore.Facade.GetProxy<HlSwimmingGameProxy>("HlSwimmingGameProxy");
                SceneData           data                = hlSwimmingGameProxy._cameraWidget.transform.Find("作弊").GetComponent<SceneData>();
                if (data.GetBool("游泳比赛作弊", "是否开启作弊") == true)
                {
                    int mode = data.GetInt("游泳比赛作弊", "0默认1自由泳2仰泳");
                    if (mode == 1)
                    {
                        Log.Error("作弊设置游泳模式：自由泳");
                        _isCheatLose = false;
                    }
                    else if (mode == 2)
                    {
                        Log.Error("作弊设置游泳模式：仰泳");
                        _isCheatLose = true;
                    }
                    else
                    {
                        Log.Error("作弊不修改游泳模式 走默认");
                    }
                }
            }

            // Mode-specific collider offset, speed and swim trigger; the trigger goes to all three
            // animators so the ring and the character switch together.
            if (_isCheatLose)
            {
                _checkBoxCollider.center = new Vector3(0, 0, -0.55f);
                _moveSpeeed              = _cheatLoseSpeed;
                _animator.SetTrigger("仰泳");
                _characterWidget.bodyAnimator.SetTrigger("仰泳");
                _characterWidget.faceAnimator.SetTrigger("仰泳");
            }
            else
            {
                _checkBoxCollider.center = new Vector3(0, 0, -0.78f);
                _animator.SetTrigger("自由泳");
                _characterWidget.bodyAnimator.SetTrigger("自由泳");
                _characterWidget.faceAnimator.SetTrigger("自由泳");
            }

            // Turns on the swim bool and the mode's swim effects and turns off the idle effects.
            PlayNormalSwim(true);
        }

        /// <summary>
        /// 退出游戏状态
        /// </summary>
        public override void ExitGameProgress()
        {
            // The base call unregisters the per-frame move and clears the moving flag; this
            // override then switches the visuals to idle.
            base.ExitGameProgress();
            PlayNormalIdle();
        }

        /// <summary>
        /// 进入答题状态
        /// </summary>
        public override void EnterQuestionState()
        {
            // The base call sets the question flag, which makes UpdateMove skip both the speed
            // check and the translation; here only the visuals change to idle.
            base.EnterQuestionState();

            PlayNormalIdle();
        }

        /// <summary>
        /// 退出答题状态
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="isLast"></param>
        public override void ExitQuestionState(bool isSuccess, bool isLast, bool isAllRight)
        {
            base.ExitQuestionState(isSuccess, isLast, isAllRight);
            if (isSuccess)
            {
                // While _isInSpeed is set, CheckInteractiveSpeed returns early, so the catch-up
                // logic cannot override the boost.
                _isInSpeed = true;
                //播放快速下水音效
                Sound.Play("homelandswimminggame.seg/audio/sound/sfxcgjld08017.ogg", false);

                // A running tween writes _moveSpeeed or the animator speed every frame, so it is
                // killed first; otherwise it would keep pulling the boosted values toward its old
                // target.
                ForceKillSpeedClamp();
                Log.Info("角色失败 AI持续加速");
                // The boost applies in both modes. With the defaults, speed is 5 for 3 seconds,
                // then eases over 2 seconds to 2.5, or to 1 in slow mode.
                _moveSpeeed = _questionSuccessSpeed;
                // PlayFastSwim doubles the animation rate to match the boost; the timeout below
                // eases it back to 1.
                PlayFastSwim();
                PlayAnswerRight();

                // After the boost time (3 seconds by default), speed and animation rate ease back
                // to normal (the speed to the slow speed in slow mode) over two seconds. The
                // timeout is not cancelled if a second correct answer arrives first.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                                                           {
                                                               _isInSpeed = false;
                                                               SlowDownSpeedClamp(_isCheatLose ? _cheatLoseSpeed : _normalSpeed);
                                                               SlowDownAnimatorSpeedClamp(1f);
                                                               // PlayNormalSwim does not touch animator speed; the
                                                               // rate comes back to 1 only through the tween
                                                               // started just above.
                                                               PlayNormalSwim(false);
                                                           }, _questionSuccessSpeedTime, true);
            }
            else
            {
                // A wrong answer resumes normal swimming at the current speed, with no boost.
                PlayNormalSwim(false);
            }
        }

        protected override void PlayIdleEffect(bool isPlay)
        {
            base.PlayIdleEffect(isPlay);
            // On the first call, both the normal and the slow idle effects are looked up, because
            // hiding uses both animators whatever the mode.
            if (_idleEffect == null)
            {
                _idleEffect = BaseView.FindObject("多宝浮动特效_EffectHolder", transform);
                EffectManager.ShowHolders(_idleEffect.name, _idleEffect);
                _idleEffectAnimator = BaseView.FindObject("多宝浮动特效_EffectHolder/多宝浮动特效(Clone)", transform).GetComponent<Animator>();

                _cheatSlowIdleEffect = BaseView.FindObject("汉字@游泳比赛_多宝泳圈_NOani_0/多宝浮动特效_仰泳_EffectHolder", transform);
                EffectManager.ShowHolders(_cheatSlowIdleEffect.name, _cheatSlowIdleEffect);
                _cheatSlowIdleEffectAnimator =
                    BaseView.FindObject("汉字@游泳比赛_多宝泳圈_NOani_0/多宝浮动特效_仰泳_EffectHolder/多宝浮动特效_仰泳(Clone)", transform).GetComponent<Animator>();
            }

            // Showing activates only the effect for the current mode. Hiding sets 出现 to false on
            // both animators and leaves the holders active.
            if (isPlay)
            {
                if (_isCheatLose)
                {
                    _cheatSlowIdleEffect.SetActive(true);
                    _cheatSlowIdleEffectAnimator.SetBool("出现", true);
                }
                else
                {
                    _idleEffect.SetActive(true);
                    _idleEffectAnimator.SetBool("出现", true);
                }
            }
            else
            {
                _idleEffectAnimator.SetBool("出现", false);
                _cheatSlowIdleEffectAnimator.SetBool("出现", false);
            }
        }

        
        /// <summary>
        /// 播放手部特效
        /// </summary>
        private void PlayNormalEffectHand()
        {
            // Animation-event callback from the freestyle clip. It replays the five hand splashes
            // in turn, so after slot 4 the next call wraps back to slot 0. The wrap check runs
            // before indexing because the increment can leave the index at 5.
            if (_handIandex >= _normalEffectHand.Length)
            {
                _handIandex = 0;
            }

            // Switching the holder off and on in one step re-enables it, so a splash still showing
            // from its last turn starts again.
            _normalEffectHand[_handIandex].SetActive(false);
            _normalEffectHand[_handIandex].SetActive(true);
            _handIandex++;
            lastTime0 = Time.time;
        }

        protected override void PlayNormalEffect(bool isPlay)
        {
            base.PlayNormalEffect(isPlay);
            // As with the idle effects, both the freestyle and the slow-mode holders are looked up
            // together on the first call.
            if (_normalEffect == null)
            {
                _normalEffect = BaseView.FindObject("多宝自由泳特效_EffectHolder", transform);
                EffectManager.ShowHolders(_normalEffect.name, _normalEffect);
                _normalEffectAnimator = BaseView.FindObject("多宝自由泳特效_EffectHolder/多宝自由泳特效(Clone)", transform).GetComponent<Animator>();

                _cheatSlowEffect = BaseView.FindObject("多宝仰泳特效_EffectHolder", transform);
                EffectManager.ShowHolders(_cheatSlowEffect.name, _cheatSlowEffect);
            }

            // Slow mode activates its own effect and clears the freestyle 出现. Normal mode
            // deactivates the slow effect and shows the freestyle one. Hiding deactivates the slow
            // effect but only clears the bool on the freestyle effect.
            if (isPlay)
            {
                if (_isCheatLose)
                {
                    _cheatSlowEffect.SetActive(true);
                    _normalEffectAnimator.SetBool("出现", false);
                }
                else
                {
                    _cheatSlowEffect.SetActive(false);
                    _normalEffect.SetActive(true);
                    _normalEffectAnimator.SetBool("出现", true);
                }
            }
            else
            {
                _cheatSlowEffect.SetActive(false);
                _normalEffectAnimator.SetBool("出现", false);
            }
        }

        /// <summary>
        /// Deactivates whichever swim effects have been created; the null checks cover effects that
        /// were never looked up. The idle effects are not touched.
        /// </summary>
        public void HideAllEffect()
        {
            if (_normalEffect != null)
            {
                _normalEffect.SetActive(false);
            }
            
            if (_fastEffect != null)
            {
                _fastEffect.SetActive(false);
            }
            if (_cheatSlowEffect != null)
            {
                _cheatSlowEffect.SetActive(false);
            }
        }

        protected override void PlayFastEffect(bool isPlay)
        {
            // Returns before the base call once the widget is disposed.
            if (IsDisposed) return;
            base.PlayFastEffect(isPlay);
            if (_fastEffect == null)
            {
                return;
            }
        }

        /// <summary>
        /// 根据ai位置 检测速度
        /// </summary>
        protected override void CheckInteractiveSpeed()
        {
            // Runs each frame from UpdateMove while moving. Slow mode, an active boost and zero
            // speed (for example after PlayBlackWinProgress) all skip the catch-up logic.
            base.CheckInteractiveSpeed();

            if (_isCheatLose)
            {
                return;
            }

            if (_isInSpeed)
            {
                return;
            }

            if (_moveSpeeed == 0)
            {
                return;
            }

            // The gap is player x minus AI x, so a positive value means the player is ahead along
            // the +x race direction. Killing the tweens first keeps an ease in progress from
            // pulling the speed away from _cheatWinSpeed.
            if (_playerTrans.position.x - transform.position.x > _cheatWinDistance)
            {
                ForceKillSpeedClamp();
                _moveSpeeed = _cheatWinSpeed;
                return;
            }

            // ForceKillSpeedClamp clears _speedTween, but SlowDownSpeedClamp leaves it set. As a
            // result, only one ease starts after each jump to _cheatWinSpeed, and none starts
            // after a boost's ease until the next jump.
            if (_playerTrans.position.x - transform.position.x < _cheatWinCloseDistance && _speedTween == null)
            {
                SlowDownSpeedClamp(_normalSpeed);
            }
        }

        protected override void PlayAnswerRight()
        {
            base.PlayAnswerRight();
        }

        /// <summary>
        /// 切换到播放状态
        /// </summary>
        protected override void PlayNormalIdle()
        {
            base.PlayNormalIdle();
            // Clears 行驶 on all three animators and swaps the swim effects for the idle ones;
            // animator speed is left as it is.
            _animator.SetBool("行驶", false);
            _characterWidget.bodyAnimator.SetBool("行驶", false);
            _characterWidget.faceAnimator.SetBool("行驶", false);
            PlayNormalEffect(false);
            PlayFastEffect(false);
            PlayIdleEffect(true);
        }

        /// <summary>
        /// 切换到播放状态
        /// </summary>
        protected override void PlayNormalSwim(bool isFromStart)
        {
            base.PlayNormalSwim(isFromStart);
            // isFromStart is only passed to the base; this override sets 行驶 and shows the mode's
            // swim effects whatever its value.
            _animator.SetBool("行驶", true);
            _characterWidget.bodyAnimator.SetBool("行驶", true);
            _characterWidget.faceAnimator.SetBool("行驶", true);
            PlayNormalEffect(true);
            PlayFastEffect(false);
            PlayIdleEffect(false);
        }

        /// <summary>
        /// 切换到加速状态
        /// </summary>
        protected override void PlayFastSwim()
        {
            base.PlayFastSwim();

            _animator.SetBool("行驶", true);
            // Doubles the rate of the ring, body, face and all five hand animators. It stays at 2
            // until SlowDownAnimatorSpeedClamp eases it back.
            _animator.speed = 2f;
            _characterWidget.bodyAnimator.SetBool("行驶", true);
            _characterWidget.bodyAnimator.speed = 2f;
            _characterWidget.faceAnimator.SetBool("行驶", true);
            _characterWidget.faceAnimator.speed = 2;
            for (int i = 0; i < _handAnimator.Length; i++)
            {
                _handAnimator[i].speed = 2;
            }

            PlayNormalEffect(true);
            PlayIdleEffect(false);
        }

        /// <summary>
        /// Extends the base ease to the body, face and hand animators. The getter reads only the
        /// ring animator's speed, so every animator follows that value. Easing from 2 to 1 puts
        /// them all at 1.5 after one of the two seconds.
        /// </summary>
        protected override void SlowDownAnimatorSpeedClamp(float targetSpeed)
        {
            if (_animatorTween != null)
            {
                _animatorTween.Kill();
            }

            _animatorTween = DOTween.To(() => { return _animator.speed; },
                                       x =>
                                       {
                                           _animator.speed = x;
                                           _characterWidget.bodyAnimator.speed = x;
                                           _characterWidget.faceAnimator.speed = x;
                                           for (int i = 0; i < _handAnimator.Length; i++)
                                           {
                                               _handAnimator[i].speed = x;
                                           }
                                       }, targetSpeed, 2f).SetLink(gameObject).SetEase(Ease.Linear);
        }

        /// <summary>
        /// 切换到成功结算状态
        /// </summary>
        public override void PlaySuccessSettlement()
        {
            base.PlaySuccessSettlement();

            // The settlement sound depends on the mode; the two clips differ only by path.
            if (_isCheatLose)
            {
                Sound.Play("homelandswimminggame.seg/audio/sound/sfxcgjld08019.ogg", false);
            }
            else
            {
                Sound.Play("homelandswimminggame.seg/audio/sound/sfxcgjld08018.ogg", false);
            }

            // Switches to the idle pose and effects first, then sets 开心 on all three animators;
            // ResetSettlementAnima clears it.
            PlayNormalIdle();

            _animator.SetBool("开心", true);
            _characterWidget.bodyAnimator.SetBool("开心", true);
            _characterWidget.faceAnimator.SetBool("开心", true);
        }

        /// <summary>
        /// 切换到失败结算状态
        /// </summary>
        public override void PlayFailSettlement()
        {
            base.PlayFailSettlement();
            // Same order as the success settlement, but with the 伤心 bool and no sound.
            PlayNormalIdle();

            _animator.SetBool("伤心", true);
            _characterWidget.bodyAnimator.SetBool("伤心", true);
            _characterWidget.faceAnimator.SetBool("伤心", true);
        }

        /// <summary>
        /// 黑英雄赢时播放的
        /// </summary>
        public void PlayBlackWinProgress()
        {
            // Zero speed stops the translation in UpdateMove and makes CheckInteractiveSpeed
            // return early, so the AI stays put while idle.
            _moveSpeeed = 0;
            PlayNormalIdle();
        }

        /// <summary>
        /// 重置结算状态动画
        /// </summary>
        public void ResetSettlementAnima()
        {
            // Clears both settlement bools on all three animators so that a later race starts
            // without the 开心 or 伤心 pose.
            _animator.SetBool("开心",                   false);
            _characterWidget.bodyAnimator.SetBool("开心", false);
            _characterWidget.faceAnimator.SetBool("开心", false);

            _animator.SetBool("伤心",                   false);
            _characterWidget.bodyAnimator.SetBool("伤心", false);
            _characterWidget.faceAnimator.SetBool("伤心", false);
        }
    }
}
