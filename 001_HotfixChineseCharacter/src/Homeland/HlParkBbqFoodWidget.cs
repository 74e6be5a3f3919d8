/*
 * Controls a raw food item offered in the barbecue area for a flower price. SetFoodData stores the
 * price and type, pops the item in from zero scale, and enables dragging. ClickDown, ClickUp and
 * BeginDrag each recheck the flower balance through GameProxy. When flowers are short, ClickDown
 * enlarges the item, while ClickUp and BeginDrag scale it back and read the not-enough prompt;
 * BeginDrag also opens a camera lock that EndDrag closes. A drop on the grill or on a park sprite
 * sends the price as a flower deduction, reports success to ParkProxy.buildingBbqWidget, and
 * disposes the item; any other release tweens it back to its rest pose.
 */
using XPI;
namespace Hotfix.ChineseCharacter.Homeland
{
    using System;
    using UnityEngine;
    using DG.Tweening;
    public class HlParkBbqFoodWidget : HlParkToolBaseWidget
    {
        /// <summary>
        /// Flower cost, checked against GameProxy and sent with REDUCE_FLOWER_TITLE_FLOWER_COUNT on
        /// a successful drop.
        /// </summary>
        private int _price;
        private BbqType _currentBbqType;

        protected HLFlowerTagBaseWight _flowerTagBaseWight;

        protected HlParkBbqFoodWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            InitNormalData();
            SetInputLimit(LimitAreaType.烧烤区);
        }

        /// <summary>
        /// The item scales from zero up to the inherited _oriScale over 0.125 s.
        /// </summary>
        public void SetFoodData(int price, BbqType type)
        {
            _dragOffset = new Vector3(-0.1f, 0.1f, 0);
            _price = price;
            _currentBbqType = type;
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            transform.DOScale(_oriScale, 0.125f).SetLink(this.gameObject);
            SetIsCanDrag(true);

            CheckFlowerIsEnough(price);

        }

