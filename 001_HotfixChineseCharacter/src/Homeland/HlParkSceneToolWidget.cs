/*
 * Drives one draggable skewer in the park barbecue scene: a press lifts it and notifies the owner,
 * and a drop is tested against several targets in a fixed order. A free sprite under the pointer
 * eats it, and the grill takes it to cook. Sprites under the skewer's stick node or under any of
 * its direct children also eat it. Each of these hands over the dragged transform itself and
 * disposes the widget after reporting success; anything else reports failure, after which the
 * owner can call PlayFailProgress to send the skewer home.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkSceneToolWidget : HlParkToolBaseWidget
    {
        private string _toolName;

        /// <summary>
        /// Barbecue item derived from the scene tool type; its name is also the food name sent to
        /// sprites.
        /// </summary>
        private BbqType _currentBbqType;

        private Action<HlParkSceneToolWidget> _beginDragCallback;

        private Action<HlParkSceneToolWidget, bool> _endDragCallback;

        private GameObject _shadow;
        
        
        public void InitTool(Action<HlParkSceneToolWidget> beginDragCallback, Action<HlParkSceneToolWidget, bool> endDragCallback, SceneToolType toolType, LimitAreaType limitAreaType)
        {
            _dragScale = 1.05f;
            _beginDragCallback = beginDragCallback;
            _endDragCallback = endDragCallback;
            
            InitNormalData();
            SetFoodType(toolType);

            SetInputLimit(limitAreaType);
        }

        /// <summary>
        /// Five skewer tool types map to their barbecue entries; any other value falls through to
        /// the sausage entry.
        /// </summary>
        private void SetFoodType(SceneToolType toolType)
        {
            switch (toolType)
            {
                case SceneToolType.字卡道具_玉米串:
                    _currentBbqType = BbqType.公园_烧烤区_玉米串;
                    break;
                case SceneToolType.字卡道具_牛肉串:
                    _currentBbqType = BbqType.公园_烧烤区_牛肉串;
                    break;
                case SceneToolType.字卡道具_土豆串:
                    _currentBbqType = BbqType.公园_烧烤区_土豆串;
                    break;
                case SceneToolType.字卡道具_鸡翅串:
                    _currentBbqType = BbqType.公园_烧烤区_鸡翅串;
                    break;
                case SceneToolType.字卡道具_香肠串:
                default:
                    _currentBbqType = BbqType.公园_烧烤区_香肠串;
                    break;
            }

            _toolName = _currentBbqType.ToString();
        }
        
        /// <summary>
        /// Lifts the skewer as soon as the press passes the interaction check and tells the owner
        /// before any drag begins, which lets the manager take it out of its slot.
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
        /// Reached only by a press that never turned into a drag; releasing in place is reported as
        /// a failed placement.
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
            // Hands the release to EndDrag, so ClickUp does not report a second result.
            _isClicking = false;
            _isDraging = true;
        }
        
        protected override void RemoveDragState(bool isSuccess)
        {
            base.RemoveDragState(isSuccess);
            
            _endDragCallback?.Invoke(this, isSuccess);
        }
        
        /// <summary>
        /// Tweens the skewer back to its parent's origin over _removeTime, with the collider off,
        /// scale snapped to one and rotation cleared. SetLink kills the tweens if the GameObject is
        /// destroyed, and completion restores the collider and shadow before calling
        /// moveEndCallback.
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

        protected override void EndDrag(PointerEventData data)
        {
            base.EndDrag(data);
            
            if (_isDraging)
            {
                _isDraging = false;

                // Sprites under the pointer come first and override every later check.
                if (CheckInputPos(data.position))
                {
                    return;
                }

                // Casts the same pointer ray again for the grill test.
                _ray = _mainCamera.ScreenPointToRay(data.position);
                _hits = Physics.RaycastAll(_ray);

                for (int i = 0; i < _hits.Length; i++)
                {
                    if (_hits[i].transform.name.Equals("汉字主版本-公园-烧烤区-烧烤架"))
                    {
                        Log.Info($"检测到目标对象{_hits[i].transform.name} 当前放置食物：{_currentBbqType}");
                        // The shadow is destroyed, not hidden, before the transform is handed to
                        // the grill.
                        GameObject.DestroyImmediate(_shadow);
                        ParkProxy.buildingBbqWidget.PutFoodToCook(_dragTrans, _currentBbqType, true);
                        PutSuccessAndDestroy();
                        return;
                    }
                }

                // The stick test casts from the stick's detection node rather than the pointer, so
                // a sprite under that node counts even when the pointer is elsewhere.
                if (CheckStick())
                {
                    // 放到竹签上
                    return;
                }
                
                // Last, the screen position of each direct child is tested, so a sprite under any
                // child of the skewer counts.
                if (CheckChild())
                {
                    // 放到宝宝身上
                    return;
                }

                // Terrain drops and empty drops both end as failure.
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
        /// Returns true once a sprite has taken the food; the sprite notification receives
        /// _dragTrans itself, not a copy. Each check reuses the shared _ray and _hits fields and
        /// overwrites the previous cast.
        /// </summary>
        private bool CheckInputPos(Vector3 pos)
        {
            _ray = _mainCamera.ScreenPointToRay(pos);
            _hits = Physics.RaycastAll(_ray);
            string targetName = "";
            for (int i = 0; i < _hits.Length; i++)
            {
                targetName = _hits[i].transform.name;
                // 放到精灵身上
                if (targetName.Contains("场景精灵检测") &&
                    !ParkProxy.CheckIsSpriteEat(targetName) &&
                    !ParkProxy.CheckIsSpriteInKite(targetName))
                {
                    Log.Info($"CheckInputPos 检测到目标对象{targetName} 当前放置食物直接吃掉：{_currentBbqType}");
                    AppCore.Facade.SendNotification("hlparkspritecmds_put_food_to_sprite", targetName, _dragTrans, _currentBbqType.ToString(), false);
                    PutSuccessAndDestroy();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Projects the stick's detection node to the screen and casts through it, applying the
        /// same sprite rules as CheckInputPos.
        /// </summary>
        private bool CheckStick()
        {
            string targetName = "";
            Vector3 pos = transform.position;
            pos = ParkProxy.mainCamera.WorldToScreenPoint(BaseView.FindObject("汉字主版本-公园-烧烤-竹签/检测节点", transform).transform.position);
            _ray = _mainCamera.ScreenPointToRay(pos);
            _hits = Physics.RaycastAll(_ray);
            for (int i = 0; i < _hits.Length; i++)
            {
                targetName = _hits[i].transform.name;
                // 放到精灵身上
                if (targetName.Contains("场景精灵检测") &&
                    !ParkProxy.CheckIsSpriteEat(targetName) &&
                    !ParkProxy.CheckIsSpriteInKite(targetName))
                {
                    Log.Info($"CheckStick 检测到目标对象{targetName} 当前放置食物直接吃掉：{_currentBbqType}");
                    AppCore.Facade.SendNotification("hlparkspritecmds_put_food_to_sprite", targetName, _dragTrans, _currentBbqType.ToString(), false);
                    PutSuccessAndDestroy();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Casts one ray per direct child and stops at the first qualifying sprite; a widget with
        /// no children returns false.
        /// </summary>
        private bool CheckChild()
        {
            string targetName = "";
            Vector3 pos = transform.position;
            for (int i = 0; i < transform.childCount; i++)
            {
                pos = ParkProxy.mainCamera.WorldToScreenPoint(transform.GetChild(i).position);
                _ray = _mainCamera.ScreenPointToRay(pos);
                _hits = Physics.RaycastAll(_ray);
                for (int j = 0; j < _hits.Length; j++)
                {
                    targetName = _hits[j].transform.name;
                    // 放到精灵身上
                    if (targetName.Contains("场景精灵检测") &&
                        !ParkProxy.CheckIsSpriteEat(targetName) && 
                        !ParkProxy.CheckIsSpriteInKite(targetName) )
                    {
                        Log.Info($"CheckChild 检测到目标对象{targetName} 当前放置食物直接吃掉：{_currentBbqType}");
                        AppCore.Facade.SendNotification("hlparkspritecmds_put_food_to_sprite", targetName, _dragTrans, _currentBbqType.ToString(), false);
                        PutSuccessAndDestroy();
                        return true;
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// Reports success before disposing, so the manager's end callback still sees the widget
        /// and its transform.
        /// </summary>
        private void PutSuccessAndDestroy()
        {
            RemoveDragState(true);
            Dispose(false);
        }
        
        protected override void SetDragState()
        {
            _shadow.SetActive(false);
            base.SetDragState();
        }
        
        protected HlParkSceneToolWidget(Transform transform) : base(transform)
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
