/*
 * Search history bar: its items are cloned from the object under 预制对象. ShowBar keeps the bar
 * hidden while the item list is empty.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Hotfix.ChineseCharacter.AgeReading
{
    public partial class ArSearchHistoryBarWidget : ArSearchContentBarWidget
    {
        private List<ArSearchHistoryItemWidget> _items;
        protected GameObject _itemPrefab;
        private List<string> _currentWord;

        public override void ShowBar()
        {
            // An empty history stays hidden even when the panel asks to show it.
            if (_items.Count > 0)
                base.ShowBar();
        }

        protected ArSearchHistoryBarWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            _itemPrefab = FindObject("预制对象", transform);
        }
    }
}
