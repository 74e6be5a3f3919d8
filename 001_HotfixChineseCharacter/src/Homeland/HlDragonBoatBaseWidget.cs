/*
 * Base class for the race boats. It owns the per-frame movement loop, the race and question flags,
 * and the speed tweens that subclasses use. StartMove registers UpdateMove on the GameObject's
 * update event. Each frame, UpdateMove moves the boat along world x by _moveSpeeed times the frame
 * time, unless moving is off or a question is open. During the drag-guide pause,
 * CheckInteractiveSpeed still runs but the move is skipped. Subclasses fill in the empty effect
 * and pose hooks and adjust _moveSpeeed, directly or through 2-second linear tweens.
 */
using UnityEngine;
using XPI;
using App.Main;
using App.Main.Effects;
using DG.Tweening;
using ILRuntime.Redstone;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Sequence = DG.Tweening.Sequence;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlDragonBoatBaseWidget : BaseWidget
    {
        private HlDragonBoatProxy _dragonBoatProxy;
        //龙舟的动作控制器
        protected Animator _boatAnimator;
        //龙舟动画事件传输
        protected HlBoatAnimationEventWidget _animationEventWidget;
        //是否可以移动
        private bool _isCanMoving = false;
        //是否处于游戏状态
        protected bool _isInGameState = false;
        /// <summary>
        /// World units per second. For example, 2.5 at 60 frames per second moves about 0.042 units
        /// per frame.
        /// </summary>
        protected float _moveSpeeed = 1f;
        /// <summary>
        /// Set by StartMove. StopMove unregisters UpdateMove only when this is true, so StopMove
        /// before StartMove does nothing.
        /// </summary>
        private bool _isHandleUpdateMove;
        //问答状态中
        private bool _isInQuestionState;
        //是否开始手指指引阶段 停止移动
        private bool _isInDragGuidePause;

        protected EffectPlayer _effectPlayer;

        protected HlDragonBoatBaseWidget(Transform transform) : base(transform)
        {
        }
        
        public void SetEffectPlayer(EffectPlayer effectPlayer)
        {
            _effectPlayer = effectPlayer;
        }
        
        
        public virtual void EnterGameProgress()
        {
            // Only state and animation change here. The boat does not move until StartMove has
            // registered the update and the moving flag is on.
            SetIsInGameState(true);
            PlayNormalIdle();
            _boatAnimator.SetTrigger("行驶");
        }

        public virtual void ExitGameProgress()
        {
            _boatAnimator.SetTrigger("待机");
            // Unregisters the update handler and also clears the moving flag.
            StopMove();
            SetIsMoving(false);
        }

        public virtual void EnterQuestionState()
        {
            // While set, UpdateMove returns before CheckInteractiveSpeed, so the subclass speed
            // logic also pauses during questions.
            _isInQuestionState = true;
            _boatAnimator.SetTrigger("待机");
        }

        public virtual void ExitQuestionState(bool isSuccess,bool isLast, bool isAllRight)
        {
            _isInQuestionState = false;
        }
        
        //开始移动
        public virtual void StartMove()
        {
            SetIsMoving(true);
            _isHandleUpdateMove = true;
            // UpdateMove now runs every frame until StopMove removes it.
            gameObject.HandleUpdateEvent(UpdateMove);
        }

        public void SetIsMoving(bool isCan)
        {
            _isCanMoving = isCan;
        }
        
        public virtual void SetIsInGameState(bool isIn)
        {
            _isInGameState = isIn;
        }

        public void SetIsInDragGuidePause(bool isIn)
        {
            _isInDragGuidePause = isIn;
        }
        
        //结束移动
        protected virtual void StopMove()
        {
            if (!_isHandleUpdateMove)
            {
                return;
            }
            gameObject.UnHandleUpdateEvent(UpdateMove);
        }

        private void UpdateMove()
        {
            if (_isCanMoving)
            {
                //不处于暂停状态
                if (_isInQuestionState)
                    return;
                
                //确保是在游戏状态中
                CheckInteractiveSpeed();
                
                //拖拽手指指引
                if (_isInDragGuidePause)
                {
                    // Unlike the question check, this pause comes after CheckInteractiveSpeed, so
                    // the speed can still change while the boat stands still.
                    return;
                }
                
                transform.Translate(Vector3.right * _moveSpeeed * Time.deltaTime, Space.World);
            }
        }
        
        /// <summary>
        /// 检查交互速度的方法
        /// </summary>
        protected virtual void CheckInteractiveSpeed() { }
        
        #region 龙舟特效方法播放
        protected virtual void PlayNormalEffect(bool isPlay)
        {

        }
        
        protected virtual void PlayBoatOarNormalEffect()
        {

        }
        
        protected virtual void PlayFastEffect(bool isPlay)
        {
        }
        
        protected virtual void PlayBoatOarFastEffect()
        {

        }
        #endregion
        
        protected Animator _normalEffectAnimator;
        protected GameObject _normalOarEffectHolder;
        protected Animator _fastAnimator;
        protected GameObject _fastMaskEffect;
        protected GameObject _fastOarEffect;
        
        //速度增加，减少
        protected Tween _speedTween;
        private Tween _animatorTween;
        private BoxCollider _checkBoxCollider;
    
        

        /// <summary>
        /// 缓慢恢复速度
        /// </summary>
        protected void SlowDownSpeedClamp(float targetSpeed)
        {
            if (_speedTween != null)
            {
                _speedTween.Kill();
            }
            // The old tween is killed first so two tweens never write _moveSpeeed at once. Easing
            // is linear over 2 seconds, so going from 5 to 2.5 the speed is 3.75 after 1 second.
            // SetLink ties the tween to this GameObject's lifetime. The field is not cleared when
            // the tween ends.
            _speedTween = DOTween.To(() => _moveSpeeed, x => _moveSpeeed = x, targetSpeed, 2f).SetLink(gameObject).SetEase(Ease.Linear);
        }

        /// <summary>
        /// 缓慢恢复动画区块
        /// </summary>
        /// <param name="targetSpeed"></param>
        protected void SlowDownAnimatorSpeedClamp(float targetSpeed = 1f)
        {
            if (_animatorTween != null)
            {
                _animatorTween.Kill();
            }
            // The same pattern, applied to the boat Animator's playback speed, with a default
            // target of 1.
            _animatorTween = DOTween.To(() => _boatAnimator.speed, x => _boatAnimator.speed = x, targetSpeed, 2f).SetLink(gameObject).SetEase(Ease.Linear);
        }
        
        /// <summary>
        /// 强制关闭速度tweener
        /// </summary>
        protected void ForceKillSpeedClamp()
        {
            if (_speedTween != null)
            {
                _speedTween.Kill();
                // Nulling the fields matters: the AI boat starts a new slowdown only while
                // _speedTween is null.
                _speedTween = null;
            }

            if (_animatorTween != null)
            {
                _animatorTween.Kill();
                _animatorTween = null;
            }
        }

        #region 动画播放
        //待机
        protected virtual void PlayNormalIdle()
        {
        }

        //答题正确
        protected virtual void PlayAnswerRight()
        {
        }
        
        //成功结算
        public virtual void PlaySuccessSettlement()
        {
        }
        
        //失败结算
        public virtual void PlayFailSettlement()
        {
        }

        //结算强制设置位置 防止燃爆船播放动作后摄像机出错
        public void SetSettlementFinalPos(float posX)
        {
            // Only x is replaced; y and z keep their current values.
            transform.position = new Vector3(posX, transform.position.y, transform.position.z);
        }

        #endregion
        /// <summary>
        /// 检查是否在相机视锥体内
        /// </summary>
        /// <returns></returns>
        public bool CheckCurrenCameraArea()
        {
            if (_dragonBoatProxy == null)
            {
                // The proxy is fetched once and cached. The check returns false after disposal, or
                // while the proxy or its camera widget is missing.
                _dragonBoatProxy = AppCore.Facade.GetProxy<HlDragonBoatProxy>("HlDragonBoatProxy");
            }
            if (this.IsDisposed || _dragonBoatProxy == null || _dragonBoatProxy._cameraWidget == null)
            {
                return false;
            }
            // Builds the six frustum planes of the camera returned by GetCurrentCamera(2) and
            // tests this boat's collider bounds against them, so a boat only partly in view counts
            // as visible.
            return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(_dragonBoatProxy._cameraWidget.GetCurrentCamera(2)), _checkBoxCollider.bounds);
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // The collider that CheckCurrenCameraArea tests comes from this boat's own GameObject.
            _checkBoxCollider = gameObject.GetComponent<BoxCollider>();
        }
    }
}
