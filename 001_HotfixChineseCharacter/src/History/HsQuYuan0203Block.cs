/*
 * Stacks a stone onto a heap for each correct answer. The block loads the stone prefab and gives
 * every item a copy, then gathers the scene camera, a placement effect and the heap's stones. On a
 * right answer the item's stone is mapped from the UI into the scene at depth 25 and flies along a
 * curved path onto the round's stone. On landing it plays sound and effect, then waits one more
 * second before advancing the round and calling the base handler.
 */
namespace Hotfix.ChineseCharacter.History
{
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using UnityEngine;
    using XPI;
    using static XPI.Res;

    public class HsQuYuan0203Block : HsGameBaseBlock
    {
        private readonly float _dep = 25f;
        private readonly float _high = 1f;
        /// <summary>
        /// With a scale of 0.7 the peak sits closer to the target: start (0,0,0) and target
        /// (10,0,0) give a middle of (7,0,0), lifted to (7,1,0).
        /// </summary>
        private readonly float _scale = 0.7f;
        public const string NAME = "HsQuYuan0203Block";
        private GameObject _itemPre;
        private Vector3[] _paths = new Vector3[2];
        private Camera _sceneCamera;
        private Transform _effect;
        private Transform[] _parts;
        protected override void InitData()
        {
            base.InitData();
            this._proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(R.Misc.History.hscharacterquyuan_seg.prefab.item._shi_tou_prefab, Token);
            // Returning here skips base.Load when the block is destroyed mid-load.
            if (Destroyed)
            {
                return;
            }
            if (res != null && res.Result != null)
            {
                this._itemPre = res.Result;
            }

            await base.Load();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsQuYuan0203ItemWidget>(tran);
            if (this._itemPre != null)
            {
                var itemTemp = Object.Instantiate(this._itemPre, tran);
                ((HsQuYuan0203ItemWidget)Items[index]).SetItem(itemTemp.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._sceneCamera = FindObjectInGame<Camera>("Camera");
            this._effect = FindObjectInGame<Transform>("放置特效02");
            var stoneHeap = FindObjectInGame<Transform>("石头堆");
            // The array takes the heap's child count once, and index i follows child order, so
            // round n uses the n-th stone.
            this._parts = new Transform[stoneHeap.childCount];
            for (int i = 0; i < stoneHeap.childCount; i++)
            {
                this._parts[i] = stoneHeap.GetChild(i);
            }
        }

        private Vector3[] GetPath(Vector3 starPos, Transform endPos)
        {
            var middlePos = ((endPos.position - starPos) * this._scale) + starPos;
            this._paths[0] = middlePos + (Vector3.up * this._high);
            this._paths[1] = endPos.position;
            return this._paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsQuYuan0203ItemWidget)itemBase;
            var worldPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            // ScreenToWorldPoint takes z as distance from the camera, so this is the camera's
            // world z plus 25.
            worldPos.z = this._sceneCamera.transform.position.z + this._dep;
            var realPos = this._sceneCamera.ScreenToWorldPoint(worldPos);
            item.Effect.gameObject.SetActive(false);
            this.GetPath(realPos, this._parts[this._currentRoundCount]);
            this._parts[this._currentRoundCount].position = realPos;
            this._parts[this._currentRoundCount].gameObject.SetActive(true);

            this._parts[this._currentRoundCount].DOPath(this._paths, 1f, PathType.CatmullRom).SetLink(this._parts[this._currentRoundCount].gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0203001.ogg", Token);
                // Unlike the wall block, the effect keeps its existing local position under the
                // new parent.
                this._effect.transform.SetParent(this._parts[this._currentRoundCount], false);
                App.Main.EffectManager.PlayHolders(this._effect.name, this._effect.gameObject);
                // The one-second wait lets the effect play before the next round begins.
                this.AddTimeOut(() =>
                {
                    this._currentRoundCount++;
                    base.OnAnswerRight(item);
                }, 1f);
            });
        }
    }
}
