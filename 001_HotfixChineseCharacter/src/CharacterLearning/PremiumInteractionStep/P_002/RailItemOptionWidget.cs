/*
 * Wraps one draggable rail-part option in the assemble-rail window. The mediator calls Init with a
 * drag parent and an id, then SetOptionCallBack. It calls RegisterDragEvent when it is this
 * option's turn. Down, drag and up events from the drag handler are forwarded to the callbacks,
 * tagged with this option's id. OptionDown lifts the option out to the drag parent and enlarges
 * it. OptionUp flies it to a world position, runs the callback and deactivates it.
 */
using System;
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    /// <summary>
    /// 每个轨道零件动作选项
    /// </summary>
    public class RailItemOptionWidget : BaseWidget
    {
        public Image Self_Image { get; private set; }

        private int _id;
        private Transform _dragParent;
        DragEvent2D _dragEvent2D;
        /// <summary>
        /// Scale reached while dragging: 3 by default, 4 for ids 0 and 3.
        /// </summary>
        private float _dragScale = 3f;
        private Action<DragEvent2D, int> _downAction, _dragAction, _upAction;

        public RailItemOptionWidget(Transform transform) : base(transform)
        {
        }

        protected RailItemOptionWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Image = transform.GetChild(0).GetComponent<Image>();
        }

        public void Init(Transform dragParent, int id)
        {
            _id = id;
            _dragParent = dragParent;

            // The early return only skips the id 3 check, so ids 1 and 2 keep the default 3.
            if (id == 0)
            {
                _dragScale = 4f;
                return;
            }

            if (id == 3)
            {
                _dragScale = 4f;
            }
        }

        public void SetOptionCallBack(Action<DragEvent2D, int> downAction, Action<DragEvent2D, int> dragAction,
            Action<DragEvent2D, int> upAction)
        {
            _downAction = downAction;
            _dragAction = dragAction;
            _upAction = upAction;
        }

        public void RegisterDragEvent(Vector4 limitPos)
        {
            gameObject.SetActive(true);
            // The drag handler is created once. Later calls only update its position limits, so
            // repeated registration does not stack handlers.
            if (_dragEvent2D == null)
            {
                _dragEvent2D = AddWidget<DragEvent2DWidget>(transform).SetDrag(AppCore.UI.UICanvas, OnDown, OnDrag,
                    OnUp);
            }

            // The Vector4 components are truncated to ints and passed in x, y, z, w order.
            _dragEvent2D.SetPositionLimit((int)limitPos.x, (int)limitPos.y, (int)limitPos.z,
                (int)limitPos.w, ScreenAdapterType.Normal);
        }

        private void OnDown(DragEvent2D obj)
        {
            // Events arriving with a null transform are dropped instead of forwarded.
            if (null == transform)
            {
                return;
            }

            _downAction?.Invoke(obj, _id);
        }

        private void OnDrag(DragEvent2D obj)
        {
            if (null == transform)
            {
                return;
            }

            _dragAction?.Invoke(obj, _id);
        }

        private void OnUp(DragEvent2D obj)
        {
            if (null == transform)
            {
                return;
            }

            _upAction?.Invoke(obj, _id);
        }

        public void OptionDown()
        {
            // Stops this image from being hit by UI raycasts while it is dragged.
            Self_Image.raycastTarget = false;
            // Reparenting lifts the option out of the option panel, which slides away on press.
            transform.SetParent(_dragParent);
            // Stops running tweens without completing them, so a half-finished tween cannot snap
            // the scale.
            transform.DOKill(false);
            transform.DOScale(_dragScale, 0.2f).SetEase(Ease.InQuart)
                .SetLink(gameObject);
            
        }

        public void OptionUp(Vector3 targetPos,TweenCallback callback)
        {
            transform.DOKill(false);
            // Snaps to the full drag scale in case the grow tween from OptionDown was cut short.
            transform.localScale = _dragScale * Vector3.one;
            // Keeps the current z, so only x and y move toward the target.
            targetPos = new Vector3(targetPos.x,targetPos.y,transform.position.z);
            // The callback runs before the option is deactivated at the end of the 0.3 s move.
            transform.DOMove(targetPos, 0.3f).SetLink(gameObject)
                .OnComplete(() => {
                    callback?.Invoke();
                    gameObject.SetActive(false);
                });
        }
    }
}
