/*
 * Fills a horizontal tool bar with the candy-land tools from the tool table and adds
 * candy-specific behaviour on top of the base option bar. Items are built once from an
 * asynchronously loaded prefab and receive the scroll rect's drag handlers, so dragging on an item
 * still scrolls the bar. Drag-enable and flower checks are fanned out to every built item, and
 * ShowToolInScroll scrolls back to the left end before its callback.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCandyOptionBarWidget : HlOptionBarBaseWidget
    {
        public const string AB = "homelandcandysprite.seg/prefab/hlcandyoptionbar.prefab";

        /// <summary>
        /// Stays null until InitItems runs, so SetAllIsCanDrag and CheckIsFlowerEnough need
        /// InitItems to have run first.
        /// </summary>
        private List<HlCandyOptionItemWidget> _currentItemLists;

        public Image Self_Image { get; private set; }
        public RectTransform Self_RectTransform { get; private set; }

        protected HlCandyOptionBarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Image = transform.GetComponent<Image>();
            Self_RectTransform = transform.GetComponent<RectTransform>();
        }

        /// <summary>
        /// Builds one item per candy-land ball row of the tool sheet, in sheet order, the first
        /// time the bar is filled; ShowTool calls this each time the bar opens.
        /// </summary>
        public override async UniTask InitItems()
        {
            // The flag is set before the await, so a call made during loading returns at once; a
            // failed or disposed load leaves it set and the list empty.
            if (_hasInit) return;
            _hasInit = true;
            _currentItemLists = new List<HlCandyOptionItemWidget>();

            var item = await AppCore.Res.LoadAsync<GameObject>(HlCandyOptionItemWidget.AB, Token);
            if (IsDisposed || !item.IsLoaded) return;

            var table = Hotfix.Table.Finder.All<HlToolData>();
            var homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME);
            for (int i = 0; i < table.Count; i++)
            {
                // Only rows whose ID starts with the candy-land prefix become items, and the ID is
                // then parsed into HlToolDes.
                if (!table[i].ID.StartsWith("糖果乐园_")) continue;
                var widget = AddWidget<HlCandyOptionItemWidget>(UnityEngine.Object.Instantiate(item.Result, Container.transform).transform);
                widget.InitItem(ChineseCharacterUtility.GetEnumByString<HlToolDes>(table[i].ID), table[i].Price, homelandProxy,
                    ScrollRect_ScrollRect.OnBeginDrag, ScrollRect_ScrollRect.OnDrag, ScrollRect_ScrollRect.OnEndDrag);
                _currentItemLists.Add(widget);
            }
        }

        public override void ShowToolInScroll(Action action)
        {
            base.ShowToolInScroll(action);
            float _currentnNormalizedPosition = ScrollRect_ScrollRect.horizontalNormalizedPosition;
            // Tweens the horizontal position from its current value to 0, the left end, over 0.7
            // s, then runs action; the tween is kept in the base's _currenTween.
            _currenTween = DOTween.To(() => _currentnNormalizedPosition, x => _currentnNormalizedPosition = x, 0f,
                    0.7f)
                .OnUpdate(() => { ScrollRect_ScrollRect.horizontalNormalizedPosition = _currentnNormalizedPosition; })
                .OnComplete(() => { action?.Invoke(); }).SetLink(gameObject);
        }

        protected override void SetAllIsCanDrag(bool isCanDrag)
        {
            base.SetAllIsCanDrag(isCanDrag);
            for (int i = 0; i < _currentItemLists.Count; i++)
            {
                _currentItemLists[i].SetIsCanDrag(isCanDrag);
            }
        }

        protected override void CheckIsFlowerEnough()
        {
            base.CheckIsFlowerEnough();
            for (int i = 0; i < _currentItemLists.Count; i++)
            {
                _currentItemLists[i].CheckIsFlowerEnough();
            }
        }
    }
}
