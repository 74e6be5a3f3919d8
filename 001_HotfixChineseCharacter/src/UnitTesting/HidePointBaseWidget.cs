/*
 * Base for a hiding spot that hands the player to a registered callback. Initialize takes the last
 * child as HidePoint, its children 0 and 1 as TargetPoint and GuidePoint, and subscribes to
 * trigger events on _boxCollider, which must already be assigned. A collider named "Player"
 * entering stores its transform and calls the empty virtual EnterMethod; leaving clears it and
 * calls ExitMethod. Subclasses call EnterCallBack to pass the player on and report the
 * interaction's end.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class HidePointBaseWidget : BaseWidget
    {
        #region 组件

        protected BoxCollider _boxCollider;
        protected Action<Transform> _getPlayerCallback;
        protected Action<bool> _interactiveEndCallback;
        protected Animator _animator;
        protected Transform _playerTf;
        protected GameObject _effect;
        protected bool _isPlayOnce;
        
        #endregion

        protected ISObject _refSObject;
        
        public Transform HidePoint { get; private set; }
        public Transform TargetPoint { get; private set; }
        public Transform GuidePoint { get; private set; }
        /// <summary>
        /// X scale of TargetPoint read in Initialize.
        /// </summary>
        public float ShowScale { get; private set;}
        

        #region 生命周期

        protected HidePointBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            _refSObject = new SObjectInternal();
            // Relies on the child order in the prefab: the hide point is the last child.
            HidePoint = transform.GetChild(transform.childCount - 1);
            TargetPoint = HidePoint.GetChild(0);
            GuidePoint = HidePoint.GetChild(1);
            ShowScale = TargetPoint.localScale.x;
            _boxCollider.gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            _boxCollider.gameObject.HandleOnTriggerExitEvent(OnTriggerExit);
            _isPlayOnce = true;
        }

        protected override void OnDispose()
        {
            _refSObject?.Dispose();
            _boxCollider.gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            _boxCollider.gameObject.UnHandleOnTriggerExitEvent(OnTriggerExit);
        }

        void OnTriggerEnter(object obj)
        {
            var collider = (Collider)obj;
            // Only an object named exactly "Player" counts; anything else is ignored.
            if (collider.name != "Player")
            {
                return;
            }
            
            _playerTf = collider.transform;
            EnterMethod();
        }

        void OnTriggerExit(object obj)
        {
            if (((Collider)obj).name != "Player")
            {
                return;
            }
            
            _playerTf = null;
            ExitMethod();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Plays the "Open" trigger, then acts only if a callback is registered and the player is
        /// inside. The collider is disabled when isNeedCloseCollider is true, the player goes to
        /// the callback, and both callback and player are cleared, so it fires once per
        /// SetRabbitTriggerCallback. With waitTime 0 the end callback gets true at once; otherwise
        /// it gets isWalk after waitTime seconds, in a sequence linked to the game object.
        /// </summary>
        protected void EnterCallBack(bool isWalk = false, Action callback = null, float waitTime = 0.8f, bool isNeedCloseCollider = true)
        {
            if (_animator != null)
            {
                _animator.SetTrigger("Open");
            }

            if (_getPlayerCallback != null && _playerTf != null)
            {
                _boxCollider.enabled = !isNeedCloseCollider;
                _getPlayerCallback?.Invoke(_playerTf);
                _getPlayerCallback = null;
                _playerTf = null;

                if (waitTime == 0)
                {
                    _interactiveEndCallback?.Invoke(true);
                    callback?.Invoke();
                    return;
                }

                DOTween.Sequence().AppendInterval(waitTime).AppendCallback(() =>
                {
                    _interactiveEndCallback?.Invoke(isWalk);
                    callback?.Invoke();
                }).SetLink(gameObject);
            }
        }

        #endregion

        #region External Methods

        /// <summary>
        /// Registers the pair that EnterCallBack consumes; it must be called again before the next
        /// hand-off.
        /// </summary>
        public void SetRabbitTriggerCallback(Action<Transform> getPlayerCallback, Action<bool> interactiveEndCallback)
        {
            _getPlayerCallback = getPlayerCallback;
            _interactiveEndCallback = interactiveEndCallback;
        }
        
        public virtual void EnterMethod()
        {
            
        }

        public virtual void ExitMethod()
        {
            
        }

        public virtual void HideEffect()
        {
            if (_effect != null)
            {
                _effect.SetActive(false);
            }
        }

        #endregion
    }
}
