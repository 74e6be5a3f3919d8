/*
 * Holds the movement and state flags shared by the swimming racers. StartMove registers UpdateMove
 * as a per-frame handler, which first lets CheckInteractiveSpeed adjust the speed and then moves
 * the object along world +x at _moveSpeeed, but only while moving is allowed and no question is
 * open. Speed and animator-rate changes go through DOTween tweens stored in _speedTween and
 * _animatorTween; starting a new ease or calling ForceKillSpeedClamp replaces or clears them.
 * Visual hooks such as PlayNormalSwim, PlayFastSwim and the settlement methods are empty here for
 * subclasses to fill. CheckCurrenCameraArea tests the collider bounds against the dragon boat
 * proxy's camera frustum.
 */
using App.Main.Effects;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSwimmingGameControlBaseWidget : BaseWidget
    {
        /// <summary>
        /// Fetched lazily by CheckCurrenCameraArea on its first call.
        /// </summary>
        private HlDragonBoatProxy _dragonBoatProxy;

        protected Animator                        _animator;
        protected HlSwimmingGameAnimationEventWidget _animationEventWidget;

        /// <summary>
        /// _isCanMoving and _isInQuestionState together gate UpdateMove; _isHandleUpdateMove
        /// records that StartMove registered the handler.
        /// </summary>
        private   bool _isCanMoving;
        protected bool _isInGameState;
        private   bool _isHandleUpdateMove;

        private bool _isInQuestionState;

        /// <summary>
        /// While true, UpdateMove still runs CheckInteractiveSpeed but skips the translation.
        /// </summary>
        private bool _isInDragGuidePause;

        #region Init

        protected HlSwimmingGameControlBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Cached for the frustum test in CheckCurrenCameraArea.
            _checkBoxCollider = gameObject.GetComponent<BoxCollider>();
        }

        #endregion

        #region Properties

        protected EffectPlayer _effectPlayer;
        public void SetEffectPlayer(EffectPlayer effectPlayer)
        {
            _effectPlayer = effectPlayer;
        }

        //移动速度
        protected float _moveSpeeed = 1;

        //特效

        protected GameObject _idleEffect;
        protected GameObject _normalEffect;
        protected GameObject _fastEffect;

        //速度物体
        protected Tween _speedTween;

        //速度动画 动物
        protected Tween _animatorTween;

        /// <summary>
        /// Private to this class; the AI subclass keeps a separate field of the same name.
        /// </summary>
        private BoxCollider _checkBoxCollider;
        #endregion

        #region  基本生命函数

        /// <summary>
        /// 进入游戏状态
        /// </summary>
        public virtual void EnterGameProgress()
        {
            // Sets only the game-state flag; movement starts separately through StartMove.
            SetIsInGameState(true);
        }

        /// <summary>
        /// 退出游戏状态
        /// </summary>
        public virtual void ExitGameProgress()
        {
            // Unregisters the per-frame handler and blocks movement; _isHandleUpdateMove stays
            // true.
            StopMove();
            SetIsMoving(false);
        }

        public virtual void EnterQuestionState()
        {
            // While set, UpdateMove does neither the speed check nor the translation.
            _isInQuestionState = true;
        }

        public virtual void ExitQuestionState(bool isSuccess, bool isLast, bool isAllRight)
        {
            _isInQuestionState = false;
        }

        #endregion


        public virtual void StartMove()
        {
            // Movement is enabled before the handler is registered, so the first frame already
            // moves.
            SetIsMoving(true);
            _isHandleUpdateMove = true;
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

        protected virtual void StopMove()
        {
            // A StopMove before any StartMove does nothing.
            if (!_isHandleUpdateMove) return;
            gameObject.UnHandleUpdateEvent(UpdateMove);
        }

        private void UpdateMove()
        {
            // Both conditions are checked every frame, so clearing the question flag resumes
            // motion without registering the handler again.
            if (_isCanMoving && !_isInQuestionState)
            {
                CheckInteractiveSpeed();
                if (_isInDragGuidePause)
                {
                    return;
                }

                // Moves in world space, so rotation does not change the direction. At speed 2.5
                // with a 0.02 s frame, the object moves 0.05 units along x.
                transform.Translate(Vector3.right * _moveSpeeed * Time.deltaTime, Space.World);
            }
        }
        
        protected virtual void CheckInteractiveSpeed()
        {
          
        }

        #region 动画

        protected virtual void PlayIdleEffect(bool isPlay)
        {
            
        }

        protected virtual void PlayNormalEffect(bool isPlay)
        {
            
        }

        protected virtual void PlayFastEffect(bool isPlay)
        {
          
        }

        #endregion


        #region 状态切换

        /// <summary>
        /// Kills any earlier speed tween, then eases _moveSpeeed linearly from its current value to
        /// targetSpeed over 2 seconds; it also works upward. Easing from 5 to 2.5 gives 3.75 after
        /// one second.
        /// </summary>
        protected void SlowDownSpeedClamp(float targetSpeed)
        {
            if (_speedTween != null)
            {
                _speedTween.Kill();
            }

            _speedTween = DOTween.To(() => { return _moveSpeeed; }, x => { _moveSpeeed = x; }, targetSpeed, 2f).SetLink(gameObject).SetEase(Ease.Linear);
        }

        /// <summary>
        /// The base version eases only _animator; subclasses extend it to other animators.
        /// </summary>
        protected virtual void SlowDownAnimatorSpeedClamp(float targetSpeed)
        {
            if (_animatorTween != null)
            {
                _animatorTween.Kill();
            }

            _animatorTween = DOTween.To(() => { return _animator.speed; }, x => { _animator.speed = x; }, targetSpeed, 2f).SetLink(gameObject).SetEase(Ease.Linear);
        }

        /// <summary>
        /// Setting both references to null lets null checks, such as the one in the AI's
        /// CheckInteractiveSpeed, see that no tween is running.
        /// </summary>
        protected void ForceKillSpeedClamp()
        {
            if (_speedTween != null)
            {
                _speedTween.Kill();
                _speedTween = null;
            }

            if (_animatorTween != null)
            {
                _animatorTween.Kill();
                _animatorTween = null;
            }
        }

        public virtual void SetCharacterGameState()
        {
        }


        #region 动画播放 表现

        /// <summary>
        /// 切换到播放状态
        /// </summary>
        protected virtual void PlayNormalIdle()
        {
        }

        /// <summary>
        /// 切换到播放状态
        /// </summary>
        protected virtual void PlayNormalSwim(bool isFromStart)
        {
           
        }

        /// <summary>
        /// 切换到加速状态
        /// </summary>
        protected virtual void PlayFastSwim()
        {
           
        }

        public virtual void PlayClickFastSwim()
        {
        }


        protected virtual void PlayAnswerRight()
        {
        }

        /// <summary>
        /// 切换到成功结算状态
        /// </summary>
        public virtual void PlaySuccessSettlement()
        {
        }

        /// <summary>
        /// 切换到失败结算状态
        /// </summary>
        public virtual void PlayFailSettlement()
        {
        }

        /// <summary>
        /// 结算时需要把角色设置在跑道约定的位置
        /// </summary>
        /// <param name="posX"></param>
        public void SetSettlementFinalPos(float posX)
        {
            // Only x is replaced; y and z keep their current values.
            transform.position = new Vector3(posX, transform.position.y, transform.position.z);
        }
        
        public bool CheckCurrenCameraArea()
        {
            // The proxy is looked up only while the cached value is null, so a failed lookup is
            // retried on the next call.
            if (_dragonBoatProxy == null)
            {
                _dragonBoatProxy = AppCore.Facade.GetProxy<HlDragonBoatProxy>("HlDragonBoatProxy");
            }
            // Returns false, rather than testing, when the widget is disposed or the proxy or its
            // camera widget is missing.
            if (this.IsDisposed || _dragonBoatProxy == null || _dragonBoatProxy._cameraWidget == null)
            {
                return false;
            }
            // True when the collider's bounds overlap or lie inside the view frustum of the camera
            // returned by GetCurrentCamera(2).
            return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(_dragonBoatProxy._cameraWidget.GetCurrentCamera(2)), _checkBoxCollider.bounds);
        }
        #endregion
        #endregion
    }
}
