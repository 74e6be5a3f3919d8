/*
 * Shows one course tile for a chapter, with the chapter's checkpoint range as text. VIP users and
 * chapters up to 1 get the normal state; all others get the no-pay state and keep downloadState at
 * None. The normal state caches the chapter's asset segments and checks them against local
 * storage, which sets ParentDownloadState.下载完成 or 未下载. A not-downloaded tile that
 * ParentCenterProxy already has in its queue then moves to 等待下载. Outside calls to
 * UpdateDownloadPress and DownloadComplete drive the tile through 下载中 to 下载完成, or back through
 * ReInit if the download fails.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class CourseItemWidget : BaseWidget
    {
        public Button Item_Button { get; private set; }
        
        public GameObject NormalObj { get; private set; }
        public GameObject NormalIndex { get; private set; }
        public TextMeshProUGUI NormalIndex_Text { get; private set; }
        public GameObject SelectedObj { get; private set; }
        
        public GameObject NoPayObj { get; private set; }
        public GameObject NoPayIndex { get; private set; }
        public TextMeshProUGUI NoPayIndex_Text { get; private set; }
        
        public GameObject DownloadTipObj { get; private set; }

        private ItemPressWidget _downloadWidget;
        
        public int chapter;
        public int minCheckpoint;
        public int maxCheckpoint;
        /// <summary>
        /// Cached on the first ShowNormalState after each Init; Init clears it so another
        /// chapter gets its own list.
        /// </summary>
        public string[] segments;
        
        private Action<CourseItemWidget> _onClickCallback;
        private GameProxy _gameProxy;
        private bool _isChoose;
        public bool IsChoose => _isChoose;
        /// <summary>
        /// This is set by CourseFiveWidget for slots past the maximum chapter. ReInit, SetSelected
        /// and OnClickItem do nothing while it is true, and Init resets it to false.
        /// </summary>
        public bool isNull = false;
        
        /// <summary>
        /// The state stays None while the tile shows the no-pay state, and OnClickItem treats None
        /// as locked content.
        /// </summary>
        public ParentDownloadState downloadState;

        private ParentCenterProxy _parentCenterProxy;
        private ConfigProxy _configProxy;

        protected CourseItemWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            _parentCenterProxy = AppCore.Facade.GetProxy<ParentCenterProxy>(ParentCenterProxy.NAME);
            // ConfigProxy is fetched under the key "CommonProxy", the same key CourseFiveWidget
            // uses for maxChapter.
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");

            // DownloadTipObj must already have been found by InitFinder, or this throws.
            _downloadWidget = AddWidget<ItemPressWidget>(DownloadTipObj.transform);

            Item_Button.onClick.AddListener(OnClickItem);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            Item_Button.onClick.RemoveAllListeners();
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Item_Button=transform.GetComponent<Button>();
            
            NormalObj = BaseView.FindObject("normalTip", transform);
            NormalIndex = BaseView.FindObject("normalTip/课程号", transform);
            NormalIndex_Text = NormalIndex.GetComponent<TextMeshProUGUI>();
            SelectedObj = BaseView.FindObject("normalTip/选中", transform);
            
            NoPayObj = BaseView.FindObject("noPay", transform);
            NoPayIndex = BaseView.FindObject("noPay/课程号", transform);
            NoPayIndex_Text = NoPayIndex.GetComponent<TextMeshProUGUI>();
            
            DownloadTipObj = BaseView.FindObject("noDownload", transform);
        }

        public void SetOnClickCallback(Action<CourseItemWidget> clickAction)
        {
            _onClickCallback = clickAction;
        }

        public void Init(int chapter, GameProxy gameProxy)
        {
            isNull = false;
            this.chapter = chapter;
            segments = null;
            // The checkpoint bounds are computed once per Init and are reused by both state
            // displays and by the asset lookup in ShowNormalState.
            minCheckpoint = _configProxy.GetChapterMinCheckpoint(chapter);
            maxCheckpoint = _configProxy.GetChapterMaxCheckpoint(chapter);
            
            _downloadWidget.Reset();
            
            _gameProxy = gameProxy;

            downloadState = ParentDownloadState.None;
            // For example, chapter 1 for a non-VIP user shows the normal state, and chapter 2 for
            // the same user shows the no-pay state.
            if (_gameProxy.IsVip() || chapter <= 1)
            {
                ShowNormalState();
            }
            else
            {
                ShowNoPayState();
            }
        }
        
        /// <summary>
        /// With total true, every tile that is not isNull is rebuilt from scratch. With total
        /// false, only a selected tile that is not waiting or downloading is rebuilt, which is how
        /// a finished selection gets cleared.
        /// </summary>
        public void ReInit(bool total = true)
        {
            if (isNull)
            {
                return;
            }
            
            if (!total)
            {
                // Example: a selected tile in state 下载完成 is reset. An unselected tile, or a tile
                // in 等待下载, is left untouched.
                if (downloadState == ParentDownloadState.下载中 || downloadState == ParentDownloadState.等待下载 || !_isChoose)
                {
                    return;
                }
            }
            
            _downloadWidget.Reset();
            // The selection is cleared before ShowNormalState runs, so that method hides
            // SelectedObj.
            _isChoose = false;
            
            downloadState = ParentDownloadState.None;
            if (_gameProxy.IsVip() || chapter <= 1)
            {
                ShowNormalState();
            }
            else
            {
                ShowNoPayState();
            }
        }

        /// <summary>
        /// Selection is refused while a download is queued or running, so a tile in progress cannot
        /// be selected again. Passing isRefreshState reruns ShowNormalState, which rechecks the
        /// local assets using the cached segments.
        /// </summary>
        public void SetSelected(bool isSelect, bool isRefreshState = false)
        {
            if (isNull)
            {
                return;
            }
            if (downloadState == ParentDownloadState.下载中 || downloadState == ParentDownloadState.等待下载)
            {
                return;
            }
            _isChoose = isSelect;
            SelectedObj.SetActive(isSelect);
            if (isRefreshState)
            {
                ShowNormalState();
            }
        }

        private void ShowNoPayState()
        {
            NormalObj.SetActive(false);
            // The "000" format pads each bound to three digits. For example, 1 and 20 become
            // "001-020".
            NoPayIndex_Text.text = minCheckpoint.ToString("000") + "-" + maxCheckpoint.ToString("000");
            NoPayObj.SetActive(true);

            // downloadState is not changed here, so it keeps the None value set by Init or ReInit.
            _downloadWidget.InitCourse(chapter, false, false);
        }
        
        private void ShowNormalState()
        {
            NoPayObj.SetActive(false);
            NormalIndex_Text.text = minCheckpoint.ToString("000") + "-" + maxCheckpoint.ToString("000");
            SelectedObj.SetActive(_isChoose);
            NormalObj.SetActive(true);

            // The lookup runs once per Init, because Init sets segments to null. Later calls from
            // ReInit or SetSelected reuse the cached array.
            if (segments == null)
            {
                segments = _parentCenterProxy.GetChapterAsset(chapter, minCheckpoint, maxCheckpoint);
            }
            
            if (!_parentCenterProxy.CheckChapterAssetsExist(segments))
            {
                downloadState = ParentDownloadState.未下载;
                _downloadWidget.InitCourse(chapter, true, true);
            }
            else
            {
                downloadState = ParentDownloadState.下载完成;
                _downloadWidget.InitCourse(chapter, false, true);
            }

            // Only a tile whose assets are missing is checked against the download queue. Finished
            // tiles stay in 下载完成.
            if (downloadState == ParentDownloadState.未下载)
            {
                UpdateState();
            }
        }

        public void UpdateState()
        {
            // Nothing changes unless ParentCenterProxy reports that this tile is already queued.
            if (!_parentCenterProxy.CheckCourseInQueue(this))
            {
                return;
            }
            
            UpdateWaitDownloadState();
        }

        /// <summary>
        /// The selection is always cleared, but the state changes only from 未下载 to 等待下载. A finished
        /// tile therefore stays 下载完成 even when it is in the list.
        /// </summary>
        public void UpdateWaitDownloadState()
        {
            SelectedObj.SetActive(false);
            _isChoose = false;
            if (downloadState == ParentDownloadState.未下载)
            {
                downloadState = ParentDownloadState.等待下载;
                _downloadWidget.UpdateWaitDownloadState();
            }
        }

        public void UpdateDownloadPress(float value)
        {
            _downloadWidget.UpdateDownloadPress(value);
            // Any progress report sets 下载中, which blocks selection and clicks until
            // DownloadComplete is called.
            downloadState = ParentDownloadState.下载中;
        }

        public void DownloadComplete(bool suc)
        {
            if (suc)
            {
                _downloadWidget.DownloadComplete();
                downloadState = ParentDownloadState.下载完成;
            }
            else
            {
                // On failure, a full ReInit clears the overlay and selection and reruns the local
                // asset check.
                ReInit();
            }
        }
        
        private void OnClickItem()
        {
            if (isNull)
            {
                return;
            }
            
            // A state of None means the no-pay display, so the VIP window opens. VIP status is
            // also checked again for chapters above 1, because it may have changed since Init.
            if (downloadState == ParentDownloadState.None || (!_gameProxy.IsVip() && chapter > 1))
            {
                AppCore.Facade.SendNotification(AppCmd.OPEN_VIP_WINDOW, MemberSource.家长中心_离线缓存);
                return;
            }
            if (downloadState == ParentDownloadState.下载中 || downloadState == ParentDownloadState.等待下载)
            {
                return;
            }

            // The tile does not toggle itself. The owner's callback decides the selection and
            // calls SetSelected.
            _onClickCallback?.Invoke(this);
        }
    }
}
