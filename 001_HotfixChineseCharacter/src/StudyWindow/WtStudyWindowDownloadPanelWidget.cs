/*
 * Shows a download panel for the word on the study page and sets isDownload once that word no
 * longer needs fetching. When the word's segment still needs an update, the panel stays visible
 * and either starts downloading at once on Wi-Fi or waits for a tap. When nothing is left to
 * fetch, the panel hides itself. RefreshPanel is the entry point for each new word: it resets
 * state, stores the word's segment plus "wordtable" in _segments, then calls ContinueDownload.
 * StartDownload gives the button its busy look and hands the segments either to GlobalEventProxy
 * or to SegmentDownloadWidget plus a notification, and both paths report back through
 * OnFinishDownload.
 */
using Babybus;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.WordTable;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    public class WtStudyWindowDownloadPanelWidget : BaseWidget
    {
        /// <summary>
        /// 是否下载
        /// </summary>
        public bool isDownload = false;

        /// <summary>
        /// 当前页面显示的字
        /// </summary>
        private string _word;
        
        /// <summary>
        /// Segments fetched together: the word's own segment followed by "wordtable". This stays
        /// null until the first RefreshPanel, and ContinueDownload does nothing while it is null.
        /// </summary>
        private string[] _segments;
        /// <summary>
        /// The word's own segment alone. Whether it still needs an update decides if the panel is
        /// shown and when isDownload becomes true.
        /// </summary>
        private string _seg;
        
        private SegmentProxy _segmentProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private SegmentDownloadProxy _downloadProxy;

        private SegmentDownloadWidget _downloadWidget;
        
        private Button _button;
        /// <summary>
        /// _downloadingIcon and _downloadIcon are children of _button. Setting their scale to one
        /// or zero decides which of them is visible.
        /// </summary>
        private Transform _downloadingIcon;
        private Transform _downloadIcon;
        
        protected override void Initialize()
        {
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");

            _downloadWidget = AddWidget<SegmentDownloadWidget>(transform);
            // When the panel is hidden, OnDisable resets the spinner and the button.
            gameObject.HandleOnDisableEvent(OnDisable);
            // Uses _button, so InitFinder must already have assigned it.
            _button.onClick.AddListener(OnClickButton);
        }

        protected override void OnDispose()
        {
            // Removes the listener and the disable hook that Initialize added.
            _button.onClick.RemoveAllListeners();
            gameObject.UnHandleOnDisableEvent(OnDisable);
        }
        
        private void OnDisable()
        {
            StopDownload();
        }

        /// <summary>
        /// Clears isDownload and resets the visuals before working out the segments, so a busy
        /// button from the previous word does not carry over.
        /// </summary>
        public void RefreshPanel(string word)
        {
            _word = word;
            isDownload = false;
            
            StopDownload();
            
            _seg = _segmentProxy.GetTargetWordSegmentName(word);
            _segments = new string[] { _segmentProxy.GetTargetWordSegmentName(_word), "wordtable"};

            ContinueDownload();
        }

        public void ContinueDownload()
        {
            if (_segments == null)
            {
                return;
            }
            
            // When CheckNeedUpdateSegment returns false, the segment needs no update. The word
            // then counts as downloaded and the panel is hidden.
            if (!_downloadProxy.CheckNeedUpdateSegment(_seg, false))
            {
                isDownload = true;
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }

                return;
            }

            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            
            // Only Wi-Fi starts the download automatically. On any other status the button is left
            // idle, and a tap goes through OnClickButton.
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Wifi)
            {
                StartDownload();
            }
            else
            {
                ResetButton();
            }
        }

        public void StartDownload()
        {
            // When FreeDiskSpace is 5 or below, a tip is shown and the button is left usable; no
            // download starts.
            if (XPI.Sys.Info.FreeDiskSpace <= 5)
            {
                AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.设备空间不足);
                ResetButton();
                return;
            }
            
            var wordTableProxy = AppCore.Facade.GetProxy<WordTableProxy>("WordTableProxy");
            wordTableProxy?.SetNeedShowDownloadAllTips(true);

            // Busy look: the in-progress icon is shown, the download icon is hidden and the button
            // is disabled, so further taps cannot start the download again. ResetButton reverses
            // all three.
            _downloadingIcon.transform.localScale = Vector3.one;
            _downloadIcon.transform.localScale = Vector3.zero;
            _button.interactable = false;
            
            if (ChineseCharacterUtility.IsPreinstall())
            {
                // Preinstall path: OnFinishDownload is the completion callback, and StopDownload
                // is passed as the last callback, which restores the idle visuals.
                AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy").DownloadSegment(_segments, OnFinishDownload, null, StopDownload);
            }
            else
            {
                NormalStartDownload();
            }
        }

        public void NormalStartDownload()
        {
            // Adds -360 degrees on Z every 0.4 s and loops forever at constant speed. SetLink ties
            // the tween to the download icon's GameObject, and ResetDownloadingIcon kills it.
            _downloadingIcon
                .DOLocalRotate(new Vector3(0, 0, -360), 0.4f, RotateMode.LocalAxisAdd)
                .SetLoops(-1).SetLink(_downloadIcon.gameObject).SetEase(Ease.Linear);
            // The widget reports completion or failure through OnFinishDownload, and the
            // notification carries _segments together with false.
            _downloadWidget.Init(_segments, null, null, OnFinishDownload, null);
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment_with_tip", _segments, false);
        }

        private void OnFinishDownload(System.Exception exception)
        {
            // Callbacks can arrive after the panel was destroyed or hidden in the hierarchy; in
            // that case nothing changes.
            if (gameObject == null)
            {
                return;
            }

            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            if (exception == null)
            {
                // Success counts only if the word's segment no longer needs an update. Otherwise
                // the code falls through to ResetButton, so the user can tap again.
                if (_seg != null && !_downloadProxy.CheckNeedUpdateSegment(_seg, false))
                {
                    // 下载后仍然不在下载队列里面。说明可能是全部下载完的回调。或者是某个下载小节出现了问题
                    isDownload = true;
                    if (gameObject.activeSelf)
                    {
                        gameObject.SetActive(false);
                    }
                    
                    ResetDownloadingIcon();

                    // 汉字工场-汉子学习（第三层界面），单个字下载完成
                    AppCore.Facade.SendNotification("wordtablecmds_download_study_window_success", _word);
                }
            }
            else
            {
                if (_segments != null && _downloadProxy.IsDownloading(_segments))
                {
                    // 下载报错，但仍然存在下载队列里面被自动继续下载，不重置按钮和ICON
                    return;
                }
                
                // The segments are no longer queued, so the failure is final: stop the spinner and
                // re-enable the button below.
                ResetDownloadingIcon();
            }

            // Runs after a success and after a final failure, so the button can be tapped again.
            ResetButton();
        }

        private void OnClickButton()
        {
            // Disconnected: show the no-network tip and do nothing else.
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
                return;
            }

            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.MobileNetwork)
            {
                var segments = new string[] { _segmentProxy.GetTargetWordSegmentName(_word), "wordtable"};
                // DownloadNetworkCheck returns whether to start now. The callback it receives
                // opens a verification prompt showing the combined size of both segments.
                if (_networkStatusProxy.DownloadNetworkCheck(segments, () =>
                    {
                        var size = _downloadProxy.GetSegmentSize(segments);
                        AppCore.Facade.SendNotification("appcmd_open_download_verification",
                            "wordtablecmds_download_study_window_verify", size);
                    }))
                {
                    StartDownload();
                }
            }
            else
            {
                // Wi-Fi and any other status that is not disconnected start the download directly.
                StartDownload();
            }
        }

        /// <summary>
        /// Resets only the visuals; it does not call the download proxies.
        /// </summary>
        public void StopDownload()
        {
            ResetDownloadingIcon();
            ResetButton();
        }

        private void ResetDownloadingIcon()
        {
            // Stops the spinning tween and puts the icon back at zero rotation.
            _downloadingIcon.DOKill();
            _downloadingIcon.localEulerAngles = Vector3.zero;
        }

        private void ResetButton()
        {
            // Idle look: the in-progress icon is hidden, the download icon is shown and the button
            // is enabled.
            _downloadingIcon.transform.localScale = Vector3.zero;
            _downloadIcon.transform.localScale = Vector3.one;
            _button.interactable = true;
        }

        #region GAMECIDE

        protected WtStudyWindowDownloadPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            // The button is looked up under this widget, and both icons are looked up under the
            // button.
            _button = BaseView.FindObject("下载按钮", transform).GetComponent<Button>();
            _downloadingIcon = BaseView.FindObject("进行中", _button.transform).transform;
            _downloadIcon = BaseView.FindObject("下载", _button.transform).transform;
        }

        #endregion
    }
}
