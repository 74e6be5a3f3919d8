/*
 * Builds a scrolling list of training games, four per row, for each room type, and lets the user
 * pick games to download or clear from the cache. Clicks on single items and the select-all button
 * collect picks in _sList. The download button filters them into _downloadList, gathers their
 * segments and either starts the download at once or opens a network check first. Clearing asks
 * for confirmation and then deletes the picked items' segments. After each action the selection is
 * reset and every row is told to refresh.
 */
namespace Hotfix.ChineseCharacter.ParentCenter
{
    using System;
    using XPI;
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections.Generic;
    using Cysharp.Threading.Tasks;
    using Hotfix.ChineseCharacter.Download;
    
    public class TrainAssetManagerWidget : AssetPageBaseWidget
    {
        public GameObject SelectAllObj { get; private set; }
        public GameObject DownloadObj { get; private set; }
        public Button Download_Button { get; private set; }
        public GameObject ClearObj { get; private set; }
        public Button Clear_Button { get; private set; }
        public GameObject ContentObj { get; private set; }
        public RectTransform Content_Rect { get; private set; }
        public GameObject ItemObj { get; private set; }
        public GameObject ItemHasTitleObj { get; private set; }
        private SelectAllWidget _selectAllBtn;
        private TrainFourWidget _itemPrefab;
        private TrainFourWidget _itemHasTitlePrefab;
        /// <summary>
        /// One entry per row, filled once by CreateItems; every refresh and selection change is
        /// forwarded to these rows.
        /// </summary>
        private List<TrainFourWidget> _allItems;
        private bool _isInit;
        /// <summary>
        /// Items the user has picked, kept without duplicates; it is created or cleared on each
        /// Init, so it must exist before any item or button click.
        /// </summary>
        private List<TrainItemWidget> _sList;
        /// <summary>
        /// Subset of _sList that still needs downloading, built by OnClickDownloadBtn and later
        /// read by StartDownload, so it keeps the last download's items until the next button
        /// press.
        /// </summary>
        private List<TrainItemWidget> _downloadList;
        /// <summary>
        /// All segment names of _downloadList, used for the network check and the size shown in the
        /// verification dialog.
        /// </summary>
        private List<string> _downloadSegment;
        private bool _isSelectAll;
        
        private GameProxy _gameProxy;
        private NetworkStatusProxy _networkStatus;
        private TrainingProxy _trainingProxy;
        private SegmentDownloadProxy _segmentDownloadProxy;
        private ParentCenterProxy _parentCenterProxy;
        private AssetUtilityProxy _assetUtilityProxy;
        private GlobalEventProxy _globalEventProxy;
        
        #region 组件初始化
        
