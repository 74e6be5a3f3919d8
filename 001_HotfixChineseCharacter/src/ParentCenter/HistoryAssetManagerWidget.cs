/*
 * Runs a scrolling page of twelve HistoryFourWidget rows, cloned from a template row. Each row
 * covers twenty checkpoints, and the selected checkpoints are kept in _sList without duplicates.
 * The rows are built on the first Init. Later Init calls clear the selection and refresh every
 * item against the current VIP status. Item clicks toggle one checkpoint, and the select-all
 * button adds every free item or clears everything. The download button runs the selection,
 * disk-space and network checks, showing a tip when a check fails. Clear cache expands the
 * selection into checkpoint runs, resets the selection and fully reinitialises every item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class HistoryAssetManagerWidget : AssetPageBaseWidget
    {
        public GameObject SelectAllObj { get; private set; }
        public GameObject DownloadObj { get; private set; }
        public Button Download_Button { get; private set; }
        public GameObject ClearObj { get; private set; }
        public Button Clear_Button { get; private set; }
    
        public GameObject ItemObj { get; private set; }
        public GameObject ContentObj { get; private set; }
        public RectTransform Content_Rect { get; private set; }

        private SelectAllWidget _selectAllBtn;
        private HistoryFourWidget _itemPrefab;
        
        private List<HistoryFourWidget> _allItems;
        private bool _isInit;

        private List<int> _sList;
        private bool _isSelectAll = false;

        private GameProxy _gameProxy;
        private NetworkStatusProxy _networkStatus;
        private StorageBabyInfoProxy _babyInfo;
    
        protected HistoryAssetManagerWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
        
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _networkStatus = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            _babyInfo = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
        
            _selectAllBtn = AddWidget<SelectAllWidget>(SelectAllObj.transform);
        
            // The object found at "地图Item" serves as a template. GetItem clones it under the same
            // parent, so the clones land in Content.
            _itemPrefab = AddWidget<HistoryFourWidget>(ItemObj.transform);
        
            _selectAllBtn.SetClickCallback(OnClickSelectAllBtn);

            Download_Button.onClick.AddListener(OnClickDownloadBtn);
            Clear_Button.onClick.AddListener(OnClickClearCacheBtn);

            // The content starts at height 324, and CreateItems adds 306 for each row. With twelve
            // rows the height becomes 324 + 12 × 306 = 3996.
            Content_Rect.anchoredPosition = Vector2.zero;
            Content_Rect.sizeDelta = new Vector2(0f, 324f);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            Download_Button.onClick.RemoveAllListeners();
            Clear_Button.onClick.RemoveAllListeners();
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            SelectAllObj=BaseView.FindObject("按钮/全选", transform);
            DownloadObj = BaseView.FindObject("按钮/下载", transform);
            Download_Button = DownloadObj.GetComponent<Button>();
            ClearObj = BaseView.FindObject("按钮/清除缓存", transform);
            Clear_Button=ClearObj.GetComponent<Button>();

            ContentObj = BaseView.FindObject("ScrollView/Viewport/Content", transform);
            Content_Rect = ContentObj.GetComponent<RectTransform>();
            ItemObj=BaseView.FindObject("ScrollView/Viewport/Content/地图Item", transform);
        }

        public override void Init(GameProxy gameData)
        {
            // The proxy passed in replaces the one fetched in Initialize, and items created
            // afterwards get this instance.
            _gameProxy = gameData;
            _isSelectAll = false;
            gameObject.SetActive(true);
        
            if (_sList == null)
            {
                _sList = new List<int>();
            }
            else
            {
                _sList.Clear();
            }
        
            // Later Init calls do not rebuild the rows. They only refresh the rows, so the page
            // keeps its twelve rows and its content height.
            if (_isInit)
            {
                RefreshState();
                return;
            }

            _isInit = true;
            CreateItems();
        }

        private void CreateItems()
        {
            _allItems = new List<HistoryFourWidget>();

            for (var i = 0; i < 12; i++)
            {
                // Rows start at 1, 21, 41 and so on up to 221 for i = 11. Each row places its four
                // tiles 5 apart, so row 0 gets checkpoints 1, 6, 11 and 16.
                var startCheckpoint = i * 20 + 1;
            
                _allItems.Add(GetItem(startCheckpoint, "地图名字"));

                Content_Rect.sizeDelta += new Vector2(0f, 306f);
            }
        }

        private HistoryFourWidget GetItem(int checkpoint, string title)
        {
            var temp = UnityEngine.Object.Instantiate(_itemPrefab.gameObject, _itemPrefab.transform.parent);
            var widget = AddWidget<HistoryFourWidget>(temp.transform);
            widget.Init(checkpoint, title, OnClickItem, _gameProxy);
            
            return widget;
        }

        private void OnClickItem(HistoryItemWidget item)
        {
            // The item's current IsChoose decides the direction of the toggle. The Contains checks
            // keep _sList free of duplicates. Item.Selected ignores tiles that are waiting or
            // downloading, but _sList is updated either way.
            if (item.IsChoose)
            {
                //取消
                if (_sList.Contains(item.Checkpoint))
                {
                    _sList.Remove(item.Checkpoint);
                }
            
                item.Selected(false);
            
                return;
            }
        
            if (!_sList.Contains(item.Checkpoint))
            {
                _sList.Add(item.Checkpoint);
            }
            item.Selected(true);
        }
    
        protected void OnClickSelectAllBtn()
        {
            // The button is redrawn with the new value before _isSelectAll flips, so it shows the
            // state that this click produces.
            _selectAllBtn.SelectedBtn(!_isSelectAll);
            if (_isSelectAll)
            {
                _isSelectAll = false;
                _sList.Clear();
                RefreshSelected(false);
            }
            else
            {
                _isSelectAll = true;
                for (int i = 0; i < _allItems.Count; i++)
                {
                    // Only free items are added, meaning checkpoint 1 or any item when the user is
                    // VIP. For a non-VIP user, select-all therefore adds only checkpoint 1.
                    foreach (var checkpoint in _allItems[i].GetFreeItemTypes())
                    {
                        if (!_sList.Contains(checkpoint))
                        {
                            _sList.Add(checkpoint);
                        }
                    }
                }
                // Only items whose checkpoint is in _sList are selected. Non-free items keep
                // whatever selection they already had.
                RefreshSelected(_sList, _isSelectAll);
            }
        }

        private bool CheckCanDownload()
        {
            if (_sList != null && _sList.Count > 0)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Returns true when a download must not start. Each failed check first shows its own tip,
        /// and a full disk is also logged with the free space in MB.
        /// </summary>
        private bool IsNotDownload()
        {
            if (XPI.Sys.Info.FreeDiskSpace <= 0f)
            {
                XPI.Log.Error($"bblog 磁盘空间不足，剩余{XPI.Sys.Info.FreeDiskSpace}MB");
                AppCore.Facade.SendNotification(AppCmd.SHOW_SIMPLE_TIP, SimpleTipType.设备空间不足);
                return true;
            }

            if (_networkStatus.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                AppCore.Facade.SendNotification(AppCmd.SHOW_SIMPLE_TIP, SimpleTipType.无网络提示);
                return true;
            }

            return false;
        }
        
        protected void OnClickDownloadBtn()
        {
            if (!CheckCanDownload())
            {
                return;
            }
        
            if (IsNotDownload())
            {
                return;
            }
            
            if (_sList == null || _sList.Count == 0)
            {
                return;
            }
        }

        private bool IsCanClear()
        {
            // When _sList is null, the lifted comparison is false, so this returns true and the
            // clear still resets the UI.
            if (_sList?.Count <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns five consecutive checkpoints from startIndex. For example, 6 gives 6, 7, 8, 9
        /// and 10.
        /// </summary>
        private List<int> GetCheckpoint(int startIndex)
        {
            List<int> list = new List<int>();
            for (int i = startIndex; i < startIndex + 5; i++)
            {
                list.Add(i);
            }

            return list;
        }

        private void OnClickClearCacheBtn()
        {
            if (!IsCanClear())
            {
                return;
            }

            if (_sList?.Count > 0)
            {
                var clearList = new List<int>();
                for (int i = 0; i < _sList.Count; i++)
                {
                    // Each selected checkpoint is expanded into its run of five. For example, a
                    // selection of {1, 6} gives 1 to 5 followed by 6 to 10.
                    clearList.AddRange(GetCheckpoint(_sList[i]));
                }
            }

            _sList?.Clear();
            _isSelectAll = false;
            _selectAllBtn.SelectedBtn(false);
            // A full ReInit resets every item, including items that are waiting or downloading,
            // and clears all selection marks.
            ReInit(true);
        }

        private void RefreshState()
        {
            for (var i = 0; i < _allItems.Count; i++)
            {
                _allItems[i].RefreshState();
            }
        }
        private void ReInit(bool total)
        {
            for (var i = 0; i < _allItems.Count; i++)
            {
                _allItems[i].ReInit(total);
            }
        }
        private void RefreshSelected(bool select)
        {
            for (var i = 0; i < _allItems.Count; i++)
            {
                _allItems[i].RefreshSelected(select);
            }
        }
    
        private void RefreshSelected(List<int> sList, bool select)
        {
            for (var i = 0; i < _allItems.Count; i++)
            {
                _allItems[i].RefreshSelected(sList, select);
            }
        }
        
        private void ChangeWaitDownloadState(List<int> dList)
        {
            for (int i = 0; i < _allItems.Count; i++)
            {
                _allItems[i].UpdateWaitDownloadState(dList);
            }
        }
    }
}
