/*
 * A draggable grass piece that stays hidden and cannot be dragged until ShowFromAbove drops it in.
 * Init must run first, because it sets the camera, outline material, drag widget, home position
 * and callbacks. Pressing the item enlarges it, stops the outline pulse and calls onDown.
 * Releasing it turns off its collider, resets its scale and always passes the item to onHitTarget.
 * MoveBack tweens it home, then turns dragging back on and restarts the pulse.
 */
using System.Linq;
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9a6c
{
    public class DragGrassItem : BaseWidgetWithSObject
    {
        public DragEvent3D dragEvent;
        public Transform DragTrans { get; private set; }
        public Collider Coll { get; private set; }

        public GameObject DropEffect { get; private set; }

        private Camera _cam;
        //描边材质
        private Material _mat;
        //亮光动画
        private Tween _shineTween;

        public string targetName = "";

        protected DragGrassItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            DragTrans = transform;
            // The collider is on the first child. Init reads the outline material from that child
            // and Hide deactivates it, so the child must stay first in the hierarchy.
            Coll = transform.GetChild(0).GetComponent<Collider>();
            DropEffect = BaseView.FindObject("青草碎", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Start turns off the collider and hides the item, so nothing can grab it before
            // ShowFromAbove makes it visible.
            gameObject.HandleStartEvent(Start);
        }

        private void Start()
        {
            SetDragable(false);
            gameObject.SetActive(false);
        }

        private System.Action _onDown;
        private System.Action _onMoveBack;
        private System.Action _onFinishMoveBack;
        private System.Action<DragGrassItem> _onHitTarget;

        public void Init(Camera cam, string targetName, System.Action<DragGrassItem> onHitTarget,
         System.Action onDown, System.Action onMoveBack, System.Action onFinishMoveBack)
        {
            // Reading Renderer.material gives this renderer its own material instance, so the
            // outline colour that Shine animates changes only this item.
            _mat = Coll.GetComponent<Renderer>().material;
            this.targetName = targetName;
            _cam = cam;
            dragEvent = AddWidget<DragEvent3DWidget>(transform).SetDrag(cam, OnDown, null, OnUp);
            // The drag plane faces the camera and passes through the item's current position, so a
            // drag keeps the item at its starting depth.
            dragEvent.SetPlane(new Plane(cam.transform.forward, DragTrans.position));
            dragEvent.SetPositionLimit(30, 30, 30, 30, ScreenAdapterType.Bottom);
            // MoveBack returns the item to this position, so Init must run after the item is
            // placed where it should come back to.
            this._oriPos = DragTrans.position;
            this._onHitTarget = onHitTarget;
            this._onDown = onDown;
            this._onMoveBack = onMoveBack;
            this._onFinishMoveBack = onFinishMoveBack;
        }

        public void ShowFromAbove()
        {
            // The item jumps 5 units up, then a blendable move adds back -5 over 0.4 s, so it
            // lands exactly where it started.
            DragTrans.Translate(5 * Vector3.up, Space.World);
            DragTrans.DOBlendableMoveBy(-5 * Vector3.up, 0.4f, false).SetEase(Ease.Linear).SetLink(DragTrans.gameObject).OnComplete(() =>
            {
                // On landing, a 0.05 s squash to 0.82 height and a 0.15 s return to scale 1 make a
                // bounce.
                DragTrans.DOScale(new Vector3(1.000f, 0.820f, 1.000f), 0.05f).SetLink(DragTrans.gameObject).OnComplete(() =>
                {
                    DragTrans.DOScale(1f, 0.15f).SetLink(DragTrans.gameObject);
                });
            });
            gameObject.SetActive(true);
        }

        public void SetDragable(bool dragable)
        {
            Coll.enabled = dragable;
        }

        public void Shine()
        {
            // The pulse is built once and reused, and it keeps the outline colour from that first
            // call as the colour to return to.
            if (_shineTween == null)
            {
                Color oriColor = _mat.GetColor("_OutLcolor");
                // Each loop raises the outline alpha to 1 over 0.5 s, holds for 0.15 s, fades back
                // over 0.5 s and holds for 0.15 s, so one cycle lasts 1.3 s. Auto-kill is off, so
                // pausing and rewinding keep the sequence alive.
                _shineTween = DOTween.Sequence().SetLink(gameObject)
                    .Append(DOTween.To(() => oriColor,
                        (x) => _mat.SetColor("_OutLcolor", x),
                        new Color(oriColor.r, oriColor.g, oriColor.b, 1f),
                        0.5f
                        ).SetEase(Ease.Linear).SetLink(gameObject)
                    )
                    .AppendInterval(0.15f)
                    .Append(DOTween.To(() => new Color(oriColor.r, oriColor.g, oriColor.b, 1f),
                        (x) => _mat.SetColor("_OutLcolor", x),
                        oriColor,
                        0.5f
                        ).SetEase(Ease.Linear).SetLink(Coll.gameObject)
                    )
                    .AppendInterval(0.15f)
                    .SetLoops(-1)
                    .SetAutoKill(false).Pause();
            }
            // Rewinding to 0 and playing restarts the pulse from the original colour, whether the
            // sequence is new, paused or running.
            _shineTween.Goto(0f, true);
        }

        public void StopShine()
        {
            if (_shineTween != null)
            {
                _shineTween.Pause();
                _shineTween.Goto(0f, false);
            }
        }
        private void OnDown(DragEvent3D eventData)
        {
            DragTrans.ChangeLayer(12);

            // The press scales the item by 1.15, but OnUp sets the scale to exactly one, so
            // repeated presses never compound.
            DragTrans.localScale = DragTrans.localScale * 1.15f;
            StopShine();
            _onDown?.Invoke();
        }

        private void OnUp(DragEvent3D eventData)
        {
            SetDragable(false);
            DragTrans.localScale = Vector3.one;
            // The onHitTarget passed to Init must not be null. Dragging stays off until something
            // turns it back on, such as the end of MoveBack.
            _onHitTarget.Invoke(this);
        }


        public void MoveToPos(Vector3 pos, System.Action callback)
        {
            DragTrans.DOMove(pos, 0.3f).SetLink(DragTrans.gameObject).OnComplete(() =>
            {
                callback?.Invoke();
            });
        }

        private Vector3 _oriPos;

        private void MoveBack()
        {
            // Dragging and the pulse come back only after the item arrives, so it cannot be
            // grabbed in mid-flight.
            DragTrans.DOMove(_oriPos, 0.3f)
                .SetLink(DragTrans.gameObject)
                .OnComplete(() =>
                {
                    SetDragable(true);
                    Shine();
                    _onFinishMoveBack?.Invoke();
                });
        }

        public void Hide()
        {
            App.Main.EffectManager.PlayHolders("青草碎", DropEffect);
            transform.GetChild(0).gameObject.SetActive(false);
            Audio.Sound.Play("z_0x9a6c.seg/audio/sound/sfxcgxzma01204.ogg", false);
        }
    }
}
