/*
 * Handles a rubbish item that has come up from fishing. The item is shown in the fish area, flown
 * into a free slot under RubbishPutPos, and can be dragged by the player. On release, a screen ray
 * picks the target. The park's rubbish bin has priority and removes the item from the fishing
 * widget; otherwise a clear spot on the park placement surface keeps the item there and records
 * its data, and any other drop sends it back to where the drag began.
 */
using Babybus.CodingTools;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkFishRubbishItemWidget : HlParkFishingItemBaseWidget
    {
        Transform _rubbishPutPos;
        int _rubbishNum;
        /// <summary>
        /// Reused hit buffer; RaycastNonAlloc stores at most 50 hits and drops any beyond that.
        /// </summary>
        RaycastHit[] _results = new RaycastHit[50];
        TransformSimpleAnimation _simpleAnimation;
        protected HlParkFishRubbishItemWidget(Transform transform) : base(transform)
        {
        }
        public override void InitObj(HlParkNormalFishingWidget fishingWidget, NormalFishingGoodsType goodsType, Transform fishArea, int index)
        {
            base.InitObj(fishingWidget, goodsType, fishArea, index);
            _rubbishPutPos = _fishArea.Find("RubbishPutPos");
            _rubbishNum = _rubbishPutPos.childCount;
            _simpleAnimation = AddWidget(new TransformSimpleAnimation(transform.GetChild(0)));
        }
        public override float ShowThisItem()
        {
            transform.SetParent(_fishArea);
            // The layer is changed only while no question is being answered.
            if (!ParkProxy.isInAnswerQuestion)
            {
                ChineseCharacterUtility.ChangeLayer(transform, 4);
            }
            return 0.3f;
        }
        public override float FlyToPos()
        {
            // If no slot is free, the item goes to RubbishPutPos itself.
            Transform targetTf = _rubbishPutPos;
            //显示到垃圾桶内
            for (int i = 0; i < _rubbishPutPos.childCount; i++)
            {
                // A slot counts as free when it has no children; the first free slot in child
                // order is used.
                if (_rubbishPutPos.GetChild(i).childCount == 0)
                {
                    targetTf = _rubbishPutPos.GetChild(i);
                    break;
                }
            }
            // The distance is measured before reparenting, so it is the offset within the fish
            // area. It is divided by 3.5 and clamped: 1.4 units gives 0.4 s, 0.35 gives the 0.2
            // floor, and 3 gives the 0.6 cap.
            float dura = Vector3.Distance(transform.localPosition, Vector3.zero) / 3.5f;
            dura = Mathf.Clamp(dura, 0.2f, 0.6f);

            transform.SetParent(targetTf);
            transform.localEulerAngles = Vector3.zero;
            transform.DOScale(Vector3.one, dura).SetLink(this.gameObject);
            CurveMover.Move(this.gameObject, targetTf.position, dura, () =>
            {
                _simpleAnimation.Play(SimpleAnimationType.果冻效果, null);
                ReinitInGround();
            }, 0.5f, null, false, false);
            return dura;
        }
        protected override void ClickDown(PointerEventData data)
        {
            base.ClickDown(data);
            // The local start position is stored so that a failed drop can return the item there.
            _oriLocalPos = _dragTrans.localPosition;
        }
        protected override void OnClickUp(PointerEventData data)
        {
            int hitNum = Physics.RaycastNonAlloc(_mainCamera.ScreenPointToRay(data.position), _results, 500f);//可以修改层级
            bool isCanPutInPark = false;
            Vector3 realyPos = _dragTrans.position;

            //优先拖动到垃圾桶上
            for (int i = 0; i < hitNum; i++)
            {
                // Bin hits are checked across all hits first, so the bin wins even when the
                // placement surface is also hit.
                if (_results[i].collider.transform.name.Equals(ParkProxy.normalRubbishWidget.RubbishName))
                {
                    ParkProxy.normalRubbishWidget.PutRubbish(transform, true);
                    EndInput();
                    RemoveDragState(true);
                    _fishingWidget.RemoveFishingItem(gameObject);
                    return;
                }
            }
            //再拖动到公园内
            for (int i = 0; i < hitNum; i++)
            {
                Transform hitTransform = _results[i].collider.transform;
                // Only the first matching hit in the buffer decides the drop, and RaycastNonAlloc
                // returns hits in no guaranteed order.
                if (hitTransform.name.Equals("公园-精灵放置区"))
                {
                    realyPos = _results[i].point;
                    // A point on the placement surface is only accepted when no obstacle collider
                    // is near it.
                    isCanPutInPark = !CheckIsExistObstacle(realyPos);
                    break;
                }
                else if (hitTransform.name.Equals(BuildingType.公园_蛋糕店.ToString()))
                {
                    Log.Info("放到蛋糕店上 不可放置 直接重置");
                    isCanPutInPark = false;
                    break;
                }
            }
            EndInput();
            _dragTrans.DOKill();
            // The collider stays off during the return tween and is switched back on when the
            // tween completes, so the item cannot be grabbed while it moves.
            _boxCollider.enabled = false;
            if (isCanPutInPark)
            {
                _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
                _dragTrans.DOMove(realyPos, 0.125f).SetLink(_dragTrans.gameObject).OnComplete(() =>
                {
                    _simpleAnimation.Play(SimpleAnimationType.果冻效果, null);
                    _boxCollider.enabled = true;
                    RemoveDragState(true);
                    HomelandProxy homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
                    // The placement is stored through HomelandProxy together with the item's data
                    // and its final transform.
                    homelandProxy.UpdateFishingGoodsDatas(GetData(), _dragTrans);
                });

            }
            else
            {
                _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
                _dragTrans.DOLocalMove(_oriLocalPos, 0.125f).SetLink(_dragTrans.gameObject).OnComplete(() =>
                {
                    _boxCollider.enabled = true;
                    RemoveDragState(false);
                });
            }
        }
        /// <summary>
        /// Returns true if any other collider within the radius, 0.18 by default, has a name
        /// containing one of the three markers; the item's own transform is skipped.
        /// </summary>
        public bool CheckIsExistObstacle(Vector3 hitPos, float radius = 0.18f)
        {
            Collider[] cols = Physics.OverlapSphere(hitPos, radius);
            for (int i = 0; i < cols.Length; i++)
            {
                if (!cols[i].transform.Equals(this.transform))
                {
                    if (cols[i].transform.name.Contains("Obstacle") ||
                        cols[i].transform.name.Contains("地形填空区") ||
                        cols[i].transform.name.Contains("Kite_"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
