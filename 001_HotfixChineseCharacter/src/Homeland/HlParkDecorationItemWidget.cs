/*
 * A fished decoration, a road sign or flowerpot by its goods type, that shows its name pop and
 * voice when it appears, and says its name again when picked up. InitObj must run first: it
 * switches the NavMeshObstacle off until landing, counts the put slots under the fish area's
 * DecorationPutPos, and wraps child 1 in a jelly animation. FlyToPos picks a slot from the item's
 * index, falling back to a free slot or to the first decoration's parent. On arrival it removes
 * any other item already sitting on that slot. A later drop raycasts the release point and then
 * either bins the item, places it on the ground and reports it to the homeland proxy, or tweens it
 * back.
 */
using System;
using DG.Tweening;
using Babybus.CodingTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.AI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    //生活功能 公园 装饰品等（钓鱼入口）
    public class HlParkDecorationItemWidget : HlParkFishingItemBaseWidget
    {
        /// <summary>
        /// Reused hit buffer for release raycasts; any hits beyond 50 are dropped.
        /// </summary>
        RaycastHit[] _results = new RaycastHit[50];


        private Transform _decorationsPutPos;
        /// <summary>
        /// Number of put slots. FlyToPos divides by it, so a DecorationPutPos with no children
        /// makes that integer division throw.
        /// </summary>
        private int _decorationNum;
        private TransformSimpleAnimation _simpleAnimation;

        protected HlParkDecorationItemWidget(Transform transform) : base(transform)
        {
        }

        public override void InitObj(HlParkNormalFishingWidget fishingWidget, NormalFishingGoodsType goodsType, Transform fishArea, int index)
        {
            base.InitObj(fishingWidget, goodsType, fishArea, index);
            _obstacle = transform.GetComponent<NavMeshObstacle>();
            _obstacle.enabled = false;
            _decorationsPutPos = _fishArea.Find("DecorationPutPos");
            _decorationNum = _decorationsPutPos.childCount;
            // Child index 1 is the part that plays the jelly effect on landing and on a successful
            // placement.
            _simpleAnimation = AddWidget(new TransformSimpleAnimation(transform.GetChild(1)));
        }

        public override float ShowThisItem()
        {
            ShowToolNamePop();
            PlayToolNameVoice();
            return base.ShowThisItem();
        }

        private void PlayToolNameVoice()
        {
            // No name voice plays while a question is being answered.
            if (ParkProxy.isInAnswerQuestion)
            {
                return;
            }

            // Any name containing "flowerpot", in any letter case, gets the first clip; every
            // other decoration gets the second.
            if (transform.name.ToLower().Contains("flowerpot"))
            {
                Audio.Voice.Play("homelandaudio.seg/homelandpark/audio/voice/vjld06004.ogg");
            }
            else
            {
                Audio.Voice.Play("homelandaudio.seg/homelandpark/audio/voice/vjld06005.ogg");
            }
        }

        private void ShowToolNamePop()
        {
            // The name needs at least three underscore-separated parts; for example
            // "X_Flowerpot_Left" gives "Decoration_Flowerpot_Left". Fewer parts throw an index
            // error, and a composed name that is not a NormalFishingGoodsType member makes
            // Enum.Parse throw.
            string[] nameSplit = transform.name.Split('_');
            string toolName = "Decoration_" + nameSplit[1] + "_" + nameSplit[2];
            object goodsType = Enum.Parse(typeof(NormalFishingGoodsType), toolName);
            if (goodsType is NormalFishingGoodsType type)
            {
                // Types not listed show no pop. Both groups place it half a unit above and a
                // quarter unit left of the item.
                switch (type)
                {
                    case NormalFishingGoodsType.Decoration_BrownRoad_Right:
                    case NormalFishingGoodsType.Decoration_YellowRoad_Left:
                    case NormalFishingGoodsType.Decoration_YellowRoad_Right:
                        ParkProxy.ShowToolPop(HlToolDes.公园_普通钓鱼_路牌.ToString(),
                            transform.position + Vector3.up * 0.5f + Vector3.left * 0.25f, true, 1.1f);
                        break;
                    case NormalFishingGoodsType.Decoration_Flowerpot_Left:
                    case NormalFishingGoodsType.Decoration_Flowerpot_Middle:
                    case NormalFishingGoodsType.Decoration_Flowerpot_Right:
                        ParkProxy.ShowToolPop(HlToolDes.公园_普通钓鱼_花盆.ToString(),
                            transform.position + Vector3.up * 0.5f + Vector3.left * 0.25f, true, 1.1f);
                        break;
                }
            }
        }

        public override float FlyToPos()
        {
            App.Main.EffectManager.HideHolders(_showEffect.name, _showEffect);
            int lineIndex = _index / _decorationNum;
            int putIndex = _index % _decorationNum;
            Transform putParent = null;
            if (lineIndex == 0)
            {
                putParent = _decorationsPutPos.GetChild(putIndex);
            }
            else
            {
                for (int i = 0; i < _decorationNum; i++)
                {
                    Vector3 pos = _decorationsPutPos.GetChild(i).transform.position;
                    if (!CheckIsExistObstacle(pos, 0.12f))
                    {
                        putParent = _decorationsPutPos.GetChild(i);
                        break;
                    }
                }
            }

            // When every slot is blocked, the item joins the parent of the first registered
            // decoration.
            if (putParent == null)
            {
                putParent = _fishingWidget.getDecorationItemWidgets[0].transform.parent;
            }

            //下一个位置
            float time = Vector3.Distance(transform.localPosition, Vector3.zero) / 3.5f;
            // Travel time is the distance from the local origin divided by 3.5, clamped to
            // 0.125–0.6 s; a distance of 1.4 gives 0.4 s. It is measured in the old parent's
            // space, before the reparent below.
            time = Mathf.Clamp(time, 0.125f, 0.6f);
            transform.SetParent(putParent);
            // The turn to zero rotation is delayed so that its 0.125 s ends exactly when the move
            // does.
            transform.DOLocalRotate(Vector3.zero, 0.125f).SetDelay(time - 0.125f).SetLink(gameObject);

            CurveMover.Move(gameObject, putParent.position, time, () =>
            {
                _simpleAnimation.Play(SimpleAnimationType.果冻效果);
                ReinitInGround();
                // On arrival, every other child closer than about 0.32 to the slot origin (squared
                // distance under 0.1) is hidden, unregistered and destroyed a second later, so
                // each slot keeps only the newcomer.
                if (putParent.childCount > 1)
                {
                    for (int i = putParent.childCount - 1; i >= 0; i--)
                    {
                        Transform child = putParent.GetChild(i);
                        if (!child.Equals(this.transform) &&
                            Vector3.SqrMagnitude(child.localPosition - Vector3.zero) < 0.1f)
                        {
                            child.gameObject.SetActive(false);
                            _fishingWidget.RemoveFishingItem(child.gameObject);
                            UnityEngine.Object.Destroy(child.gameObject, 1f);
                        }
                    }
                }
            }, 0.5f, null, false, false);
            // The flight time is returned so the caller can wait for it.
            return time;
        }


        protected override void SetDragState()
        {
            base.SetDragState();
            PlayToolNameVoice();
        }

        protected override void ClickDown(PointerEventData data)
        {
            base.ClickDown(data);
            // Recorded after the base handling, so a failed drop can tween back to where this drag
            // started.
            _oriLocalPos = _dragTrans.localPosition;
        }

        protected override void OnClickUp(PointerEventData data)
        {
            // The bin check runs over all hits first, so the rubbish bin wins over any ground or
            // shop hit on the same ray.
            int num = Physics.RaycastNonAlloc(_mainCamera.ScreenPointToRay((Vector3)data.position), _results, 500);
            var b = false;
            var hitPos = _dragTrans.position;
            for (int i = 0; i < num; i++)
            {
                if (_results[i].collider.transform.name.Equals(ParkProxy.normalRubbishWidget.RubbishName))
                {
                    //推垃圾到垃圾桶
                    ParkProxy.normalRubbishWidget.PutRubbish(this.transform, false);
                    EndInput();
                    RemoveDragState(true);
                    _shadow.SetActive(false);
                    _fishingWidget.RemoveFishingItem(gameObject);
                    return;
                }
            }

            // RaycastNonAlloc results are not sorted by distance. The first placement-area or
            // cake-shop hit in buffer order decides: the placement area accepts the hit point if
            // no obstacle is within 0.18, and the shop always rejects.
            for (int i = 0; i < num; i++)
            {
                {
                    if (_results[i].collider.transform.name.Equals("公园-精灵放置区"))
                    {
                        hitPos = _results[i].point;
                        b = !CheckIsExistObstacle(hitPos);
                        break;
                    }

                    if (_results[i].collider.transform.name.Equals(BuildingType.公园_蛋糕店.ToString()))
                    {
                        Log.Info($"放到蛋糕店上 不可放置 直接重置");
                        b = false;
                        break;
                    }
                }
            }

            EndInput();
            _dragTrans.DOKill();
            // The collider stays off during either return tween and is switched back on in each
            // completion callback.
            _boxCollider.enabled = false;
            if (b)
            {
                //表面检测成功
                _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
                _dragTrans.DOMove(hitPos, 0.125f).SetLink(_dragTrans.gameObject).OnComplete(() =>
                {
                    _simpleAnimation.Play(SimpleAnimationType.果冻效果);
                    _boxCollider.enabled = true;
                    RemoveDragState(true);
                    // Only a successful placement reports the item's data and transform to the
                    // homeland proxy.
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                        .UpdateFishingGoodsDatas(GetData(), _dragTrans);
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
        /// True when any collider within the radius, other than this item's own transform, has
        /// "Obstacle", "地形填空区" or "Kite_" in its name. A collider on a child of this item is not
        /// excluded.
        /// </summary>
        public bool CheckIsExistObstacle(Vector3 hitPos, float radius = 0.18f)
        {
            var results = Physics.OverlapSphere(hitPos, radius);
            for (int l = 0; l < results.Length; l++)
            {
                if (!results[l].transform.Equals(transform)) //排除自身
                {
                    if (results[l].transform.name.Contains("Obstacle") ||
                        results[l].transform.name.Contains("地形填空区") ||
                        results[l].transform.name.Contains("Kite_"))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
