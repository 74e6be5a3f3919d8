/*
 * A pooled sun that scales and fades in at a launch point, then moves every frame until it falls
 * to deadY and fades back into the pool. Shoot attaches the trigger, enables the collider and sets
 * isShot only once the fade-in ends, and isShot is what lets Update move it. A touch stops the sun
 * and reports it to the callback given to Init. A collider whose name contains 燕子 or 云朵 removes
 * the sun at once. isShot must be false before MoveToTarget, because while it is set Update kills
 * every tween on the transform each frame.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5915
{
    public class LittleSunItem : ItemInPoolBaseWidget
    {
        private const string effectName = "小夕阳拖尾";

        public Transform SunTrans { get; private set; }
        public Renderer SunRenderer { get; private set; }
        public GameObject DragEffectObj { get; private set; }

        public bool isInteractable;
        public bool isShot;
        public bool isTouchable;
        private bool _isStartFade;

        // 运动
        public Vector3 gravity = new Vector3(0f, 1f, 0f);               
        /// <summary>
        /// A sun whose world y drops to this value or below begins FadeOff.
        /// </summary>
        public float deadY = 0.29f;                                     
        public float speed = 3.5f;                                    
        private Vector3 _velocity;

        // 渐显渐隐
        public float showDutation = 0.1f;
        public float fadeOffDuration = 0.3f;

        // 碰撞伸缩
        private Material _mat;

        private Vector3 _oriPos;
        private Action<LittleSunItem> _touchCallback;

        private Collider _collider;
        /// <summary>
        /// When true, the collider is enabled after the fade-in even for suns that are not
        /// interactable, so OnTriggerEnter can still fire for them.
        /// </summary>
        public bool isShootShowCollider = true;

        protected LittleSunItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            SunTrans = transform;
            SunRenderer = BaseView.FindObject("新汉字-新字教学-第2课道具-小夕阳", transform).GetComponent<Renderer>();
            DragEffectObj = BaseView.FindObject("新汉字-新字教学-第2课道具-小夕阳/小夕阳拖尾", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Renderer.material gives this renderer its own material instance, so fades here
            // affect only this sun.
            _mat = SunRenderer.material;
            // ResetItem moves the sun back to this position.
            _oriPos = SunTrans.position;
            _collider = SunRenderer.GetComponent<Collider>();
            _collider.enabled = false;
            gameObject.HandleUpdateEvent(Update);
        }

        public void Init(Action<LittleSunItem> touchCallback)
        {
            _touchCallback = touchCallback;
        }

        public override void ResetItem()
        {
            base.ResetItem();

            if (SunTrans == null)
            {
                return;
            }
            SunTrans.position = _oriPos;
            SunTrans.localScale = Vector3.one;
            _mat.SetColor("_Color", new Color(1f,1f,1f,1f));

            _isStartFade = false;
            isShot = false;             // 5.10：需要保证服务阶段能够正常处理小太阳
            isTouchable = false;
            _collider.enabled = false;
            isInteractable = false;
        }

        public void Shoot(Vector3 pos, Vector3 v, bool showEffect = false)                // 5.6：增加开关显示拖尾的功能
        {
            SunTrans.position = pos;
            _velocity = v;
            // From() starts scale and alpha at 0 and tweens them up to their current values over
            // showDutation. SetLink kills the tweens when the object is destroyed.
            SunTrans.DOScale(0, showDutation).From().SetEase(Ease.Linear).SetLink(SunTrans.gameObject);
            _mat.DOFade(0, showDutation).From().SetEase(Ease.Linear).OnComplete(() => 
            {
                // The fade-in can finish after the widget has been disposed, and then nothing more
                // is set up.
                if(IsDisposed)
                {
                    return;
                }
                var t = AddWidget<BoxTriggerWidget>(SunRenderer.transform);
                t.Init(OnTriggerEnter);
                // Only interactable suns become touchable; isShootShowCollider can enable the
                // collider without making a sun touchable.
                if (isInteractable)
                {
                    _collider.enabled = true;
                    isTouchable = true;
                }
                if(isShootShowCollider)
                {
                    _collider.enabled = true;
                }
                isShot = true;
            }).SetLink(SunRenderer.gameObject);

            if(showEffect)
            {
                App.Main.EffectManager.ShowHolders(effectName, DragEffectObj);
                App.Main.EffectManager.PlayHolders(effectName, DragEffectObj);
            }
        }

        private void Update()
        {
            if (isShot)
            {
                SunTrans.DOKill();
                // _velocity never changes and gravity is added each frame, not accumulated, so the
                // path is a straight line. E.g. (0, -3.5, 0) plus (0, 1, 0) moves 2.5 units down
                // per second. The DOKill above stops the previous frame's step, so only one move
                // runs at a time.
                SunTrans.DOBlendableMoveBy((_velocity + gravity) * Time.deltaTime, Time.deltaTime).SetLink(SunTrans.gameObject);
                if (SunTrans.position.y <= deadY)
                {
                    // isShot stays true until the fade ends, so this runs on every frame below
                    // deadY; _isStartFade keeps the fade from restarting.
                    FadeOff();
                }
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (isTouchable)
            {
                // Cleared first so later presses do nothing; DOKill(true) completes the pending
                // move step before the callback receives the sun.
                isTouchable = false;
                _collider.enabled = false;
                isShot = false;
                SunTrans.DOKill(true);
                _touchCallback?.Invoke(this);
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            }
        }

        public float MoveToTarget(Transform target)
        {
            var path1 = new Vector3[3];
            path1[0] = SunTrans.position;
            path1[2] = target.position;
            // The control point is the midpoint raised by one unit. From (0,0,0) to (4,0,0) it is
            // (2,1,0); each leg is about 2.236, and 4.472 / 3.5 ≈ 1.28 s, which is capped to 0.8.
            path1[1] = (path1[2] - path1[0]) * 0.5f + Vector3.up + path1[0];
            float duration = (Vector3.Distance(path1[0], path1[1]) + Vector3.Distance(path1[1], path1[2])) / speed;
            if (duration > 0.8f)
            {
                duration = 0.8f;
            }
            SunTrans.DOPath(path1, duration, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear)
                .SetLink(SunTrans.gameObject);

            App.Main.EffectManager.ShowHolders(effectName, DragEffectObj);
            App.Main.EffectManager.PlayHolders(effectName, DragEffectObj);
            // Callers get the flight time so they can wait for it.
            return duration;
        }

        public void FadeOff()
        {
            App.Main.EffectManager.HideHolders(effectName, DragEffectObj);
            // These steps run on every call; the fade below starts only once, until ResetItem
            // clears _isStartFade.
            isInteractable = false;
            if (!_isStartFade)
                
            {
                // Stops any fade-in still running so it can't compete with the fade-out.
                _mat.DOKill();
                isTouchable = false;
                _collider.enabled = false;
                _mat.DOFade(0, fadeOffDuration).OnComplete(() => 
                {
                    if (IsDisposed)
                    {
                        return;
                    }
                    isShot = false;
                    Recycle();
                }).SetLink(SunRenderer.gameObject);
                _isStartFade = true;
            }
        }

        public void DisapearSun()
        {
            App.Main.EffectManager.HideHolders(effectName, DragEffectObj);
            isInteractable = false;
            // The flags below are cleared after DOKill(true), so anything a completed tween's
            // callback sets is overwritten.
            _mat.DOKill(true);
            isTouchable = false;
            _collider.enabled = false;
            isShot = false;
            SunTrans.localScale = Vector3.zero;
            Recycle();
        }

        public void StartTrigger()
        {
            _collider.enabled = true;
        }

        private void OnTriggerEnter(Collider other)
        {

            if(other.name.Contains("燕子") || other.name.Contains("云朵"))
            {
                DisapearSun();
                _collider.enabled = false;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            isShot = false;
            if (null == gameObject)
            {
                return;
            }
            gameObject.UnHandleUpdateEvent(Update);
        }
    }
}
