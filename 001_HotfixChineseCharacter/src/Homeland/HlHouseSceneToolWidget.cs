/*
 * Drives one draggable kitchen food in the house scene. Pressing the food puts it in the drag
 * state and notifies the owner, and dropping it casts a ray from the pointer to decide where it
 * goes. A drop on a free sprite, the rubbish bin, an idle pot or an idle juicer spawns a copy of
 * the dragged object and hands that copy to the receiver. The widget then reports success through
 * the end-drag callback and disposes itself. Any other drop, or a press released without dragging,
 * reports failure, and the owner can then call PlayFailProgress to animate the food back.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseSceneToolWidget : HlHouseToolBaseWidget
    {
        private string _toolName;

        /// <summary>
        /// Fridge food that InitTool derives from the scene tool type; it chooses the juicer offset
        /// and is passed to the pot and the juicer.
        /// </summary>
        private FridgeFoodType _foodType;

        /// <summary>
        /// Owner callbacks: the begin one fires on press, and the end one receives true after a
        /// successful placement and false when the food should return.
        /// </summary>
        private Action<HlHouseSceneToolWidget> _beginDragCallback;

        private Action<HlHouseSceneToolWidget, bool> _endDragCallback;

        /// <summary>
        /// Child named "shadow", hidden while the food is held and shown again when it settles.
        /// </summary>
        private GameObject _shadow;
        
        
        public void InitTool(Action<HlHouseSceneToolWidget> beginDragCallback, Action<HlHouseSceneToolWidget, bool> endDragCallback, SceneToolType toolType, HouseLimitAreaType limitAreaType)
        {
            _dragScale = 1.05f;
            _beginDragCallback = beginDragCallback;
            _endDragCallback = endDragCallback;
            
            InitNormalData();
            SetFoodType(toolType);

            // Captures the resting pose of the drag transform as it stands when InitTool runs.
            _oriLocalPos = _dragTrans.localPosition;
            _oriScale = _dragTrans.localScale;

            SetInputLimit(limitAreaType);
        }

        /// <summary>
        /// Maps the five card tool types onto fridge foods; any other tool type falls through to
        /// the shrimp entry, so _foodType is always set. _toolName is the enum member's name, used
        /// in log text, in the names of spawned copies and in the sprite notification.
        /// </summary>
        private void SetFoodType(SceneToolType toolType)
        {
            switch (toolType)
            {
                case SceneToolType.字卡道具_哈密瓜:
                    _foodType = FridgeFoodType.厨房_冰箱_哈密瓜;
                    break;
                case SceneToolType.字卡道具_菠萝:
                    _foodType = FridgeFoodType.厨房_冰箱_彩色菠萝;
                    break;
                case SceneToolType.字卡道具_芝士:
                    _foodType = FridgeFoodType.厨房_冰箱_芝士;
                    break;
                case SceneToolType.字卡道具_鱼:
                    _foodType = FridgeFoodType.厨房_冰箱_鱼;
                    break;
                case SceneToolType.字卡道具_虾:
                default:
                    _foodType = FridgeFoodType.厨房_冰箱_虾;
                    break;
            }

            _toolName = _foodType.ToString();
        }

        public override void SetIsCanDrag(bool isCanDrag)
        {
            base.SetIsCanDrag(isCanDrag);
            // Keeps the collider in step with the drag flag, so a tool that cannot be dragged is
            // also no longer hit by physics raycasts.
            _boxCollider.enabled = _isCanDrag;
        }

        /// <summary>
        /// A press that passes the interaction check lifts the food at once, hiding its shadow, and
        /// tells the owner before any drag starts; _isClicking marks that no drag has happened yet.
        /// </summary>
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            
            base.ClickDown(data);
            
            SetDragState();
            _isClicking = true;

            _beginDragCallback?.Invoke(this);
        }
        
        /// <summary>
        /// Reached only by a press that never became a drag, because BeginDrag clears _isClicking;
        /// releasing in place counts as a failed placement.
        /// </summary>
        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
            {
                return;
            }
            base.ClickUp(data);
            
            _isClicking = false;

            RemoveDragState(false);
        }
        
        protected override void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            // Clearing the click flag hands the release over to EndDrag, so ClickUp does not also
            // report a failure.
            _isClicking = false;
            _isDraging = true;
        }
        
        protected override void EndDrag(PointerEventData data)
        {
            base.EndDrag(data);
            
            // Only BeginDrag sets this flag, so a drag that started while interaction was blocked
            // is ignored here.
            if (_isDraging)
            {
                _isDraging = false;

                _ray = _mainCamera.ScreenPointToRay(data.position);
                // One ray from the drop point. The three loops below scan the same hits in
                // priority order: sprites first, then bin, pot and juicer in hit order, then the
                // terrain area.
                _hits = Physics.RaycastAll(_ray);

                // A sprite anywhere along the ray wins over every other target, even one nearer
                // the camera; it qualifies when its name contains the detection marker and it is
                // neither eating nor in a balloon.
                for (int i = 0; i < _hits.Length; i++)
                {
                    // 放到精灵身上
                    if (_hits[i].transform.name.Contains("场景精灵检测") &&
                        !HouseProxy.CheckIsSpriteEat(_hits[i].transform.name)
                        && !HouseProxy.CheckIsSpriteInBalloon(_hits[i].transform.name))
                    {
                        Log.Info("检测到目标对象" + _hits[i].transform.name + " 当前放置食物：" + _toolName);
                        // The receiver gets a fresh copy, instantiated under the drag transform
                        // and reset to its local origin, then reparented two levels up; SetParent
                        // keeps its world pose, so it appears where the food was dropped.
                        // Appending Time.time keeps the names of several copies apart, for example
                        // the enum name followed by 12.5 for a drop at 12.5 seconds.
                        var food = GameObject.Instantiate(_dragTrans.gameObject, _dragTrans).transform;
                        food.localPosition = Vector3.zero;
                        food.localScale = Vector3.one;
                        food.localEulerAngles = Vector3.zero;
                        
                        food.name = _toolName + Time.time;
                        food.SetParent(_dragTrans.parent.parent);
                        AppCore.Facade.SendNotification("hlhousespritecmds_put_food_to_sprite", _hits[i].transform.name, food, _toolName, false);
                        PutSuccessAndDestroy();
                        return;
                    }
                }

                // In this loop the first matching entry in the returned array decides; RaycastAll
                // does not sort by distance, so bin, pot and juicer have no fixed order among
                // themselves.
                for (int i = 0; i < _hits.Length; i++)
                {
                    // 扔进垃圾桶
                    if (_hits[i].transform.name == HouseProxy.rubbishWidget.RubbishName)
                    {
                        var food = GameObject.Instantiate(_dragTrans.gameObject, _dragTrans).transform;
                        food.localPosition = Vector3.zero;
                        food.localScale = Vector3.one;
                        food.localEulerAngles = Vector3.zero;
                        
                        food.name = _toolName + Time.time;
                        food.SetParent(_dragTrans.parent.parent);
                        HouseProxy.rubbishWidget.PutRubbish(food);
                        PutSuccessAndDestroy();
                        return;
                    }
                    
                    // 食物放入锅中
                    if (!HouseProxy.IsPotCooking && _hits[i].transform.name == "厨房_家具_锅检测区")
                    {
                        var food = GameObject.Instantiate(_dragTrans.gameObject, _dragTrans).transform;
                        food.localPosition = Vector3.zero;
                        food.localScale = Vector3.one;
                        food.localEulerAngles = Vector3.zero;
                        
                        food.name = _toolName + Time.time;
                        food.SetParent(_dragTrans.parent.parent);
                        HouseProxy.potWidget.PutFoodToPot(_foodType, food);
                        PutSuccessAndDestroy();
                        return;
                    }
                    
                    // 食物放入榨汁机中
                    if (!HouseProxy.IsJuicering && _hits[i].transform.name == "厨房_家具_榨汁机检测区")
                    {
                        var food = GameObject.Instantiate(_dragTrans.gameObject, _dragTrans).transform;
                        food.localPosition = Vector3.zero;
                        food.localScale = Vector3.one;
                        food.localEulerAngles = Vector3.zero;
                        
                        food.name = _toolName + Time.time;
                        food.SetParent(_dragTrans.parent.parent);
                        // Lifts the copy's first child by a per-food height before the juicer
                        // takes it.
                        food.GetChild(0).localPosition = Vector3.up * GetJuicerOffset();
                        HouseProxy.juicerWidget.PutFood(_foodType, food);
                        PutSuccessAndDestroy();
                        return;
                    }
                }

                // Dropping on the terrain area and dropping on nothing both end as a failed
                // placement.
                for (int i = 0; i < _hits.Length; i++)
                {
                    // 碰撞到地形区，表示复原
                    if (_hits[i].transform.name == "地形填空区")
                    {
                        RemoveDragState(false);
                        return;
                    }
                }

                RemoveDragState(false);
            }
        }

        /// <summary>
        /// Heights in local units: melon 0.1, pineapple 0.2, cheese 0.15, fish and shrimp 0.11; any
        /// other value takes the shrimp branch.
        /// </summary>
        private float GetJuicerOffset()
        {
            switch (_foodType)
            {
                case FridgeFoodType.厨房_冰箱_哈密瓜:
                    return 0.1f;
                case FridgeFoodType.厨房_冰箱_彩色菠萝:
                    return 0.2f;
                case FridgeFoodType.厨房_冰箱_芝士:
                    return 0.15f;
                case FridgeFoodType.厨房_冰箱_鱼:
                    return 0.11f;
                case FridgeFoodType.厨房_冰箱_虾:
                default:
                    _foodType = FridgeFoodType.厨房_冰箱_虾;
                    return 0.11f;
            }
        }
        
        protected override void RemoveDragState(bool isSuccess)
        {
            base.RemoveDragState(isSuccess);
            
            _endDragCallback?.Invoke(this, isSuccess);
        }
        
        /// <summary>
        /// Sends the food back to its parent's origin. The collider stays off so it cannot be
        /// grabbed mid-flight, scale snaps to one, and rotation and position tween to zero over
        /// _removeTime. SetLink ties both tweens to the GameObject so they are killed if it is
        /// destroyed, and on completion the collider and shadow return before moveEndCallback runs.
        /// </summary>
        public void PlayFailProgress(Action moveEndCallback)
        {
            CloseBoxCollider();
            _dragTrans.localScale = Vector3.one;
            _dragTrans.DOLocalRotate(Vector3.zero, _removeTime).SetLink(_dragTrans.gameObject);
            _dragTrans.DOLocalMove(Vector3.zero, _removeTime).SetLink(_dragTrans.gameObject).OnComplete(()=>
            {
                OpenBoxCollider();
                _shadow.SetActive(true);
                moveEndCallback?.Invoke();
            });
        }
        
        private void PutSuccess()
        {
            _shadow.SetActive(true);
            RemoveDragState(true);
        }
        
        /// <summary>
        /// Success is reported before disposal, so the owner's end callback still receives a live
        /// widget.
        /// </summary>
        private void PutSuccessAndDestroy()
        {
            RemoveDragState(true);
            Dispose(true);
        }
        
        protected override void SetDragState()
        {
            _shadow.SetActive(false);
            base.SetDragState();
        }
        
        protected HlHouseSceneToolWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _shadow = BaseView.FindObject("shadow", transform);
        }

        private void RestoreColliderAndShadow()
        {
            OpenBoxCollider();
            _shadow.SetActive(true);
        }
    }
}
