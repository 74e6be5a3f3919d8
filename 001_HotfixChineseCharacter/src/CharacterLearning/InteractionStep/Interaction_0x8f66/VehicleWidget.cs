/*
 * Makes a 3D object draggable and parks it on a named target. `Initialize` caches the centre
 * point, a hint widget and the starting pose, and `Init` must follow to attach the drag handling
 * and callbacks. Pressing moves the object to layer 12, turns it to 180° and fires the down
 * callback. On release, a ray through the centre point's screen position either reports a hit on a
 * collider whose name contains the target name, or sends the object back. `MoveToPos` parents the
 * object under a slot and shows the character effect on arrival. `SetInteractable` uses the drag
 * widget, so it also needs `Init` to have run.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8f66
{
    public class VehicleWidget : BaseWidgetWithSObject
    {
        public int type;
        public Transform CenterPoint { get; set; }
        
        private bool _isNeedUp = true;
        public bool isParkRight;
        public bool isMoveing;
        protected NoOperationHintControlWidget _hintWidget;
        protected DragEvent3DWidget _dragWidget;
        private Camera _eventCamera; //相机

        private string _hitTargetName; //检测是否点击
        private RaycastHit[] _hits;

        private Vector3 _oriPos;
        private Vector3 _oriRot;

        private Action<VehicleWidget> _downCallback;
        private Action<VehicleWidget> _hitCallback;
        private Action<VehicleWidget> _hitNothingCallback;

        private Vector3 _selectRot;

        private GameObject _characterEffect;
 
        protected VehicleWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            CenterPoint = BaseView.FindObject("中心点", transform).transform;
            _hintWidget = AddWidget<NoOperationHintControlWidget>(transform);
            _hintWidget.hintTrans = CenterPoint;
            // A ten-slot buffer: `RaycastNonAlloc` fills at most 10 hits, and any further hits are
            // dropped.
            _hits = new RaycastHit[10];
            _oriPos = transform.position;
            _oriRot = transform.eulerAngles;
            _selectRot = new Vector3(0, 180, 0);
        }

        public virtual void Init(Camera eventCamera, string targetName, Action<VehicleWidget> downCallback,
            Action<VehicleWidget> hitCallback, Action<VehicleWidget> hitNothingCallback)
        {
            _dragWidget = AddWidget<DragEvent3DWidget>(transform);
            _eventCamera = eventCamera;
            _hitTargetName = targetName;
            _downCallback = downCallback;
            _hitCallback = hitCallback;
            _hitNothingCallback = hitNothingCallback;
            
            _dragWidget.SetDrag(_eventCamera, OnDown, OnDrag, OnUp);
            // The drag plane is horizontal and sits one unit above the object's position at the
            // time of `Init`.
            _dragWidget.SetPlane(new Plane(Vector3.up, transform.position + Vector3.up));
            _dragWidget.SetOffset();
        }

        public void SetNoUp()
        {
            _isNeedUp = false;
        }

        public void SetCharacterEffect(GameObject cePref,string c)
        {
            // Child 1 holds the character effect. The prefab is instantiated under it, coloured,
            // and kept hidden until `ParkFeedback` shows it.
            _characterEffect = transform.GetChild(1).gameObject;
            var cobj = UnityEngine.Object.Instantiate(cePref, _characterEffect.transform);
            var character = AddWidget<CharacterEffectWidget>(cobj.transform);
            character.GetCharacterEffect(c, CharacterEffectType.少位移字);
            character.SetFaceColor(ColorType.玫红色);
            character.SetOutLineColor(Color.white);
            
            _characterEffect.SetActive(false);
        }

        protected void OnDown(DragEvent3D obj)
        {
            isMoveing = true;
            // While held, the object is on layer 12. It returns to layer 8 after `MoveBack` or
            // `MoveToPos` finishes.
            ChineseCharacterUtility.ChangeLayerAll(this.transform, 12);
            transform.DOKill();
            transform.eulerAngles = _selectRot;
            _hintWidget.StopHint();
            // The down callback is not null-checked, so `Init` must supply it.
            _downCallback.Invoke(this);
        }

        protected void OnUp(DragEvent3D obj)
        {
            transform.DOKill();
            // After `SetNoUp`, release does nothing: no hit test, no callback and no return move.
            if (_isNeedUp)
            {
                if (CheckHit(CenterPoint.position))
                {
                    _hitCallback.Invoke(this);
                }
                else
                {
                    MoveBack();
                }
            }
        }

        protected void OnDrag(DragEvent3D obj)
        {
        }

        protected bool CheckHit(Vector3 pos)
        {   
            // Projects the centre point to the screen and casts from the event camera through it,
            // so the hit test uses the object's centre rather than the finger position.
            var count = Physics.RaycastNonAlloc(_eventCamera.ScreenPointToRay(_eventCamera.WorldToScreenPoint(pos)), _hits);
            if (count > 0)
            {
                // Only the slots filled by the current cast are scanned, and null colliders are
                // still skipped.
                for (var i = 0; i < count; i++)
                {
                    if (_hits[i].collider != null && _hits[i].collider.name.Contains(_hitTargetName))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        
        public virtual void ShowNoisy()
        {
            
        }

        public void MoveBack()
        {
            SetInteractable(false);
            // The duration is 0.3 s per unit of distance, capped at 0.3 s. For example, 0.5 units
            // takes 0.15 s, while 2 units would take 0.6 s and is cut to 0.3 s.
            float time = Vector3.Distance(_oriPos, transform.position) * 0.3f;
            time = time > 0.3f ? 0.3f : time;
            transform.DOMove(_oriPos, time).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                if (null != gameObject)
                {
                    ChineseCharacterUtility.ChangeLayerAll(this.transform, 8);
                    // Dragging is re-enabled only after the object is back at its starting
                    // position.
                    SetInteractable(true);
                    isMoveing = false;
                }
            });
            transform.DORotate(_oriRot, time).SetEase(Ease.Linear).SetLink(gameObject);
            // The miss callback fires as soon as the return starts, not when it ends.
            _hitNothingCallback.Invoke(this);
        }

        public void MoveToPos(Transform point)
        {
            SetInteractable(false);
            // The object is parented under the slot before the tween, so it stays with the slot
            // once it has arrived.
            transform.SetParent(point);
            float time = Vector3.Distance(point.position, transform.position) * 0.3f;
            time = time > 0.3f ? 0.3f : time;
            transform.DOMove(point.position, time).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                if (null != gameObject)
                {
                    ChineseCharacterUtility.ChangeLayerAll(this.transform, 8);
                    ParkFeedback();
                    isMoveing = false;
                }
            });
            // `isParkRight` is set at once, while the move tween is still running.
            isParkRight = true;
        }

        public virtual void ParkFeedback()
        {
            // `_characterEffect` is null unless `SetCharacterEffect` was called, and then parking
            // shows nothing.
            if (null != _characterEffect)
            {
                ChineseCharacterUtility.ChangeLayerAll(_characterEffect.transform, 12);
                _characterEffect.SetActive(true);
            }
        }

        public void HideSnap()
        {
            gameObject.SetActive(false);
        }

        public void Hide(int index)
        {
            transform.DOScale(0f, 0.3f).SetLink(gameObject).OnComplete(() =>
            {
                gameObject.SetActive(false);
                // The object shrinks, is deactivated, and is destroyed after index × 0.15 s; index
                // 2, for example, waits 0.3 s.
                UnityEngine.Object.Destroy(gameObject, index * 0.15f);
            });
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // Starts from zero scale so the 0.5 s OutBack tween grows the object into view.
            transform.localScale = Vector3.zero;
            transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(gameObject);
        }

        /// <summary>
        /// 设置是否可交互
        /// </summary>
        /// <param name="isInteractable"></param>
        public void SetInteractable(bool isInteractable)
        {
            if(null != _dragWidget.dragEvent)
                _dragWidget.dragEvent.enabled = isInteractable;
        }
    }
}
