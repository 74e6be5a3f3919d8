/*
 * Builds the cake tool bar and keeps its items in step with the bar. InitItems loads the item
 * prefab asynchronously and creates one item per matching sheet row. Each item gets the bar's
 * ScrollRect drag handlers, so dragging on an item can still scroll the bar. ShowToolInScroll
 * scrolls the bar back to its start before running the caller's action. The drag-enable and flower
 * checks run the base logic first and then apply to every item.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Cake tool bar: one draggable item per cake row of the tool sheet, each locked until the
    /// child has its flower price.
    /// </summary>
    public class HlCakeOptionBarWidget : HlOptionBarBaseWidget
    {
        public new const string AB = AssetUtility.segHomelandCakeSprite + "/prefab/hlcakeoptionbar.prefab";

        /// <summary>
        /// Stays null until InitItems gets past its first-run check; SetAllIsCanDrag and
        /// CheckIsFlowerEnough loop over it.
        /// </summary>
        private List<HlCakeOptionItemWidget> _currentItemLists;

        public Image Self_Image
        {
            get;
            private set;
        }

        public RectTransform Self_RectTransform
        {
            get;
            private set;
        }
        
        protected HlCakeOptionBarWidget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Image = transform.GetComponent<Image>();
            Self_RectTransform = transform.GetComponent<RectTransform>();
        }
        
        public override async UniTask InitItems()
        {
            // ShowTool calls this every time the bar opens, so the items are built only once.
            if (_hasInit) return;
            _hasInit = true;
            _currentItemLists = new List<HlCakeOptionItemWidget>();

            var tool = await AppCore.Res.LoadAsync<GameObject>($"{AssetUtility.segHomelandCakeSprite}/prefab/hlcakeoptionitem.prefab");

            // If the widget was disposed during the load or the load failed, building stops.
            // Because _hasInit is already true, a later call will not retry, and the list stays
            // empty.
            if (IsDisposed || !tool.IsLoaded) return;

            // One item per cake-shop row of the tool sheet, in sheet order. Each item shows the
            // cake's icon and flower price and is dragged out of the bar's scroll view.
            var table = Hotfix.Table.Finder.All<Table.HlToolData>();
            var homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME);
            for (int i = 0; i < table.Count; i++)
            {
                if (!table[i].ID.StartsWith("蛋糕店_")) continue;
                var widget = AddWidget<HlCakeOptionItemWidget>(UnityEngine.Object.Instantiate(tool.Result, Container.transform).transform);
                // The row ID is turned into an HlToolDes value by name, and the price is passed so
                // the item can compare it with the flower count.
                widget.InitItem(ChineseCharacterUtility.GetEnumByString<HlToolDes>(table[i].ID), table[i].Price, homelandProxy,
                    ScrollRect_ScrollRect.OnBeginDrag, ScrollRect_ScrollRect.OnDrag, ScrollRect_ScrollRect.OnEndDrag);
                _currentItemLists.Add(widget);
            }
        }

        /// <summary>
        /// Tweens a local copy of the horizontal scroll position to 0 over 0.7 s and writes it back
        /// to the ScrollRect on each update. For example, starting at 0.6, the bar reaches the left
        /// end after 0.7 s, and then the action runs.
        /// </summary>
        public override void ShowToolInScroll(Action action)
        {
            base.ShowToolInScroll(action);

            float _currentnNormalizedPosition = ScrollRect_ScrollRect.horizontalNormalizedPosition;
            // The tween is stored in _currenTween and linked to the bar's GameObject with SetLink,
            // which ties its lifetime to that object.
            _currenTween = DOTween.To(() => _currentnNormalizedPosition, x =>
            {
                _currentnNormalizedPosition = x;
            }, 0, 0.7f)
            .OnUpdate(() =>
            {
                ScrollRect_ScrollRect.horizontalNormalizedPosition = _currentnNormalizedPosition;
            })
            .OnComplete(()=>
            {
                action?.Invoke();
            })
            .SetLink(gameObject);
        }

        /// <summary>
        /// The base applies the flag first; then each cake item gets the same value.
        /// </summary>
        protected override void SetAllIsCanDrag(bool isCanDrag)
        {
            base.SetAllIsCanDrag(isCanDrag);
            
            for (int i = 0; i < _currentItemLists.Count; i++)
            {
                _currentItemLists[i].SetIsCanDrag(isCanDrag);
            }
        }
        
        /// <summary>
        /// After the base check, each item re-checks its own price against the current flowers.
        /// </summary>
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
