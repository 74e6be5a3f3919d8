/*
 * Manages the history detail menu bar, which holds three fixed items for 视频, 音频 and 绘本 found under
 * Content by those names. InitGroup shows only the items whose module type is in the given list
 * and hides the rest. Item clicks call OnClickCallback, and the panel calls it too to pick a
 * default. It passes the chosen type to every item, so the matching item becomes selected and any
 * other selected item returns to normal.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArHistoryDetailMenuGroupWidget : BaseWidget
    {
        private ArHistoryDetailMenuItemWidget[] _items = null;
        private AgeReadingProxy.PlayModuleType _currentShowModuleType;
        
        protected ArHistoryDetailMenuGroupWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _items = new ArHistoryDetailMenuItemWidget[3];
            _items[0] = AddWidget<ArHistoryDetailMenuItemWidget>(BaseView.FindObject("Content/视频", transform).transform);
            // InitData also records the item's current sprites as its normal look, so this must
            // happen before any item is selected.
            _items[0].InitData(AgeReadingProxy.PlayModuleType.视频);
            
            _items[1] = AddWidget<ArHistoryDetailMenuItemWidget>(BaseView.FindObject("Content/音频", transform).transform);
            _items[1].InitData(AgeReadingProxy.PlayModuleType.音频);
            
            _items[2] = AddWidget<ArHistoryDetailMenuItemWidget>(BaseView.FindObject("Content/绘本", transform).transform);
            _items[2].InitData(AgeReadingProxy.PlayModuleType.绘本);
            for (int i = 0; i < _items.Length; i++)
            {
                // Every item reports its clicks back here, so a click on one item updates the
                // selection state of all three.
                _items[i].SetClickCallback(OnClickCallback);
            }
        }

        public void InitGroup(List<AgeReadingProxy.PlayModuleType> showType)
        {
            // An empty list hides all three items. A type listed twice just calls ShowItem on the
            // same item again.
            bool isShow = false;
            for (int i = 0; i < _items.Length; i++)
            {
                isShow = false;
                for (int j = 0; j < showType.Count; j++)
                {
                    if (_items[i].CheckIsShow(showType[j]))
                    {
                        _items[i].ShowItem();
                        isShow = true;
                    }
                }

                if (!isShow)
                {
                    _items[i].HideItem();
                }
            }
        }

        public void OnClickCallback(AgeReadingProxy.PlayModuleType moduleType)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                // A type that matches no item deselects whichever item is selected and selects
                // nothing.
                _items[i].CheckIsSelectState(moduleType);
            }
        }
    }
}
