/*
 * Drives the computer-controlled dragon boat in the race. The base class moves the boat along
 * world x at _moveSpeeed each frame, and this class decides that speed. The race and
 * question-round hooks switch the boat animator, the wake, oar and floating effects, and the rider
 * poses together. After a correct answer the boat sprints and then eases back. Otherwise, each
 * frame it compares its x with the player's boat, given by SetPlayerTrans, and speeds up or slows
 * down to stay near it. Once the player has lost at least twice, a slow mode keeps the speed low
 * and skips that comparison.
 */
using UnityEngine;
using XPI;
using App.Main;
using Babybus.CodingTools;
using DG.Tweening;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAiBoatWidget : HlDragonBoatBaseWidget
    {
        //正常状态下Ai船速度
        private float _normalSpeed = 2.5f;
        //问答正确速度
        private float _questionSuccessSpeed = 5f;
        //问答正确速度持续时间
        private float _questionSuccessSpeedTime = 3f;
        //作弊Ai赢的速度
        private float _cheatWinSpeed = 4.5f;
        //作弊距离
        private float _cheatWinDistance = 6f;
        //作弊放慢距离
        private float _cheatWinCloseDistance = 3f;
        //作弊Ai输的速度
        private float _cheatLoseSpeed = 1f;

        /// <summary>
        /// Read every frame by CheckInteractiveSpeed unless slow mode or a sprint is active, so
        /// SetPlayerTrans has to be called before the boat moves in normal mode.
        /// </summary>
        private Transform _playerTrans;
        /// <summary>
        /// Set in EnterGameProgress when the lose count is 2 or more. While true,
        /// CheckInteractiveSpeed leaves the speed alone and the easing after a sprint targets
        /// _cheatLoseSpeed instead of _normalSpeed.
        /// </summary>
        private bool _isCheatLose;

        private HlBoatCharacterWidget _characterWidget;

        protected HlAiBoatWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            // _boatAnimator is a base-class field that the base EnterGameProgress,
            // ExitGameProgress and EnterQuestionState fire triggers on, so it must be found here
            // before any of them runs.
            _boatAnimator = BaseView.FindObject("汉字@绿龙舟_赛龙舟_NOani_0", transform).GetComponent<Animator>();
            
            //初始化动画器事件
            _animationEventWidget = AddWidget<HlBoatAnimationEventWidget>(transform);
            // Hooks the two oar callbacks onto the boat's rowing clips, so each pass through the
            // normal or fast rowing clip fires PlayBoatOarNormalEffect or PlayBoatOarFastEffect.
            _animationEventWidget.InitEventData(_boatAnimator, PlayBoatOarNormalEffect, PlayBoatOarFastEffect);
            _characterWidget = AddWidget<HlBoatCharacterWidget>(BaseView.FindObject("汉字@绿龙舟_赛龙舟_NOani_0/hanzi_longzhou_001/hanzi_longzhou_002/NewProtagonist", transform).transform);
            // InitCharacter is async void, so the rider may still be loading when Initialize
            // returns.
            _characterWidget.InitCharacter();
            
            // In the editor only, all seven tuning values are replaced by ones read from a
            // SceneData component on the camera widget's child named 作弊. Other builds keep the
            // field defaults above.
            if (Sys.Info.IsEditor)
            {
                var dataPanel = BaseView.FindObject("作弊", AppCore.Facade.GetProxy<HlDragonBoatProxy>("HlDragonBoatProxy")._cameraWidget.transform).GetComponent<SceneData>();
                _normalSpeed = dataPanel.GetFloat("Ai速度", "AiNormalSpeed");
                _questionSuccessSpeed = dataPanel.GetFloat("Ai速度", "AiQuestionSuccessSpeed");
                _questionSuccessSpeedTime = dataPanel.GetFloat("Ai速度", "AiQuestionSuccessSpeedTime");
                _cheatWinSpeed = dataPanel.GetFloat("Ai速度", "AiCheatWinSpeed");
                _cheatWinDistance = dataPanel.GetFloat("Ai速度", "AiCheatWinDistance");
                _cheatWinCloseDistance = dataPanel.GetFloat("Ai速度", "AiCheatWinCloseDistance");
                _cheatLoseSpeed = dataPanel.GetFloat("Ai速度", "AiCheatLoseSpeed");
                Log.Info($"获取作弊速度：_normalSpeed：{_normalSpeed} " +
                         $"---_questionSuccessSpeed：{_questionSuccessSpeed} " +
                         $"---_questionSuccessSpeedTime：{_questionSuccessSpeedTime} " +
                         $"---_cheatWinSpeed：{_cheatWinSpeed} " +
                         $"---_cheatWinDistance：{_cheatWinDistance}" +
                         $"---_cheatWinCloseDistance：{_cheatWinCloseDistance}" +
                         $"---_cheatLoseSpeed：{_cheatLoseSpeed}", Color.red);
            }
        }

        public void SetPlayerTrans(Transform trans)
        {
            _playerTrans = trans;
        }
        
        public override void EnterGameProgress()
        {
            // The question pose is cleared first. The base call then sets the game state, plays
            // the idle pose and fires the 行驶 boat trigger.
            PlayQuestionIdle(false);
            base.EnterGameProgress();
            // Speed starts at _normalSpeed (2.5 by default) and is overwritten below when slow
            // mode applies.
            _moveSpeeed = _normalSpeed;
            //关闭浮动
            _effectPlayer.Hide("Ai龙舟浮动特效");
            //播放船桨行驶特效
            PlayNormalEffect(true);
            
            //增加作弊概率
            if (AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetPlayerLoseCount() >= 2)
            {
                Log.Info($"输了超过两次,直接设置慢速ai", Color.green);
                _isCheatLose = true;
                // In slow mode the speed stays at _cheatLoseSpeed (1 by default). Only the sprints
                // after correct answers change it, and they ease back to this value.
                _moveSpeeed = _cheatLoseSpeed;
            }
        }

        public override void ExitGameProgress()
        {
            base.ExitGameProgress();
            PlayNormalEffect(false);
            _effectPlayer.Play("Ai龙舟浮动特效");
            PlayQuestionIdle(true);
        }
        /// <summary>
        /// Holds the boat for a question. The base sets the question flag, which makes UpdateMove
        /// skip both the speed check and the move. The boat switches from the wake effect to the
        /// floating effect, and the rider takes its question pose.
        /// </summary>
        public override void EnterQuestionState()
        {
            base.EnterQuestionState();
            PlayNormalEffect(false);
            //播放浮动
            _effectPlayer.Play("Ai龙舟浮动特效");
            PlayQuestionIdle(true);
        }

        public override void ExitQuestionState(bool isSuccess, bool isLast, bool isAllRight)
        {
            base.ExitQuestionState(isSuccess, isLast, isAllRight);
            PlayQuestionIdle(false);
            if (isSuccess)
            {
                // This flag makes CheckInteractiveSpeed keep its hands off the speed until the
                // timeout below clears it.
                _isInSpeed = true;
                Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcgjld08011.ogg", false);
                // Any running easing tween is killed first; otherwise it would keep writing
                // _moveSpeeed and undo the jump to _questionSuccessSpeed.
                ForceKillSpeedClamp();
                Log.Info($"角色失败 AI持续加速");
                _moveSpeeed = _questionSuccessSpeed;
                _boatAnimator.SetTrigger("快速行驶");
                PlayNormalEffect(false);
                PlayFastEffect(true);
                _effectPlayer.Hide("Ai龙舟浮动特效");
                PlayAnswerRight();
                // After _questionSuccessSpeedTime seconds (3 by default) the speed eases back to
                // normal, or to the slow speed in slow mode, over 2 seconds. For example, it goes
                // from 5 to 2.5 in 2 seconds.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    _isInSpeed = false;
                    SlowDownSpeedClamp(_isCheatLose ? _cheatLoseSpeed : _normalSpeed);
                    //播放待机动作
                    PlayNormalIdle();
                    _boatAnimator.SetTrigger("行驶");
                    PlayNormalEffect(true);
                    PlayFastEffect(false);
                }, _questionSuccessSpeedTime);
            }
            else
            {
                // On a wrong answer the boat resumes its normal drive at whatever speed it already
                // had, with no boost.
                _boatAnimator.SetTrigger("行驶");
                PlayNormalEffect(true);
                PlayFastEffect(false);
                _effectPlayer.Hide("Ai龙舟浮动特效");
            }
        }
        
        protected override void PlayNormalEffect(bool isPlay)
        {
            base.PlayNormalEffect(isPlay);
            // On first use the wake holder is shown and its first child's Animator is cached, so
            // later calls skip the lookups.
            if (_normalAnimator == null)
            {
                EffectManager.ShowHolders("龙舟行驶特效_AI_EffectHolder", BaseView.FindObject("汉字@绿龙舟_赛龙舟_NOani_0/龙舟行驶特效_AI_EffectHolder",transform));
                _normalAnimator = BaseView.FindObject("汉字@绿龙舟_赛龙舟_NOani_0/龙舟行驶特效_AI_EffectHolder",transform).transform.GetChild(0).GetComponent<Animator>();
            }
            if (isPlay)
            {
                // Playing disables the Animator and toggles the object off and then on, re-running
                // its activation. Stopping only re-enables the Animator.
                _normalAnimator.enabled = false;
                _normalAnimator.gameObject.SetActive(false);
                _normalAnimator.gameObject.SetActive(true);
            }
            else
            {
                _normalAnimator.enabled = true;
            }
        }
        
        #region 船桨效果
        /// <summary>
        /// Filled on first use by PlayBoatOarNormalEffect, which runs from the animation event on
        /// the rowing clip.
        /// </summary>
        private GameObject _normalOarEffect;
        private Animator _normalAnimator;
        protected override void PlayBoatOarNormalEffect()
        {
            // Runs from animation events rather than from the widget's own calls, so it returns at
            // once after disposal.
            if (this.IsDisposed)
            {
                return;
            }
            base.PlayBoatOarNormalEffect();
            // On the first call, every child of the holder is registered through
            // EffectManager.ShowHolders under that child's own name.
            if (_normalOarEffect == null)
            {
                //先获取对象存储
                _normalOarEffect = BaseView.FindObject("汉字@绿龙舟_赛龙舟_NOani_0/龙舟行驶特效_AI船桨_EffectHolder",transform);
                //创建船桨特效
                for (int i = 0; i < _normalOarEffect.transform.childCount; i++)
                {
                    EffectManager.ShowHolders(_normalOarEffect.transform.GetChild(i).name, _normalOarEffect.transform.GetChild(i).gameObject);
                }
            }
            // Deactivating and reactivating the holder re-runs its activation on every oar stroke.
            _normalOarEffect.SetActive(false);
            _normalOarEffect.SetActive(true);
            // The stroke sound plays only while this boat's BoxCollider bounds are inside the race
            // camera's view, so an off-screen boat stays silent.
            if (CheckCurrenCameraArea())
            {
                Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcgjld08009.ogg", false);
            }
            
        }
        #endregion
        
        
        #region 快速特效
        /// <summary>
        /// True during the sprint after a correct answer. The timeout in ExitQuestionState sets it
        /// back to false.
        /// </summary>
        private bool _isInSpeed;
        protected override void PlayFastEffect(bool isPlay)
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.PlayFastEffect(isPlay);
            // The fast wake and its mask holder are registered once, and the fast wake's Animator
            // is cached for the triggers below.
            if (_fastMaskEffect == null)
            {
                _fastMaskEffect = BaseView.FindObject("汉字@绿龙舟_赛龙舟_NOani_0/龙舟快速行驶特效_x_EffectHolder",transform);
                EffectManager.ShowHolders("龙舟快速行驶特效_AI_EffectHolder", BaseView.FindObject("汉字@绿龙舟_赛龙舟_NOani_0/龙舟快速行驶特效_AI_EffectHolder",transform));
                EffectManager.ShowHolders(_fastMaskEffect.name, _fastMaskEffect);
                _fastAnimator = BaseView.FindObject("汉字@绿龙舟_赛龙舟_NOani_0/龙舟快速行驶特效_AI_EffectHolder",transform).transform.GetChild(0).GetComponent<Animator>();
            }
            if (isPlay)
            {
                // 正常 and 消失 are triggers on the fast wake Animator, and the mask holder is shown
                // or hidden along with them.
                _fastAnimator.SetTrigger("正常");
                _fastMaskEffect.SetActive(true);
            }
            else
            {
                _fastAnimator.SetTrigger("消失");
                _fastMaskEffect.SetActive(false);
            }
        }
        #endregion
        #region 船桨效果
        protected override void PlayBoatOarFastEffect()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.PlayBoatOarFastEffect();
            if (_fastOarEffect == null)
            {
                //先获取对象存储
                _fastOarEffect = BaseView.FindObject("汉字@绿龙舟_赛龙舟_NOani_0/龙舟快速行驶特效_AI船桨_EffectHolder",transform);
                //创建船桨特效
                for (int i = 0; i < _fastOarEffect.transform.childCount; i++)
                {
                    EffectManager.ShowHolders(_fastOarEffect.transform.GetChild(i).name, _fastOarEffect.transform.GetChild(i).gameObject);
                }
            }
            _fastOarEffect.SetActive(false);
            _fastOarEffect.SetActive(true);
            // As with the normal stroke, the fast-stroke sound only plays when the boat is in the
            // camera's view.
            if (CheckCurrenCameraArea())
            {
                Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcgjld08010.ogg", false);
            }
            
        }
        #endregion
        
        /// <summary>
        /// Called every frame from the base UpdateMove while moving is on and no question is open,
        /// even during the drag-guide pause.
        /// </summary>
        protected override void CheckInteractiveSpeed()
        {
            base.CheckInteractiveSpeed();
            
            //处理作弊 逻辑
            if (_isCheatLose)
            {
                return;
            }
            
            if (_isInSpeed)
            {
                return;
            }
            //和主角位置对比，大于6，加速为4.5    小于3减速到2.5
            
            if (_playerTrans.position.x - transform.position.x > _cheatWinDistance)
            {
                // Example: with the player at x = 20 and this boat at x = 13 the gap is 7, above
                // 6, so tweens are killed and speed jumps to 4.5. A gap between 3 and 6 leaves the
                // speed unchanged.
                ForceKillSpeedClamp();
                _moveSpeeed = _cheatWinSpeed;
            }
            else if (_playerTrans.position.x - transform.position.x < _cheatWinCloseDistance)
            {
                //减速
                if (_speedTween == null)
                {
                    // A gap under 3, including a negative one when the AI leads, eases the speed
                    // to _normalSpeed over 2 seconds. _speedTween keeps its value after finishing,
                    // so no new easing starts until ForceKillSpeedClamp clears it.
                    SlowDownSpeedClamp(_normalSpeed);
                }
            }
        }

        #region 动画状态
        protected override void PlayAnswerRight()
        {
            base.PlayAnswerRight();
            //多宝开心
            _characterWidget.PlayHappy();
            //答题状态下的特效和声音播放
            if (CheckCurrenCameraArea())
            {
                Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcggg01041.ogg", false);
            }
        }

        protected override void PlayNormalIdle()
        {
            base.PlayNormalIdle();
            _characterWidget.PlayIdle();
        }

        protected void PlayQuestionIdle(bool isPlay)
        {
            _characterWidget.PlayQuestionIdle(isPlay);
        }

        public override void PlaySuccessSettlement()
        {
            base.PlaySuccessSettlement();
            //开心动作
            _characterWidget.PlayHappy();
        }

        public override void PlayFailSettlement()
        {
            base.PlayFailSettlement();
            _characterWidget.PlayDis();
        }

        public void PlayBlackWinProgress()
        {
            // UpdateMove keeps running after this. Outside slow mode, CheckInteractiveSpeed can
            // still set 4.5 when the gap exceeds 6, or ease toward _normalSpeed when the gap is
            // under 3 and no tween is held.
            _moveSpeeed = 0;
        }
        #endregion
    }
}
