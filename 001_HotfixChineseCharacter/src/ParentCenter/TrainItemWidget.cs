/*
 * Drives one training tile: a game name, a selection mark, a no-pay overlay and a download
 * indicator, tracking the download state of the segment behind the tile's training type. Init and
 * RefreshItem decide whether the tile is usable (VIP or free content). ShowNormalState then asks
 * SegmentDownloadProxy whether the segment still needs downloading and, if so, asks
 * ParentCenterProxy whether the tile is queued, so it can show as waiting. UpdateDownloadPress and
 * DownloadComplete carry the tile through 下载中 to 下载完成, or reset it on failure. Taps reach the
 * row's callback only for idle tiles. A completed tile, or a locked tile with no logged-in
 * account, opens the VIP window instead.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Download;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class TrainItemWidget : BaseWidget
    {
        public Button Item_Button { get; private set; }
        
        public GameObject TitleObj { get; private set; }

        public TextMeshProUGUI Title_Text { get; private set; }
        
        public RectTransform Title_Rect { get; private set; }

        public GameObject SelectedObj { get; private set; }

        public GameObject DownloadObj { get; private set; }

        public GameObject NoPayObj { get; private set; }

        /// <summary>
        /// Reflects _isChoose, which Selected sets and every reset or wait transition clears.
        /// </summary>
        public bool IsChoose => _isChoose;

        private ItemPressWidget _downloadWidget;
        private Action<TrainItemWidget> _onClickCallback;

        private GameProxy _gameProxy;
        private ParentCenterProxy _parentCenterProxy;
        private SegmentDownloadProxy _segmentDownloadProxy;
        
        private bool _isChoose = false;
        
        /// <summary>
        /// States used here: None, 未下载, 等待下载, 下载中 and 下载完成. The row reads this field to skip busy
        /// tiles.
        /// </summary>
        public ParentDownloadState downloadState;
        
        public bool isFreeItem;
    
        public TrainingItemType itemType;
        
        /// <summary>
        /// Filled by ShowNormalState with the single segment for itemType, so GetDeleteSegment
        /// needs that method to have run first.
        /// </summary>
        public string[] segments;
        
        private TrainingGameInfo _info;
        
        /// <summary>
        /// Set by HideItem and cleared by Init, so a hidden tile ignores every refresh, selection
        /// and tap until it is initialized again.
        /// </summary>
        public bool isNull = false;

        protected TrainItemWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Item_Button = transform.GetComponent<Button>();
            TitleObj = BaseView.FindObject("标题/Title", transform);
            Title_Text = TitleObj.GetComponent<TextMeshProUGUI>();
            Title_Rect = TitleObj.GetComponent<RectTransform>();
            SelectedObj = BaseView.FindObject("normalTip/选中", transform);
            DownloadObj = BaseView.FindObject("noDownload", transform);
            NoPayObj = BaseView.FindObject("noPay", transform);
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            _parentCenterProxy = AppCore.Facade.GetProxy<ParentCenterProxy>("ParentCenterProxy");
            _segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _downloadWidget = this.AddWidget<ItemPressWidget>(DownloadObj.transform);
            // The listener is added once here and removed in OnDispose. Init can be called many
            // times without adding more.
            Item_Button.onClick.AddListener(OnClickItem);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Item_Button.onClick.RemoveAllListeners();
        }

        public void Init(TrainingGameInfo info,GameProxy gameData)
        {
            _info = info;
            isNull = false;
            itemType = info.itemType;
            _gameProxy = gameData;
            // Download state and indicator are cleared before the tile's new game is evaluated, so
            // nothing carries over from the previous data.
            downloadState = ParentDownloadState.None;
            _downloadWidget.Reset();
            Title_Text.text = _info.data.CName;
            int size = Title_Text.text.Length;
            // The width grows by 23 for each character past the first; a three-character name adds
            // 46.
            Title_Rect.sizeDelta += new Vector2((size - 1) * 23, 0f);
            // Cached here and in RefreshItem. ReInit reuses the cached value, so a change in VIP
            // status shows only after RefreshItem.
            isFreeItem = ItemIsFree();
            if (isFreeItem)
            {
                ShowNormalState();
            }
            else
            {
                ShowNoPayState();
            }
            gameObject.SetActive(true);
        }

        private bool ItemIsFree()
        {
            // A VIP account unlocks every tile, whatever the game's own IsFree flag says.
            if (_gameProxy.IsVip())
            {
                return true;
            }

            return _info.data.IsFree;
        }

        public void ReInit(bool total = true)
        {
            if (isNull)
            {
                return;
            }
            // Partial reset: tiles that are downloading, waiting or not chosen keep their state
            // and return here. Only a chosen, idle tile is cleared.
            if (!total)
            {
                if (downloadState == ParentDownloadState.下载中 ||
                    downloadState == ParentDownloadState.等待下载|| !_isChoose)
                {
                    return;
                }
            }
            
            // From here the tile is fully reset, even when a download was in progress, and the
            // indicator is redrawn from scratch.
            downloadState = ParentDownloadState.None;
            _downloadWidget.Reset();
            _isChoose = false;
            if (isFreeItem)
            {
                ShowNormalState();
            }
            else
            {
                ShowNoPayState();
            }
        }

        /// <summary>
        /// Unlike ReInit, this re-evaluates isFreeItem and has no partial mode; it still skips
        /// hidden tiles.
        /// </summary>
        public void RefreshItem()
        {
            if (isNull)
            {
                return;
            }
            downloadState = ParentDownloadState.None;
            _downloadWidget.Reset();
            _isChoose = false;
            isFreeItem = ItemIsFree();
            if (isFreeItem)
            {
                ShowNormalState();
            }
            else
            {
                ShowNoPayState();
            }
        }

        public void HideItem()
        {
            isNull = true;
            gameObject.SetActive(false);
        }

        public void SetOnClickCallback(Action<TrainItemWidget> callback)
        {
            _onClickCallback = callback;
        }

        public void Selected(bool select, bool refreshState = false)
        {
            if (isNull)
            {
                return;
            }
            // Busy tiles cannot be chosen or cleared, which keeps them out of any new selection.
            if (downloadState == ParentDownloadState.下载中 ||
                downloadState == ParentDownloadState.等待下载)
            {
                return;
            }
            
            // Redrawing first may find the tile queued and move it to 等待下载. In that case the
            // selection below is not applied.
            if (refreshState)
            {
                if (isFreeItem) ShowNormalState(); else ShowNoPayState();
                if (downloadState == ParentDownloadState.等待下载) return;
            }
            _isChoose = select;
            SelectedObj.SetActive(select);
        }

        private void ShowNoPayState()
        {
            ChangePayState(true);
            _downloadWidget.InitTrainingData( false, false);
        }

        private void ChangePayState(bool pay)
        {
            NoPayObj.SetActive(pay);
        }

        private void ShowNormalState()
        {
            ChangePayState(false);
            SelectedObj.SetActive(false);
            // The tile maps its training type to one segment name, which decides both its download
            // check and what it deletes.
            string segmentName = _parentCenterProxy.GetTrainSegment(itemType);
            segments = new[] {segmentName};
            // A true result means the segment still has to be fetched (未下载); a false result means
            // it is already present (下载完成).
            if (_segmentDownloadProxy.CheckNeedUpdateSegment(segmentName,false))
            {
                downloadState = ParentDownloadState.未下载;
                _downloadWidget.InitTrainingData( true, true);
            }
            else
            {
                downloadState = ParentDownloadState.下载完成;
                _downloadWidget.InitTrainingData( false, true);
            }

            // Only tiles not yet downloaded are checked against the download queue.
            if (downloadState == ParentDownloadState.未下载)
            {
                UpdateState();
            }
        }

        public void UpdateState()
        {
            // Only tiles that ParentCenterProxy reports as queued switch to waiting.
            if (!_parentCenterProxy.CheckTrainInQueue(this))
            {
                return;
            }
            UpdateWaitDownloadState();
        }

        public void UpdateWaitDownloadState()
        {
            SelectedObj.SetActive(false);
            _isChoose = false;
            // The selection is cleared in every case, but the state changes only from 未下载, so a
            // finished or running download is not moved back to waiting.
            if (downloadState == ParentDownloadState.未下载)
            {
                downloadState = ParentDownloadState.等待下载;
                _downloadWidget.UpdateWaitDownloadState();
            }
        }

        public void UpdateDownloadPress(float value)
        {
            _downloadWidget.UpdateDownloadPress(value);
            // Each progress report marks the tile as 下载中, which blocks selection, partial resets
            // and taps until completion.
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
                // On failure a full reset runs ShowNormalState again, which re-checks the segment
                // and the queue.
                ReInit();
            }
        }

        private void OnClickItem()
        {
            if (isNull)
            {
                return;
            }
            // Completed tiles, and locked tiles when no account is logged in, open the VIP window
            // with this page as the source instead of being selected.
            if (downloadState == ParentDownloadState.下载完成 ||
                (!isFreeItem && !_gameProxy.IsLoginAccount()))
            {
                AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.家长中心_离线缓存);
                return;
            }
            if (downloadState == ParentDownloadState.下载中 ||
                downloadState == ParentDownloadState.等待下载)
            {
                return;
            }

            // Only shown, idle tiles reach here, and those tiles hand themselves to the row's
            // callback.
            _onClickCallback?.Invoke(this);
        }

        public List<string> GetDeleteSegment()
        {
            List<string> deleteSeg = new List<string>();
            for (int i = 0; i < segments.Length; i++)
            {
                // The segment named "spritetraincommon" is never returned, so clearing a tile's
                // data keeps it.
                if (segments[i] == "spritetraincommon")
                {
                    continue;   
                }
                deleteSeg.Add(segments[i]);
            }

            return deleteSeg;
        }
    }
}
