/*
 * One row that holds a title and four HistoryItemWidget tiles, with tile i assigned checkpoint
 * startCheckpoint + 5 × i. The row methods pass reset, refresh and selection calls to all four
 * tiles. The list variants act only on tiles whose checkpoint is in the given list.
 * GetFreeItemTypes collects the checkpoints of free tiles, and the page's select-all uses that
 * list.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class HistoryFourWidget : BaseWidget
    {
        public GameObject TitleObj { get; private set; }
        public TextMeshProUGUI Title_Text { get; private set; }
        public RectTransform Title_Rect { get; private set; }
    
        public GameObject ItemObj01 { get; private set; }
        public GameObject ItemObj02 { get; private set; }
        public GameObject ItemObj03 { get; private set; }
        public GameObject ItemObj04 { get; private set; }
    
        private HistoryItemWidget[] _items;
    
        protected HistoryFourWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            // The array order follows the Item01 to Item04 objects, and that order fixes each
            // tile's checkpoint offset in Init.
            _items=new HistoryItemWidget[4];
            _items[0] = AddWidget<HistoryItemWidget>(ItemObj01.transform);
            _items[1] = AddWidget<HistoryItemWidget>(ItemObj02.transform);
            _items[2] = AddWidget<HistoryItemWidget>(ItemObj03.transform);
            _items[3] = AddWidget<HistoryItemWidget>(ItemObj04.transform);
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            TitleObj = BaseView.FindObject("标题/Title", transform);
            Title_Text = TitleObj.GetComponent<TextMeshProUGUI>();
            Title_Rect = TitleObj.GetComponent<RectTransform>();

            ItemObj01 = BaseView.FindObject("Item01", transform);
            ItemObj02 = BaseView.FindObject("Item02", transform);
            ItemObj03 = BaseView.FindObject("Item03", transform);
            ItemObj04 = BaseView.FindObject("Item04", transform);
        }

        public void Init(int startCheckpoint, string title, Action<HistoryItemWidget> callback, GameProxy gameData)
        {
            int len = title.Length;
            Title_Text.text = title;
            // The title grows by 46 for each character after the first. For example, "地图名字" has
            // four characters, so it adds 138. Because this uses +=, a second Init call would
            // widen the title again.
            Title_Rect.sizeDelta += new Vector2((len - 1) * 46, 0f);
            for (int i = 0; i < _items.Length; i++)
            {
                // Example: a startCheckpoint of 21 gives the tiles 21, 26, 31 and 36.
                _items[i].Init(startCheckpoint + i*5, gameData);
                _items[i].SetOnClickCallback(callback);
            }
            gameObject.SetActive(true);
        }
    
        public void ReInit(bool total)
        {
            for (var i = 0; i < _items.Length; i++)
            {
                _items[i].ReInit(total);
            }
        }
    
        /// <summary>
        /// RefreshItem works out each tile's free status again from the current VIP state. ReInit,
        /// by contrast, keeps the cached value.
        /// </summary>
        public void RefreshState()
        {
            for (var i = 0; i < _items.Length; i++)
            {
                _items[i].RefreshItem();
            }
        }
    
        public void RefreshSelected(bool select)
        {
            for (var i = 0; i < _items.Length; i++)
            {
                _items[i].Selected(select);
            }
        }
    
        /// <summary>
        /// Tiles are matched by Checkpoint, so the list holds checkpoint numbers and not widgets.
        /// </summary>
        public void RefreshSelected(List<int> sList, bool select)
        {
            for (var i = 0; i < _items.Length; i++)
            {
                if (sList.Contains(_items[i].Checkpoint))
                {
                    _items[i].Selected(select);
                }
            }
        }
    
        public void UpdateWaitDownloadState(List<int> dList)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                if (dList.Contains(_items[i].Checkpoint))
                {
                    _items[i].UpdateWaitDownloadState();
                }
            }
        }

        /// <summary>
        /// A tile is free when its checkpoint is 1 or the user is VIP, as decided in its last Init
        /// or RefreshItem.
        /// </summary>
        public List<int> GetFreeItemTypes()
        {
            var list= new List<int>();
            for (int i = 0; i < _items.Length; i++)
            {
                if (_items[i].isFreeItem)
                {
                    list.Add(_items[i].Checkpoint);
                }
            }

            return list;
        }
    }
}
