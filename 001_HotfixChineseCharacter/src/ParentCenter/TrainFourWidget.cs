/*
 * Lays out a row of up to four training tiles with an optional title. The row fills the tiles from
 * a slice of a TrainingGameInfo list and passes selection, refresh and download-state calls down
 * to them. Init shows the entries that begin at startIndex and hides the tiles past the end of the
 * list. Hidden tiles mark themselves, so the broadcast ReInit, RefreshState and RefreshSelected
 * calls leave them alone. The list-based overloads act only on tiles found in the caller's list,
 * so a caller can track a choice that spans several rows.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class TrainFourWidget : BaseWidget
    {
        public Transform TitleTran { get; private set; }

        public TextMeshProUGUI Title_Text { get; private set; }
        
        public RectTransform Title_Rect { get; private set; }

        public GameObject ItemObj01 { get; private set; }

        public GameObject ItemObj02 { get; private set; }

        public GameObject ItemObj03 { get; private set; }

        public GameObject ItemObj04 { get; private set; }

        private TrainItemWidget[] _items;

        protected TrainFourWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ItemObj01 = BaseView.FindObject("Item001", transform);
            ItemObj02 = BaseView.FindObject("Item002", transform);
            ItemObj03 = BaseView.FindObject("Item003", transform);
            ItemObj04 = BaseView.FindObject("Item004", transform);
            // transform.Find is used and null-checked because the title child is optional.
            // Title_Rect is set only alongside Title_Text, which Init checks before using either.
            TitleTran = transform.Find("标题/Title");
            if (TitleTran != null)
            {
                Title_Text = TitleTran.GetComponent<TextMeshProUGUI>();
                Title_Rect = TitleTran.GetComponent<RectTransform>();
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Four fixed slots matching Item001 to Item004; Init fills them by offset from
            // startIndex.
            _items = new TrainItemWidget[4];
            _items[0] =  this.AddWidget<TrainItemWidget>(ItemObj01.transform);
            _items[1] =  this.AddWidget<TrainItemWidget>(ItemObj02.transform);
            _items[2] =  this.AddWidget<TrainItemWidget>(ItemObj03.transform);
            _items[3] =  this.AddWidget<TrainItemWidget>(ItemObj04.transform);
        }

        public void Init(int startIndex, List<TrainingGameInfo> infoList, SpriteRoomTrainingType roomType,Action<TrainItemWidget> callback,GameProxy gameData)
        {
            if (Title_Text != null)
            {
                int size = roomType.ToString().Length;
                Title_Text.text = roomType.ToString();
                // The title widens by 46 for each character past the first. A four-character type
                // name adds 138 to the width.
                Title_Rect.sizeDelta += new Vector2((size - 1) * 46, 0f);
            }
            
            for (int i = 0; i < _items.Length; i++)
            {
                // Example: startIndex 8 with 10 infos fills slots 0 and 1 with infos 8 and 9, and
                // hides slots 2 and 3.
                if (startIndex + i >= infoList.Count)
                {
                    _items[i].HideItem();
                }
                else
                {
                    _items[i].Init(infoList[startIndex + i],gameData);
                    // Only filled tiles get the click callback; hidden tiles ignore taps anyway.
                    _items[i].SetOnClickCallback(callback);
                }
            }
            
            gameObject.SetActive(true);
        }

        public void ReInit(bool total)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                // With total false, each tile resets only if it is chosen and not downloading or
                // waiting; with total true, every shown tile resets.
                _items[i].ReInit(total);
            }
        }

        public void RefreshState()
        {
            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].RefreshItem();
            }
        }
        
        public void RefreshSelected(bool select,bool refreshState=false)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                // Tiles that are downloading or waiting keep their current selection.
                _items[i].Selected(select,refreshState);
            }
        }

        public void RefreshSelected(List<TrainItemWidget> sList, bool select)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                // Membership in the caller's list decides which tiles change, so tiles from other
                // rows in the same list are simply not found here.
                if (sList.Contains(_items[i]))
                {
                    _items[i].Selected(select,false);
                }
            }
        }

        public void UpdateWaitDownloadState(List<TrainItemWidget> dList)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                if (dList.Contains(_items[i]))
                {
                    // Listed tiles drop their selection, and those still at 未下载 move to 等待下载.
                    _items[i].UpdateWaitDownloadState();
                }
            }
        }

        public List<TrainItemWidget> GetFreeItemTypes()
        {
            List<TrainItemWidget> freeItems = new List<TrainItemWidget>();
            for (int i = 0; i < _items.Length; i++)
            {
                // Hidden slots hold stale data from an earlier fill, so they are skipped before
                // any state is read.
                if (_items[i].isNull)
                {
                    continue;
                }

                if (_items[i].downloadState == ParentDownloadState.下载中 ||
                    _items[i].downloadState == ParentDownloadState.等待下载)
                {
                    continue;
                }
                // isFreeItem is also true for any tile when the user is VIP, so "free" here means
                // usable.
                if (_items[i].isFreeItem)
                {
                    freeItems.Add(_items[i]);    
                }
            }
            return freeItems;
        }
    }
}
