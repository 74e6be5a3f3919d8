/*
 * Holds the shared state and lifecycle for characters that appear at a hole transform and later go
 * down. Initialize hooks a click on the object to the virtual OnPointerDown, which OnTVEnterButton
 * also calls; subclasses supply OnPointerDown, Up and Down. Callers wire the click and hole
 * callbacks with Init, set the stay time with SetWaitTime, mark the widget with Used and then call
 * Up. SetHide schedules Down after a delay. Close kills the tweens and coroutines and deactivates
 * the object.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class CharacterWidget : BaseWidget
    {
        protected ISObject _refSObject;
        
        protected GameObject _propObj;
        /// <summary>
        /// Gates the click handling in subclasses; it is set true when a rise finishes and false on
        /// click or Down.
        /// </summary>
        protected bool _isCanClick;
        /// <summary>
        /// When false, the Down override returns immediately; Initialize sets it true.
        /// </summary>
        protected bool _isCanDown;
        /// <summary>
        /// Marks the widget as taken. Used sets it, and the subclass Down clears it once the sink
        /// finishes.
        /// </summary>
        protected bool _isUse;

        protected Animator _animator;
        protected Animator _hammerAni;
        protected GameObject _hammerObj;
        protected Transform _hammerTf;

        protected System.Action<bool, CharacterWidget> _clickCallback;
        
        protected Tween _downTween;   
        
        /// <summary>
        /// A non-null hide or hit handle means that routine is pending, which makes CheckCanTips
        /// return false.
        /// </summary>
        protected CoroutineID _hideCor;
        protected CoroutineID _hitCor;
        protected int _hitCount; 
        
        protected Vector3 _oriPropPos;
        protected Tween _grimaceTween;
        
        protected float _showTime;
        protected float _grimaceTime;
        protected float _hideTime;
        /// <summary>
        /// Seconds the character stays up before SetHide triggers Down; it is set by SetWaitTime.
        /// </summary>
        protected float _stayTime;
        protected float _hitTime;
        
        /// <summary>
        /// The hole that Up records, so that Down can return it through _addHoleCallback.
        /// </summary>
        protected Transform _holeTf;
        protected System.Action<Transform> _addHoleCallback;
        
        protected Tween _upTween;
        
        protected CatchGoblinProxy _proxy;
        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObjectInternal();
            _proxy = AppCore.Facade.GetProxy<CatchGoblinProxy>("CatchGoblinProxy");
            _isCanDown = true;
            // Clicks go through the virtual OnPointerDown, so subclass overrides receive them.
            gameObject.OnClick(OnPointerDown);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ((System.IDisposable)_refSObject)?.Dispose();
        }

        public void Init(System.Action<bool, CharacterWidget> clickCallback, System.Action<Transform> addHoleCallback)
        {
            _clickCallback = clickCallback;
            _addHoleCallback = addHoleCallback;
            
        }
        
        protected virtual void OnPointerDown()
        {
        }
        
        public void OnTVEnterButton()
        {
            OnPointerDown();
        }
        
        /// <summary>
        /// Returns true only when no hide or hit handle is held, the widget is in use and its
        /// object is active. For example, a used, active widget whose _hideCor is set returns
        /// false.
        /// </summary>
        public bool CheckCanTips()
        {
            if (_hitCor == null && _hideCor == null && _isUse && gameObject.activeSelf)
            {
                return true;
            }
            
            return false;
        }
        
        public void SetWaitTime(float time)
        {
            _stayTime = time;
        }
        
        public bool CheckUse()
        {
            return _isUse;
        }

        public void Used()
        {
            _isUse = true;
        }
        
        public virtual void Up(Transform tf)
        {
            _holeTf = tf;
            // Copies the hole's world position and local scale; subclasses then reparent the
            // widget and animate it.
            transform.position = tf.position;
            transform.localScale = tf.localScale;
            gameObject.SetActive(true);
        }
        
        public void SetDownSwitch(bool isCanDown)
        {
            _isCanDown = isCanDown;
        }

        /// <summary>
        /// Empty here; subclasses provide the sinking behaviour.
        /// </summary>
        public virtual void Down(System.Action callback = null)
        {
            
        }        
        public void SetHide(float time)
        {
            _downTween?.Kill();
            // Killing the previous sequence makes each call replace the pending hide, so only the
            // latest delay counts. For example, SetHide(5) followed by SetHide(2) fires Down once,
            // after 2 s, with no callback.
            _downTween = DOTween.Sequence().AppendInterval(time).AppendCallback(() =>
            {
                Down();
            }).SetLink(gameObject);
        }
        
        private void StopEffectsound(string key)
        {
            if (gameObject == null)
            {
                return;
            }

            if (gameObject.activeSelf == false)
            {
                return;
            }
        }
        
        public virtual void Close()
        {
            _downTween?.Kill();
            _upTween?.Kill();
            _grimaceTween?.Kill();
            // Removal goes through the current scene's coroutine runner and is skipped when no
            // scene is current.
            if (_hideCor != null)
            {
                ILRuntime.Redstone.ILRSTunnel.CurrentScene?.Coroutine.Remove(_hideCor);
            }
            if (_hitCor != null)
            {
                ILRuntime.Redstone.ILRSTunnel.CurrentScene?.Coroutine.Remove(_hitCor);
            }
            // Also kills tweens started directly on the transform, which the stored tween fields
            // do not cover.
            transform.DOKill();
            gameObject.SetActive(false);
        }

        protected CharacterWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

        }
    }
}
