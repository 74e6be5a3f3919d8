/*
 * Runs a parent-center page that shows chapters in rows, lets the user select chapters, and then
 * downloads or clears the cached segments of the selected ones. The first Init builds the rows
 * once, after a short delay. Each later Init only resets the selection and reinitializes the
 * existing rows. Selection lives in _selectedItems and _isSelectAll, and each row reports clicks
 * back through OnClickCourseItem. A download turns the selection into _downloadList and a
 * deduplicated _downloadSegment, checks the segments for updates in batches, and passes them
 * through a network check. It then hands them either to the preinstall event path or to the
 * parent-center download queue. Clearing stops running downloads, deletes each selected item's
 * segments, and reinitializes every row.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    /// <summary>
    /// Page widget whose rows are CourseFiveWidget instances. Each row holds CourseItemWidget
    /// entries, and those entries are what gets selected, downloaded and cleared.
    /// </summary>
    public class CourseAssetManagerWidget : AssetPageBaseWidget
    {
        public GameObject SelectAllObj { get; private set; }
        public GameObject DownloadObj { get; private set; }
        public Button Download_Button { get; private set; }
        public GameObject ClearObj { get; private set; }
        public Button Clear_Button { get; private set; }

        public GameObject ScrollViewObj { get; private set; }
        public ScrollRect ScrollView_Scroll { get; private set; }
        public GameObject ContenObj { get; private set; }
        public RectTransform Content_Rect { get; private set; }

        public GameObject ItemObj { get; private set; }

        /// <summary>
        /// Pixel height of one row. The content rect grows by this amount for every cloned row.
        /// </summary>
        private readonly int _height = 262;

        /// <summary>
        /// The first entry is always the template row found in the scene, and clones follow it.
        /// Stays null until the first Init creates the rows.
        /// </summary>
        private List<CourseFiveWidget> _allItems;

        private SelectAllWidget _selectAllBtn;

        private CourseFiveWidget _itemPrefab;

        private NetworkStatusProxy _networkStatus;

        private GameProxy _gameProxy;
        private ParentCenterProxy _parentCenterProxy;

        private SegmentDownloadProxy _segmentDownloadProxy;

        private AssetUtilityProxy _assetUtilityProxy;

        private GlobalEventProxy _globalEventProxy;


        //选中的item
        private List<CourseItemWidget> _selectedItems;
        //是否全选
        private bool _isSelectAll;
        // 需要下载的所有分段
        private List<string> _downloadSegment;
        // 需要下载的所有课程
        private List<CourseItemWidget> _downloadList;

        /// <summary>
        /// Set on the first Init, before any await. From then on, Init takes the reinitialize path
        /// instead of building rows.
        /// </summary>
        private bool _isInit;

        protected CourseAssetManagerWidget(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// Paths are looked up under this widget's transform. The download and clear objects must
        /// carry a Button, or the GetComponent results are null and Initialize fails when it adds
        /// listeners.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            SelectAllObj = BaseView.FindObject("按钮/全选", transform);
            DownloadObj = BaseView.FindObject("按钮/下载", transform);
            Download_Button = DownloadObj.GetComponent<Button>();
            ClearObj = BaseView.FindObject("按钮/清除缓存", transform);
            Clear_Button = ClearObj.GetComponent<Button>();

            ScrollViewObj = BaseView.FindObject("ScrollView", transform);
            ScrollView_Scroll = ScrollViewObj.GetComponent<ScrollRect>();
            ContenObj = BaseView.FindObject("ScrollView/Viewport/Content", transform);
            Content_Rect = ContenObj.GetComponent<RectTransform>();
            ItemObj = BaseView.FindObject("ScrollView/Viewport/Content/Item01", transform);
        }

        /// <summary>
        /// _selectedItems is not created here. Init and OnClickCourseItem create it lazily, so the
        /// selection starts fresh on each Init.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _downloadSegment = new List<string>();
            _downloadList = new List<CourseItemWidget>();
            _networkStatus = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _parentCenterProxy = AppCore.Facade.GetProxy<ParentCenterProxy>("ParentCenterProxy");
            _segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            _globalEventProxy = AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy");
            _selectAllBtn = AddWidget<SelectAllWidget>(SelectAllObj.transform);

            _itemPrefab = AddWidget<CourseFiveWidget>(ItemObj.transform);
            _selectAllBtn.SetClickCallback(OnClickSelectAllBtn);
            Download_Button.onClick.AddListener(OnClickDownloadBtn);
            Clear_Button.onClick.AddListener(OnClickClearCacheBtn);
        }

        /// <summary>
        /// Removes the two button listeners that Initialize added.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            Download_Button.onClick.RemoveAllListeners();
            Clear_Button.onClick.RemoveAllListeners();
        }

        #region 初始化相关

        /**
         * 创建item
         * */
        private async UniTask CreateItems()
        {
            if (_allItems == null)
            {
                // The template already serves as one row, hence the minus one. For example, with
                // maxChapter 20: 20/3 = 6.67, rounded up to 7, so num = 6 clones. The content then
                // grows by 262*6+15 = 1587 pixels, for 7 rows in total.
                int num = Mathf.CeilToInt(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").maxChapter / 3f) - 1;
                Content_Rect.sizeDelta += new Vector2(0, (_height * num) + 15);
                _allItems = new List<CourseFiveWidget>();
                _allItems.Add(_itemPrefab);
                for (int i = 0; i < num; i++)
                {
                    var item = await CreateItem();
                    // If the page is disposed between clones, creation stops. _allItems keeps only
                    // the rows made so far.
                    if (IsDisposed)
                    {
                        break;
                    }
                    _allItems.Add(item);
                }
            }
        }

        /**
        * 创建单个item
        * */
        private async UniTask<CourseFiveWidget> CreateItem()
        {
            // Clones the template row under the scroll content and wraps it as a child widget. The
            // await completes at once, so each call finishes synchronously.
            GameObject itemObj = Object.Instantiate(_itemPrefab.gameObject, ContenObj.transform);
            var item = AddWidget<CourseFiveWidget>(itemObj.transform);
            await UniTask.CompletedTask;
            return item;
        }

        /// <summary>
        /// Async void, so callers cannot await it. The first call waits 0.22 s, builds the rows,
        /// and initializes them one every 10 ms, checking for disposal after each wait. Either path
        /// ends by closing the waiting UI.
        /// </summary>
        public override async void Init(GameProxy gameData)
        {
            _gameProxy = gameData;
            _isSelectAll = false;
            gameObject.SetActive(true);
            if (_selectedItems == null)
            {
                _selectedItems = new List<CourseItemWidget>();
            }
            else
            {
                _selectedItems.Clear();
            }

            if (_isInit)
            {
                _selectAllBtn.SelectedBtn(false);
                ReInitItems(true);
                AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            }
            else
            {
                _isInit = true;
                await UniTask.DelaySeconds(0.22f);
                if (IsDisposed) return;
                await CreateItems();
                if (IsDisposed) return;
                for (int i = 0; i < _allItems.Count; i++)
                {
                    // Each row receives its starting chapter index: row 0 gets 1, row 1 gets 4,
                    // row 2 gets 7, so each row covers three consecutive chapters.
                    _allItems[i].Init(i * 3 + 1, OnClickCourseItem, _gameProxy);
                    await UniTask.Delay(10);
                    if (IsDisposed) return;
                }
                AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            }
        }

        #endregion

        #region 按钮点击事件

        /**
        * 某一章节被选中
        * */
        private void OnClickCourseItem(CourseItemWidget item)
        {
            // Toggles a single item based on its own IsChoose flag. The Contains checks keep the
            // list free of duplicates when a click repeats a state the list already holds.
            if (_selectedItems == null)
            {
                _selectedItems = new List<CourseItemWidget>();
            }
            if (item.IsChoose)
            {
                if (_selectedItems.Contains(item))
                {
                    _selectedItems.Remove(item);
                }
                item.SetSelected(false);
            }
            else
            {
                if (!_selectedItems.Contains(item))
                {
                    _selectedItems.Add(item);
                }
                item.SetSelected(true);
            }
        }

        private void OnClickSelectAllBtn()
        {
            // The button shows the opposite of the current flag before the flag itself is flipped
            // below.
            _selectAllBtn.SelectedBtn(!_isSelectAll);
            int i;
            if (_isSelectAll)
            {
                _isSelectAll = false;
                _selectedItems.Clear();
                for (i = 0; i < _allItems.Count; i++)
                {
                    _allItems[i].Refresh(false);
                }
                
            }
            else
            {
                _isSelectAll = true;
                
                // VIP users get every non-null item that is either fully downloaded or not
                // downloaded; items in any other state are skipped. Non-VIP users can select only
                // the first item of the first row, under the same state test.
                if (_gameProxy.IsVip())
                {
                    for (int j = 0; j < _allItems.Count; j++)
                    {
                        foreach (var item in _allItems[j].Items)
                        {
                            if (item.isNull) continue;
                            if ((item.downloadState == ParentDownloadState.下载完成||item.downloadState ==  ParentDownloadState.未下载) && !_selectedItems.Contains(item))
                            {
                                _selectedItems.Add(item);
                            }
                        }
                    }
                }
                else
                {
                    var item = _allItems[0].Items[0];
                    if ((item.downloadState == ParentDownloadState.下载完成||item.downloadState ==  ParentDownloadState.未下载) && !_selectedItems.Contains(item))
                    {
                        _selectedItems.Add(item);
                    }
                }
               
                // 将选中的课程添加到待下载列表中
                for (i = 0; i < _selectedItems.Count; i++)
                {
                    var slectItem = _selectedItems[i];
                    if (slectItem.isNull || slectItem.downloadState == ParentDownloadState.下载完成)
                    {
                        _downloadList.Remove(slectItem);
                        continue;
                    }
                    _downloadSegment.AddRange(slectItem.segments);
                }
                RefreshItems(_selectedItems, true);
            }
        }

        /**刷新 item 是否被选中
        * */
        private void RefreshItems(List<CourseItemWidget> sList, bool select = false)
        {
            for (int i = 0; i < _allItems.Count; i++)
            {
                _allItems[i].Refresh(sList, select);
            }
        }

        /// <summary>
        /// 检查是否有选中的课程
        /// </summary>
        /// <returns></returns>
        private bool CheckCanDownload()
        {
            // False when the selection is null or empty, which blocks a download.
            if (_selectedItems == null || _selectedItems.Count <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查磁盘空间 网络连接
        /// </summary>
        /// <returns></returns>
        private bool IsNotDownload()
        {
            // Returns true when the download must be blocked, after showing the matching tip. Disk
            // space is checked first, so when both checks fail only the storage tip appears.
            if (Sys.Info.FreeDiskSpace <= 0)
            {
                Log.Error($"veldario 磁盘空间不足，剩余{Sys.Info.FreeDiskSpace}MB");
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

        /*
         * 下载按钮被点击
         */
        private async void OnClickDownloadBtn()
        {
            // 磁盘空间不足，弹窗
            if (CheckCanDownload() && !IsNotDownload())
            {
                // 等待窗口提示

                await AppCore.UI.ShowAsync(UIs.WndNativeWaiting).SuppressCancellationThrow();
                await UniTask.Delay(100).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }

                // Starts as a copy of the selection. Null or already-downloaded items are removed
                // from it in the loop.
                _downloadList = new List<CourseItemWidget>(_selectedItems);
                _downloadSegment.Clear();
                List<string> tempList = new List<string>();
                //先做下载列表，然后分批检查需要下载的segment
                for (int i = 0; i < _selectedItems.Count; i++)
                {
                    var item = _selectedItems[i];
                    if (item.isNull || item.downloadState == ParentDownloadState.下载完成)
                    {
                        _downloadList.Remove(item);
                        continue;
                    }
                    tempList.AddRange(_selectedItems[i].segments);
                    // tempList is deduplicated after every item. Once it holds more than 300
                    // distinct segments, it is sent for an update check, two frames pass, and it
                    // is emptied. For example, three items with 120 distinct segments each reach
                    // 360 after the third item, which flushes one batch. Anything left over is
                    // flushed after the loop.
                    tempList = tempList.Distinct().ToList();
                    _downloadSegment.AddRange(_selectedItems[i].segments);
                    if(tempList.Count > 300)
                    {
                        //检查是否需要更新
                        _segmentDownloadProxy.CheckNeedUpdateSegmentAll(tempList);
                        await UniTask.DelayFrame(2).SuppressCancellationThrow();
                        tempList.Clear();
                    }
                }
                if (tempList.Count > 0)
                {
                    //检查是否需要更新
                    _segmentDownloadProxy.CheckNeedUpdateSegmentAll(tempList);
                }
                // Deduplicated before the network check, so segments shared between chapters are
                // counted once. If DownloadNetworkCheck returns true, the download starts now;
                // otherwise the waiting UI is closed and the check's callback,
                // OpenNetVerification, takes over.
                _downloadSegment = _downloadSegment.Distinct().ToList();
                if (_networkStatus.DownloadNetworkCheck(_downloadSegment.ToArray(), OpenNetVerification))
                {
                    StartDownload();
                }
                else
                {
                    await AppCore.Facade.SendNotificationAsync("appcmd_close_waiting_ui").SuppressCancellationThrow();
                }
            }
        }

        private void OpenNetVerification()
        {
            // Sums the size of the deduplicated segments and shows it in a download verification
            // dialog. The dialog is opened with the course-specific command name for its response.
            var size = _segmentDownloadProxy.GetSegmentSize(_downloadSegment.ToArray());
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            AppCore.Facade.SendNotification("appcmd_open_download_verification", "parentcenterpagecmds_course_net_verification", size);
        }

        /// <summary>
        /// Starts the download that OpenNetVerification held back for confirmation.
        /// </summary>
        public override void VerificationDownloadSuccess()
        {
            StartDownload();
        }

        private void StartDownload()
        {
            // In preinstall mode, the waiting UI closes immediately and the segments go to the
            // global event proxy. PiDownloadSuc runs when that finishes. Otherwise the courses are
            // queued through NormalStartDownload.
            if (ChineseCharacterUtility.IsPreinstall())
            {
                AppCore.Facade.SendNotification("appcmd_close_waiting_ui_immediately");
                _globalEventProxy.DownloadSegment(GetDownloadSegments(), PiDownloadSuc);
            }
            else
            {
                NormalStartDownload();
            }
        }

        /// <summary>
        /// Concatenates the segments of _downloadList without removing duplicates. It does not read
        /// _downloadSegment.
        /// </summary>
        private string[] GetDownloadSegments()
        {
            var temp = new List<string>();
            for (int i = 0; i < _downloadList.Count; i++)
            {
                temp.AddRange(_downloadList[i].segments);
            }
            
            return temp.ToArray();
        }

        /// <summary>
        /// Reinitializes all rows with false, the same way the queued path does after it starts.
        /// </summary>
        private void PiDownloadSuc()
        {
            ReInitItems(false);
        }

        /*
         * 处理下载
         */
        private async void NormalStartDownload()
        {

            // Queues the courses, announces the start, and resets the selection. It then marks the
            // rows as waiting and reinitializes them. The 0.5 s wait only delays closing the
            // waiting UI.
            _parentCenterProxy.AddCourseQueue(_downloadList);

            AppCore.Facade.SendNotification("parentcenterpagecmds_start_download");
            _isSelectAll = false;
            _selectAllBtn.SelectedBtn(false);
            _selectedItems.Clear();
            ChangeWaitDownloadState(_downloadList);
            ReInitItems(false);
            // 等0.5秒，等待文件请求，请求完成下载
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.5)).SuppressCancellationThrow();
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
        }

        /**
        * 清除缓存被点击
        * */
        private void OnClickClearCacheBtn()
        {
            // An empty selection does nothing. Otherwise a confirmation tip is shown under the
            // parentcenterpagecmds_clear_verify_confirm command.
            if(_selectedItems?.Count <= 0)
            {
                return;
            }
            AppCore.Facade.SendNotification("appcmd_show_message_tip", "parentcenterpagecmds_clear_verify_confirm", "确认清除缓存?");
        }

        //确认清除
        public override async void VerifyClearConfirm()
        {
            // 等待窗口提示
            base.VerifyClearConfirm();

            await AppCore.Facade.SendNotificationAsync("appcmd_open_waiting_ui", "正在清除缓存...").SuppressCancellationThrow();
            //如果有正在下载中的，先让他先停止下载。
            await UniTask.Delay(10, cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            // The stop and cancel notifications are each followed by a 100 ms wait, so the segment
            // deletion below begins only after both have been sent.
            _parentCenterProxy.StopDownload();
            AppCore.Facade.SendNotification("parentcenterpagecmds_stop_download");
            await UniTask.Delay(100, cancellationToken: Token).SuppressCancellationThrow();
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_cancel_download");
            await UniTask.Delay(100, cancellationToken: Token).SuppressCancellationThrow();
            for (int i = 0; i < _selectedItems.Count; i++)
            {
                if (_selectedItems[i].isNull)
                {
                    continue;
                }
                // Deletes every segment between the item's min and max checkpoints from both the
                // asset store and the segment download records. The last argument is true only
                // when the selection was not made through select-all.
                var tempSegments = _parentCenterProxy.GetChapterDeleteSegment(_selectedItems[i].minCheckpoint, _selectedItems[i].maxCheckpoint, !_isSelectAll);
                _assetUtilityProxy.DeleteSegments(tempSegments);
                _segmentDownloadProxy.DeleteSegments(tempSegments);
                // Ten frames pass between items, and the loop returns early if the page is
                // disposed meanwhile.
                await UniTask.DelayFrame(10, cancellationToken: Token).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
            }

            // Resets all selection state and fully reinitializes the rows to reflect the deleted
            // segments.
            _isSelectAll = false;
            _selectAllBtn.SelectedBtn(false);
            _selectedItems?.Clear();
            ReInitItems(true);
            
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.5), cancellationToken: Token).SuppressCancellationThrow();
            await AppCore.Facade.SendNotificationAsync("appcmd_close_waiting_ui").SuppressCancellationThrow();
        }

        #endregion

        //重新初始化所有的cell
        private void ReInitItems(bool total)
        {
            // total is true after Init and after clearing, and false after a download starts.
            for (int i = 0; i < _allItems.Count; i++)
            {
                _allItems[i].ReInit(total);
            }
        }

        //更新等待下载的状态
        private void ChangeWaitDownloadState(List<CourseItemWidget> dList)
        {
            // Each row receives the whole download list and updates whichever of its items appear
            // in it.
            for (int i = 0; i < _allItems.Count; i++)
            {
                _allItems[i].UpdateWaitDownloadState(dList);
            }
        }
    }
}
