/*
 * Fills a stone array, one stone per right answer. Load fetches a stone prefab, and AddItemWidget
 * puts a copy of it under each answer item. Each right answer shrinks that item's stone and flies
 * it to the next empty slot, where the slot object is then shown. The slots are the children of
 * the stone group that start inactive, taken in child order, one per round.
 */
namespace Hotfix.ChineseCharacter.History
{
    using App.Common;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using static XPI.Res;
    using System.Collections.Generic;
    using UnityEngine;
    public class HsHuangDi0402Block : HsGameBaseBlock
    {
        #region 变量声明
        public const string NAME = "HsHuangDi0402Block";
        private GameObject _itemPre;
        private List<Transform> _stonePosLists;
        #endregion

        #region 方法

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterhuangdi.seg/prefab/item/石块.prefab", Token,
                ReleasePolicy.OwnerDestroy);
            // The block can be destroyed while the load awaits, and in that case nothing is stored
            // and the base load is skipped. A failed load leaves _itemPre null, so the items get
            // no stone.
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    _itemPre = res.Result;
                }
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsHuangDi0402ItemWidget>(tran);
            if (_itemPre != null)
            {
                // The copy is parented to the item transform and handed to the widget, which sets
                // its local pose.
                var item = Object.Instantiate(_itemPre, tran);
                ((HsHuangDi0402ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsHuangDi0402ItemWidget item = (HsHuangDi0402ItemWidget)itemBase;
            item.SpecialHide();
            // The stone shrinks from the 189 set in SetItem to 110 while it moves to the slot
            // position mapped through the scene camera.
            item.Stone.DOScale(110f, 0.5f).SetLink(item.Stone.gameObject);
            item.Stone.DOMove(OnSetPos(_stonePosLists[_currentRoundCount].position, _sceneCamera), 0.6f).SetLink(item.Stone.gameObject).OnComplete(() =>
            {
                item.Stone.gameObject.SetActive(false);
                // The flying stone is hidden and the slot stone is shown in its place. The round
                // then advances, and the base handler runs 0.5 s later.
                _stonePosLists[_currentRoundCount].gameObject.SetActive(true);
                _currentRoundCount++;
                AddTimeOut(() =>
                {
                    base.OnAnswerRight(item);
                }, 0.5f);
            });
        }
        #endregion

        #region Find
        private Camera _sceneCamera;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _stonePosLists = new List<Transform>();
            var stone = FindObjectInGame<Transform>("石头阵/石头");
            // Only inactive children are collected, so a stone already shown in the scene is never
            // a target. The list needs at least RoundCount entries.
            for (int i = 0; i < stone.childCount; i++)
            {
                if (!stone.GetChild(i).gameObject.activeSelf)
                {
                    _stonePosLists.Add(stone.GetChild(i));
                }
            }
        }
        #endregion
    }
}
