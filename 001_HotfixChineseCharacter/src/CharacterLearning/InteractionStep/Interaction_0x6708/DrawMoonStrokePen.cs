/*
 * A pen widget that the player presses and drags. SetCallbacks must run first: it builds the drag
 * widget on the scene camera from SceneCameraProxy and stores the three callbacks that receive the
 * raw PointerEventData. Pressing enlarges the pen to 1.2 and releasing restores it. ShowPen
 * enables dragging only after its grow-in tween ends, and HidePen disables dragging before it
 * shrinks the pen away.
 */
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public class DrawMoonStrokePen : BaseWidgetWithSObject
    {
        public Transform Pen { get; private set; }

        private System.Action<PointerEventData> _onDown;
        private System.Action<PointerEventData> _onDrag;
        private System.Action<PointerEventData> _onUp;
        private ILRSCoroutine.CoroutineID _tipCor;
        private DragEvent3DWidget _dragEvent;

        protected DrawMoonStrokePen(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Pen = transform;
        }

        public void SetCallbacks(System.Action<PointerEventData> onDown, System.Action<PointerEventData> onDrag,
            System.Action<PointerEventData> onUp)
        {
            _onDown = onDown;
            _onDrag = onDrag;
            _onUp = onUp;
            _dragEvent = AddWidget<DragEvent3DWidget>(transform);
            _dragEvent.SetDrag(AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera,
                OnPointerDown, OnDrag, OnPointerUp);
            // The drag event's position-update state is switched off here.
            _dragEvent.dragEvent.SetUpdatePositionState(false);
        }

        public void OnPointerDown(DragEvent3D obj)
        {
            // This scale is visual feedback only; OnPointerUp sets it back to one.
            Pen.localScale = Vector3.one * 1.2f;
            _onDown?.Invoke(obj.PointerEventData);
        }

        public void OnDrag(DragEvent3D obj)
        {
            _onDrag?.Invoke(obj.PointerEventData);
        }

        public void OnPointerUp(DragEvent3D obj)
        {
            Pen.localScale = Vector3.one;
            _onUp?.Invoke(obj.PointerEventData);
        }

        public void ShowPen()
        {
            gameObject.SetActive(true);
            // Starts from zero so the OutBack tween grows the pen in with a slight overshoot.
            Pen.localScale = Vector3.zero;
            Pen.DOScale(1, 0.3f).SetEase(Ease.OutBack).SetLink(Pen.gameObject).OnComplete(() =>
            {
                if (null != Pen)
                {
                    // Input is enabled only after the 0.3 s grow-in, so the pen can't be grabbed
                    // mid-animation.
                    _dragEvent.dragEvent.enabled = true;
                }
            });
        }

        public void HidePen(System.Action callback)
        {
            // Disabled before the shrink, so no press can start during the 0.3 s hide.
            _dragEvent.dragEvent.enabled = false;
            Pen.DOScale(0, 0.3f).SetLink(Pen.gameObject).OnComplete((() =>
            {
                gameObject.SetActive(false);
                // Runs after the pen is deactivated, so the caller sees it gone.
                callback?.Invoke();
            }));
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