        /// <summary>
        /// A property block sets _MColor on every child from index 1 without creating material
        /// instances; each of those children must carry a MeshRenderer.
        /// </summary>
        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);
            var block = new MaterialPropertyBlock();
            block.SetColor("_MColor", color);
            for (int i = 1; i < transform.childCount; i++)
            {
                transform.GetChild(i).GetComponent<MeshRenderer>().SetPropertyBlock(block);
            }
        }

        /// <summary>
        /// _isClicking is set before the balance check, so a short-balance press still lets ClickUp
        /// restore the scale and position.
        /// </summary>
        protected override void ClickDown(UnityEngine.EventSystems.PointerEventData data)
        {

            if (!CheckIsCanInteractive())
                return;

            _isClicking = true;
            if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckFlowerIsEnough(_price))
            {
                // Running tweens are stopped without completing before the 1.2x enlargement is
                // applied as feedback.
                DOTween.Kill(_dragTrans, false);
                _dragTrans.DOScale(_oriScale * 1.2f, 0.125f).SetLink(_dragTrans.gameObject);
                return;
            }
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadToolName(_currentBbqType.ToString(), HlBuildingType.公园);

            SetDragState();
        }

        /// <summary>
        /// With enough flowers, a plain click only releases the drag state and returns the item;
        /// nothing is bought.
        /// </summary>
        protected override void ClickUp(UnityEngine.EventSystems.PointerEventData data)
        {
            if (!_isClicking)
                return;
            _isClicking = false;
            if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckFlowerIsEnough(_price))
            {
                DOTween.Kill(_dragTrans, false);
                _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
                _dragTrans.localPosition = _oriLocalPos;
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadFlowerNotEnoughTool(true);
                return;
            }
            RemoveDragState(false);
            ResetMove();



        }

        /// <summary>
        /// Marks a drag begun while flowers were short, so EndDrag can close the camera lock opened
        /// in BeginDrag with the same message text.
        /// </summary>
        bool _isNotEnoughDrag;
        /// <summary>
        /// Unlike the cooked-food widget, no prior click is required. When flowers are short,
        /// _isDraging stays false, so EndDrag skips all drop logic.
        /// </summary>
        protected override void BeginDrag(UnityEngine.EventSystems.PointerEventData data)
        {

            if (!CheckIsCanInteractive())
                return;
            if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckFlowerIsEnough(_price))
            {
                _isClicking = false;
                DOTween.Kill(_dragTrans, false);
                _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadFlowerNotEnoughTool(true);
                _isNotEnoughDrag = true;
                AppCore.Facade.SendNotification(HlParkCameraCmds.OPEN_CAMERA_LOCK_STATE, "烧烤区生的道具" + _dragTrans.name + " NotEnoughDrag BeginDrag");
                return;
            }
            _isClicking = false;
            _isDraging = true;
        }

        protected override void EndDrag(UnityEngine.EventSystems.PointerEventData data)
        {
            // The camera lock is closed before any drop handling, whether or not a drag was
            // active.
            if (_isNotEnoughDrag)
            {
                _isNotEnoughDrag = false;
                AppCore.Facade.SendNotification(HlParkCameraCmds.CLOSE_CAMERA_LOCK_STATE, "烧烤区生的道具" + _dragTrans.name + " NotEnoughDrag BeginDrag");
            }
            if (_isDraging)
            {

                RemoveDragState(false);

                if (CheckInputPos(data.position))
                    return;
                _ray = _mainCamera.ScreenPointToRay(data.position);
                _hits = Physics.RaycastAll(_ray);
                for (int i = 0; i < _hits.Length; i++)
                {

                    if (_hits[i].transform.name.Equals("汉字主版本-公园-烧烤区-烧烤架"))
                    {


                        // The deduction is sent before the grill put; raw items always use
                        // PutFoodToCook, whatever their type.
                        AppCore.Facade.SendNotification(HomelandCmds.REDUCE_FLOWER_TITLE_FLOWER_COUNT, _price);
                        Log.Info($"检测到目标对象{_hits[i].transform.name} 当前放置食物：{_currentBbqType}");
                        ParkProxy.buildingBbqWidget.PutFoodToCook(this.transform, _currentBbqType, true);
                        ParkProxy.buildingBbqWidget.OnDragFoodSuccess(_currentBbqType);
                        Dispose(false);
                        return;
                    }
                }

                if (CheckStick())
                    return;
                if (CheckChild())
                    return;
                // Only the failed-drop path clears _isDraging, because every success path disposes
                // the item.
                _isDraging = false;
                ResetMove();
            }
        }

        /// <summary>
        /// Feeds the item to the first hit sprite that is neither eating nor in a kite; false is
        /// passed as the cooked flag because the item is raw.
        /// </summary>
        private bool CheckInputPos(Vector3 pos)
        {
            _ray = _mainCamera.ScreenPointToRay(pos);
            _hits = Physics.RaycastAll(_ray);
            string objName = "";
            for (int i = 0; i < _hits.Length; i++)
            {
                objName = _hits[i].transform.name;
                if (objName.Contains("场景精灵检测") && !ParkProxy.CheckIsSpriteEat(objName) && !ParkProxy.CheckIsSpriteInKite(objName))
                {

                    AppCore.Facade.SendNotification(HomelandCmds.REDUCE_FLOWER_TITLE_FLOWER_COUNT, _price);
                    Log.Info($"CheckInputPos 检测到目标对象{_hits[i].transform.name} 当前放置食物直接吃掉：{_currentBbqType}");
                    AppCore.Facade.SendNotification(HlParkSpriteCmds.PUT_FOOD_TO_SPRITE, objName, _dragTrans, _currentBbqType.ToString(), false);
                    ParkProxy.buildingBbqWidget.OnDragFoodSuccess(_currentBbqType);
                    Dispose(false);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same sprite test as CheckInputPos, but the ray starts from the stick's detection node,
        /// which must exist under this transform.
        /// </summary>
        private bool CheckStick()
        {
            string objName = "";
            Vector3 point = this.transform.position;

            point = ParkProxy.mainCamera.WorldToScreenPoint(BaseView.FindObject("汉字主版本-公园-烧烤-竹签/检测节点", this.transform).transform.position);
            _ray = _mainCamera.ScreenPointToRay(point);
            _hits = Physics.RaycastAll(_ray);
            for (int i = 0; i < _hits.Length; i++)
            {
                objName = _hits[i].transform.name;
                if (objName.Contains("场景精灵检测") && !ParkProxy.CheckIsSpriteEat(objName) && !ParkProxy.CheckIsSpriteInKite(objName))
                {
                    AppCore.Facade.SendNotification(HomelandCmds.REDUCE_FLOWER_TITLE_FLOWER_COUNT, _price);
                    Log.Info($"CheckStick 检测到目标对象{_hits[i].transform.name} 当前放置食物直接吃掉：{_currentBbqType}");
                    AppCore.Facade.SendNotification(HlParkSpriteCmds.PUT_FOOD_TO_SPRITE, objName, _dragTrans, _currentBbqType.ToString(), false);
                    ParkProxy.buildingBbqWidget.OnDragFoodSuccess(_currentBbqType);
                    Dispose(false);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Casts one ray per direct child; the first child over an available sprite charges the
        /// price and disposes the item.
        /// </summary>
        private bool CheckChild()
        {
            string objName = "";
            Vector3 point = this.transform.position;
            for (int i = 0; i < this.transform.childCount; i++)
            {
                point = ParkProxy.mainCamera.WorldToScreenPoint(this.transform.GetChild(i).position);
                _ray = _mainCamera.ScreenPointToRay(point);
                _hits = Physics.RaycastAll(_ray);
                for (int j = 0; j < _hits.Length; j++)
                {
                    objName = _hits[j].transform.name;
                    if (objName.Contains("场景精灵检测") && !ParkProxy.CheckIsSpriteEat(objName) && !ParkProxy.CheckIsSpriteInKite(objName))
                    {
                        AppCore.Facade.SendNotification(HomelandCmds.REDUCE_FLOWER_TITLE_FLOWER_COUNT, _price);
                        Log.Info($"CheckChild 检测到目标对象{_hits[j].transform.name} 当前放置食物直接吃掉：{_currentBbqType}");
                        AppCore.Facade.SendNotification(HlParkSpriteCmds.PUT_FOOD_TO_SPRITE, objName, _dragTrans, _currentBbqType.ToString(), false);
                        ParkProxy.buildingBbqWidget.OnDragFoodSuccess(_currentBbqType);
                        Dispose(false);
                        return true;
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// The collider stays off during the 0.2 s return tween so the item cannot be grabbed
        /// mid-move. It ends at local zero with scale 1, not _oriScale.
        /// </summary>
        private void ResetMove()
        {
            _boxCollider.enabled = false;
            this.transform.DOLocalRotate(Vector3.zero, 0.2f).SetLink(this.gameObject);
            this.transform.DOScale(1f, 0.2f).SetLink(this.gameObject);
            this.transform.DOLocalMove(Vector3.zero, 0.2f).SetLink(this.gameObject).OnComplete(() =>
            {
                _boxCollider.enabled = true;
            });
        }
    }
}