        protected override void Initialize()
        {
            base.Initialize();
            _downloadList = new List<TrainItemWidget>();
            _downloadSegment = new List<string>();
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _networkStatus = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
            _segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _parentCenterProxy = AppCore.Facade.GetProxy<ParentCenterProxy>("ParentCenterProxy");
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            _globalEventProxy = AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy");
            _selectAllBtn = this.AddWidget<SelectAllWidget>(SelectAllObj.transform);
            // Both row templates are wrapped as widgets only so that CreateItem and
            // CreateNoTitleItem can clone their game objects under the same parent.
            _itemPrefab = this.AddWidget<TrainFourWidget>(ItemObj.transform);
            _itemHasTitlePrefab = this.AddWidget<TrainFourWidget>(ItemHasTitleObj.transform);
            _selectAllBtn.SetClickCallback(OnClickSelectAllBtn);
            Download_Button.onClick.AddListener(OnClickDownloadBtn);
            Clear_Button.onClick.AddListener(OnClickClearCacheBtn);
            Content_Rect.anchoredPosition = Vector2.zero;
            // Content height starts at 18 and grows with each row that CreateItems adds.
            Content_Rect.sizeDelta = new Vector2(0, 18);
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            Download_Button.onClick.RemoveAllListeners();
            Clear_Button.onClick.RemoveAllListeners();
        }
        #endregion
        /// <summary>
        /// The first call builds all rows; later calls only reset the selection and refresh row
        /// states, because _isInit guards against creating the rows twice. Both paths close the
        /// waiting UI.
        /// </summary>
        public override void Init(GameProxy gameData)
        {
            _gameProxy = gameData;
            _isSelectAll = false;
            this.gameObject.SetActive(true);
            if (_sList == null)
            {
                _sList = new List<TrainItemWidget>();
            }
            else
            {
                _sList.Clear();
            }
            if (_isInit)
            {
                _selectAllBtn.SelectedBtn(false);
                RefreshState();
                AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
                return;
            }
            
            _isInit = true;
            _allItems = new List<TrainFourWidget>();
            CreateItems();
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
        }
        
        
        private void CreateItems()
        {
            var roomList = Enum.GetValues(typeof(SpriteRoomTrainingType));
            foreach (SpriteRoomTrainingType roomTrainingType in roomList)
            {
                var trainGameInfoList = _trainingProxy.GetTrainingGameListByRoomType(roomTrainingType);
                // Rows are the ceiling of count / 4: 10 games give 2 whole rows plus a remainder
                // of 2, so 3 rows. An empty list gives no rows for that room type.
                var remainder = trainGameInfoList.Count % 4;
                var num = trainGameInfoList.Count / 4;
                if (remainder != 0)
                {
                    num += 1;
                }

                for (int i = 0; i < num; i++)
                {
                    // The first row of each room type uses the titled template and adds 306 to the
                    // content height; later rows add 234. For 10 games this adds 306 + 234 + 234 =
                    // 774.
                    if (i == 0)
                    {
                        // i * 4 is the index of the row's first game in the list, e.g. row 2
                        // starts at game 8.
                        _allItems.Add(CreateItem(roomTrainingType, i * 4, trainGameInfoList));
                        ChangeContent(306);
                    }
                    else
                    {
                        _allItems.Add(CreateNoTitleItem(roomTrainingType, i * 4, trainGameInfoList));
                        ChangeContent(234);
                    }
                }
            }
        }
        
        private void ChangeContent(int height)
        {
            Content_Rect.sizeDelta += new Vector2(0, height);
        }
        
        private TrainFourWidget CreateItem(SpriteRoomTrainingType roomTrainingType, int index, List<TrainingGameInfo> list)
        {
            var itemObj = UnityEngine.Object.Instantiate(_itemHasTitlePrefab.gameObject, _itemHasTitlePrefab.transform.parent);
            var widget = this.AddWidget<TrainFourWidget>(itemObj.transform);
            widget.Init(index, list, roomTrainingType, OnClickItem, _gameProxy);
            return widget;
        }
        private TrainFourWidget CreateNoTitleItem(SpriteRoomTrainingType roomTrainingType, int index, List<TrainingGameInfo> list)
        {
            var itemObj = UnityEngine.Object.Instantiate(_itemPrefab.gameObject, _itemPrefab.transform.parent);
            var widget = this.AddWidget<TrainFourWidget>(itemObj.transform);
            widget.Init(index, list, roomTrainingType, OnClickItem, _gameProxy);
            return widget;
        }

        /// <summary>
        /// Toggles the item against its current IsChoose flag and keeps _sList in step, with the
        /// Contains checks stopping duplicate entries or removals of items that are not listed.
        /// </summary>
        private void OnClickItem(TrainItemWidget item)
        {
            if (item.IsChoose)
            {
                if (_sList.Contains(item))
                {
                    _sList.Remove(item);
                }
                item.Selected(false, false);
            }
            else
            {
                if (!_sList.Contains(item))
                {
                    _sList.Add(item);
                }
                item.Selected(true, false);
            }
            
        }
        #region 下载相关
        
