/*
 * Shared behaviour for items pulled out of the park's fishing water. InitObj stores the owner
 * widget, goods type, fish area and index, and hides the shadow child for every type except Fruit.
 * ShowThisItem reparents the item under the fish area, plays the appear sound and effect and turns
 * it to face the camera. Subclasses supply FlyToPos, and ReinitInGround then makes the landed item
 * draggable. Press and drag events funnel into a single OnClickUp for subclasses, and Fruit
 * ignores them all. GetData lazily snapshots the item for the save data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.AI;
using DG.Tweening;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    //公园钓鱼对象基类
    public class HlParkFishingItemBaseWidget : HlParkToolBaseWidget

    {
        protected HlParkNormalFishingWidget _fishingWidget;

        protected NavMeshObstacle _obstacle;
        protected GameObject _showEffect;

        public NormalFishingGoodsType GoodsType { get; private set; }
        protected Transform _fishArea;

        /// <summary>
        /// Position of this item among caught items; subclasses use it to choose a slot.
        /// </summary>
        protected int _index;
        protected GameObject _shadow;

        //持久数据
        protected HParkFishingGoodsData _fishingGoodsData;

        /// <summary>
        /// Reset on each ReinitInGround to the parent the item landed under.
        /// </summary>
        protected Transform _oriParent;

        protected HlParkFishingItemBaseWidget(Transform transform) : base(transform)
        {
        }

        public virtual void InitObj(HlParkNormalFishingWidget fishingWidget, NormalFishingGoodsType goodsType,
            Transform fishArea,
            int index = 0)
        {
            _fishingWidget = fishingWidget;
            GoodsType = goodsType;
            _fishArea = fishArea;
            _index = index;
            // Fruit keeps a null shadow. Later code checks _shadow before use, but every other
            // type must have a child with this name.
            if (GoodsType != NormalFishingGoodsType.Fruit) //果实特殊处理
            {
                _shadow = BaseView.FindObject("投影", transform);
                _shadow.SetActive(false);
            }
        }

        //出现物体
        public virtual float ShowThisItem()
        {
            transform.SetParent(_fishArea);
            if (!ParkProxy.isInAnswerQuestion)
            {
                // Layer 4 is used only outside question answering; ReinitInGround and
                // RemoveDragState put the item back on layer 0.
                ChineseCharacterUtility.ChangeLayer(transform, 4);
            }

            Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06011.ogg");
            _showEffect = transform.Find("ShowEffect").gameObject;
            App.Main.EffectManager.ShowHolders(_showEffect.name, _showEffect);
            transform.LookAt(ParkProxy.mainCamera.transform.position);
            // Seconds the caller should wait for the appear effect.
            return 1.2f;
        }

        //飞向目标位置
        public virtual float FlyToPos()
        {
            return 0;
        }

        public virtual void PlayAnimationReaction()
        {
        }

        public virtual void StopAnimationReaction()
        {
        }

        public virtual void ReinitInGround()
        {
            _oriParent = transform.parent;
            InitNormalData();
            // The drag plane faces the camera through a fixed world point, so every landed item is
            // dragged on the same plane wherever it lies.
            _dragPlane = new Plane(_mainCamera.transform.forward, new Vector3(2.8f, -0.2f, -1.5f));
            SetIsCanDrag(true);
            if (_shadow)
            {
                _shadow.SetActive(true);
            }

            ChineseCharacterUtility.ChangeLayer(transform, 0);
            // Only subclasses that fetch a NavMeshObstacle, such as decorations, get it switched
            // on here.
            if (_obstacle)
            {
                _obstacle.enabled = true;
            }
        }


        protected override void InEdgeCallback(Vector3 pos)
        {
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }

            if (GoodsType == NormalFishingGoodsType.Fruit)
            {
                return;
            }

            // A press enters the drag state at once and marks a click. A drag that follows then
            // only clears the mark instead of entering the drag state a second time.
            _isClicking = true;
            SetDragState();
        }

        protected override void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }

            if (GoodsType == NormalFishingGoodsType.Fruit)
            {
                return;
            }

            if (_isClicking) //单击开始拖拽
            {
                _isClicking = false;
            }
            else
            {
                SetDragState();
            }

            _isDraging = true;
        }

        protected override void OnDragAction(Vector3 pos)
        {
            if (GoodsType == NormalFishingGoodsType.Fruit)
            {
                return;
            }

            if (!_isCanDrag || !_isDraging)
            {
                return;
            }

            // GetPosition maps the pointer onto the drag plane; without an active drag, movement
            // is ignored.
            _dragTrans.position = GetPosition(pos);
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
            {
                return;
            }

            _isClicking = false;
            if (GoodsType == NormalFishingGoodsType.Fruit)
            {
                return;
            }

            // A click release and a drag end both lead to OnClickUp, so a tap without movement
            // counts as a drop at the tap point. After a drag the click mark is already cleared,
            // so ClickUp does not call it again.
            OnClickUp(data);
        }

        protected override void EndDrag(PointerEventData data)
        {
            if (!_isDraging)
            {
                return;
            }

            _isDraging = false;
            if (GoodsType == NormalFishingGoodsType.Fruit)
            {
                return;
            }

            OnClickUp(data);
        }


        protected virtual void OnClickUp(PointerEventData data)
        {
        }

        protected override void SetDragState()
        {
            base.SetDragState();
            if (_shadow)
            {
                _shadow.SetActive(false);
            }
        }

        protected override void RemoveDragState(bool isSuccess)
        {
            ResetDragLayer();
            RemoveDragEdgCallback();
            if (_shadow)
            {
                _shadow.SetActive(true);
            }

            // Scale tweens back to the original scale on both success and failure; the isSuccess
            // flag is not used here.
            _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
            ChineseCharacterUtility.ChangeLayer(transform, 0);
        }

        /// <summary>
        /// Half the BoxCollider's local x size, ignoring transform scale, or 0 when there is none;
        /// a size.x of 0.6 gives 0.3.
        /// </summary>
        public float GetFruitR()
        {
            var boxCollider = transform.GetComponent<BoxCollider>();
            return boxCollider == null
                ? 0f
                : boxCollider.size.x / 2;
        }
        
        public HParkFishingGoodsData GetData()
        {
            // The snapshot is built on the first call only. Later calls return the same object
            // without refreshing it from the transform.
            if (_fishingGoodsData == null)
            {
                _fishingGoodsData = new HParkFishingGoodsData();
                _fishingGoodsData.parentName = transform.parent.name;
                _fishingGoodsData.goodsType = GoodsType;
                _fishingGoodsData.goodsName = transform.name;
                _fishingGoodsData.goodsPos = transform.position;
                _fishingGoodsData.goodsEulerAngles = transform.eulerAngles;
                _fishingGoodsData.goodsScale = transform.localScale;
            }

            return _fishingGoodsData;
        }
    }
}