        /// <summary>
        /// Select-all adds only the items returned by GetFreeItemTypes. _sList is not cleared
        /// first, so items chosen by hand beforehand are kept and not added again.
        /// </summary>
        protected void OnClickSelectAllBtn()
        {
            // Passes the new state before _isSelectAll is flipped below, so the check mark matches
            // the branch that runs.
            _selectAllBtn.SelectedBtn(!_isSelectAll);
            if (_isSelectAll)
            {
                _isSelectAll = false;
                // Turning select-all off clears the whole list, including items that were picked
                // by hand.
                _sList.Clear();
                RefreshSelected(false);
            }
            else
            {
                _isSelectAll = true;
                for (int i = 0; i < _allItems.Count; i++)
                {
                    foreach (var freeItem in _allItems[i].GetFreeItemTypes())
                    {
                        if (!_sList.Contains(freeItem))
                        {
                            _sList.Add(freeItem);
                        }
                    }
                }
                RefreshSelected(_sList, true);
            }
        }

        protected bool CheckCanDownload()
        {
            // A null list counts as empty, so the download button does nothing before Init.
            if (_sList == null || _sList.Count <= 0)
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Returns true when the download must be blocked: no free disk space reported, or no
        /// network. Each case shows its own tip, and the disk check comes first.
        /// </summary>
        private bool IsNotDownload()
        {
            // 剩余空间够不够
            // 有没有网络
            if (XPI.Sys.Info.FreeDiskSpace <= 0)
            {
                Log.Error("bblog 磁盘空间不足，剩余" + XPI.Sys.Info.FreeDiskSpace + "MB");
                AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.设备空间不足);
                return true;
            }
            if (_networkStatus.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// 点下载按钮
        /// </summary>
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
            AppCore.Facade.SendNotification("appcmd_open_waiting_ui");
            // The loop below reads _sList by index, so items are dropped from this copy instead;
            // removing them from _sList would shift the indexes being read.
            _downloadList = new List<TrainItemWidget>(_sList);
            _downloadSegment.Clear();
            
            for (int i = 0; i < _sList.Count; i++)
            {
                // An item is skipped if it is null, already downloaded, or none of its segments
                // needs an update. Only the kept items add their segments.
                if (_sList[i].isNull || _sList[i].downloadState == ParentDownloadState.下载完成 || !_segmentDownloadProxy.CheckNeedUpdateSegmentAll(new List<string>(_sList[i].segments), false))
                {
                    _downloadList.Remove(_sList[i]);
                    continue;
                }
                _downloadSegment.AddRange(_sList[i].segments);
            }
            
            //判断是否需要显示蜂窝验证
            var needVerify = _networkStatus.DownloadNetworkCheck(_downloadSegment.ToArray(), OpenNetVerification);
            // When the check returns true the download starts at once; otherwise the waiting UI is
            // closed here, and OpenNetVerification, which was passed in as the callback, can open
            // the size dialog.
            if (needVerify)
            {
                StartDownload();
            }
            else
            {
                //关闭loading
                AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            }
        }

        private void OnClickClearCacheBtn()
        {
            if ( _sList?.Count <= 0)
            {
                return;
            }
            
            AppCore.Facade.SendNotification("appcmd_show_message_tip", "parentcenterpagecmds_clear_verify_confirm", "确认清除缓存?");
        }

        public override async void VerifyClearConfirm()
        {
            base.VerifyClearConfirm();
            await AppCore.Facade.SendNotificationAsync("appcmd_open_waiting_ui", "正在清除缓存...").SuppressCancellationThrow();
       
            // Segments are removed through both proxies, and this must run before _sList is
            // cleared below, since the list is the only record of what to delete.
            for (int i = 0; i < _sList.Count; i++)
            {
                var sList = _sList[i].GetDeleteSegment();
                _assetUtilityProxy.DeleteSegments(sList);
                _segmentDownloadProxy.DeleteSegments(sList.ToArray());
            }
            
            _isSelectAll = false;
            _selectAllBtn.SelectedBtn(false);
            _sList?.Clear();
            ReInit(false);
            
            //给段落删除一点时间
            await UniTask.Delay(TimeSpan.FromSeconds(0.5)).SuppressCancellationThrow();
            
            //关闭loading
            await AppCore.Facade.SendNotificationAsync("appcmd_close_waiting_ui").SuppressCancellationThrow();
        }

        private void OpenNetVerification()
        {
            // The size shown in the dialog covers every segment gathered by the last download
            // press.
            long size = _segmentDownloadProxy.GetSegmentSize(_downloadSegment.ToArray());
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            AppCore.Facade.SendNotification("appcmd_open_download_verification",
                "parentcenterpagecmds_course_net_verification", size);
        }
        
        /// <summary>
        /// Continues on the same StartDownload path that is taken when no verification is needed.
        /// </summary>
        public override void VerificationDownloadSuccess()
        {
            StartDownload();
        } 
        
        private void StartDownload()
        {
            // In the preinstall case the segments go to the global event proxy with RefreshState
            // as the callback, and the selection is not reset; otherwise the items are queued
            // through NormalStartDownload.
            if (ChineseCharacterUtility.IsPreinstall())
            {
                AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
                _globalEventProxy.DownloadSegment(GetDownloadSegments(), RefreshState);
            }
            else
            {
                NormalStartDownload();
            }
        }

        /// <summary>
        /// Flattens the segments of every item in _downloadList into one array, in list order.
        /// </summary>
        private string[] GetDownloadSegments()
        {
            var sList = new List<string>();
            for (int i = 0; i < _downloadList.Count; i++)
            {
                sList.AddRange(_downloadList[i].segments);
            }
            
            return sList.ToArray();
        }

        private async void NormalStartDownload()
        {
            //添加下载任务
            _parentCenterProxy.AddTrainQueue(_downloadList);
            AppCore.Facade.SendNotification("parentcenterpagecmds_start_download");
            _isSelectAll = false;
            _selectAllBtn.SelectedBtn(false);
            _sList.Clear();
            // Rows are marked as waiting before ReInit, and both use the same _downloadList that
            // was queued.
            ChangeWaitDownloadState(_downloadList);
            ReInit(false);
            //给Item更新下载状态留一点时间
            await UniTask.Delay(TimeSpan.FromSeconds(0.5)).SuppressCancellationThrow();
            //关闭loading
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
        }
        #endregion
        #region 界面刷新
       
        private void ReInit(bool total)
        {
            for (int i = 0; i < _allItems.Count; i++)
            {
                _allItems[i].ReInit(total);
            }
        }
        private void RefreshState()
        {
            for (int i = 0; i < _allItems.Count; i++)
            {
                _allItems[i].RefreshState();
            }
        }
        
        private void RefreshSelected(bool select, bool refreshState = false)
        {
            for (int i = 0; i < _allItems.Count; i++)
            {
                _allItems[i].RefreshSelected(select, refreshState);
            }
        }
     
        /// <summary>
        /// Passes the whole list to each row, and each row applies the selection to its own items.
        /// </summary>
        private void RefreshSelected(List<TrainItemWidget> sList, bool select)
        {
            for (int i = 0; i < _allItems.Count; i++)
            {
                _allItems[i].RefreshSelected(sList, select);
            }
        }
        
        private void ChangeWaitDownloadState(List<TrainItemWidget> dList)
        {
            for (int i = 0; i < _allItems.Count; i++)
            {
                _allItems[i].UpdateWaitDownloadState(dList);
            }
        }
                
        #endregion



        #region Finder

        protected TrainAssetManagerWidget(UnityEngine.Transform trans) : 
                base(trans)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            SelectAllObj = BaseView.FindObject("按钮/全选", this.transform);
            DownloadObj = BaseView.FindObject("按钮/下载", this.transform);
            Download_Button = DownloadObj.GetComponent<Button>();
            ClearObj = BaseView.FindObject("按钮/清除缓存", this.transform);
            Clear_Button = ClearObj.GetComponent<Button>();
            ContentObj = BaseView.FindObject("ScrollView/Viewport/Content", this.transform);
            Content_Rect = ContentObj.GetComponent<RectTransform>();
            ItemObj = BaseView.FindObject("ScrollView/Viewport/Content/Item不带标题", this.transform);
            ItemHasTitleObj = BaseView.FindObject("ScrollView/Viewport/Content/Item带标题", this.transform);
        }
        #endregion
    }
}
