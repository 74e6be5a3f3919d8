/*
 * Runs the full-screen map download window. When shown, it reads the map number from the view
 * data, mutes audio, starts a segment download through SegmentDownloadWidget and the download
 * command, and mirrors progress on a fill bar and percent text. Analytics start and finish events
 * bracket the download. On success it loads that map's scene. On failure, the return button or
 * escape, it hides the window, unmutes audio and may ask for the map to be reopened. Proxies
 * fetched in OnInitData and the widget added in OnRegistered are used by OnShowed and
 * StartDownload.
 */
using System;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 下载全部内容界面
    /// </summary>
    public class UI_Frm_DownloadFullMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_DownloadFullMediator";
        private readonly UI_Frm_DownloadFullView _view;
        private NetworkStatusProxy _networkStatusProxy;
        private SegmentDownloadProxy _downloadProxy;
        private SegmentProxy _segmentProxy;
        private Tweener _tweener;
        /// <summary>
        /// Map number taken from the first entry of the view data; map 1 selects the built-in
        /// storymap01 scene in LoadMap.
        /// </summary>
        private int _downloadMap;
        private string[] _segments;
        private AssetUtilityProxy _assetUtility;
        private SharjahEventProxy _sharjahEventProxy;
        /// <summary>
        /// Real time at which StartDownload began, used to report the whole seconds the download
        /// took.
        /// </summary>
        private float _startDownloadTimer;
        /// <summary>
        /// Optional second view-data entry; when it is true, leaving the window asks for the map to
        /// be reopened.
        /// </summary>
        private bool _isNeedRefresh;
        private SegmentDownloadWidget _downloadWidget;

        public UI_Frm_DownloadFullMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_DownloadFullView;
        }

        /// <summary>
        /// Returns no notice names, and HandleNotices is empty, so this mediator acts only on its
        /// own button, the escape key and the download callbacks.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _assetUtility = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            _view.ReturnBtn_Button.onClick.AddListener(OnClickReturnBtn);

            // StartDownload calls Init on this widget, so the widget must already be in place.
            _downloadWidget = AddWidget<SegmentDownloadWidget>(_view.transform);
        }
        
        /// <summary>
        /// Unmutes audio again and drops the escape handler, so neither outlives the window.
        /// </summary>
        protected override void OnRemoved()
        {
            _view.ReturnBtn_Button.onClick.RemoveAllListeners();
            
            SendNotification("audioplaymanagercmds_unmute_all");
            
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        public override void OnShowed()
        {
            SendNotification("appcmd_close_waiting_ui");
            
            // These casts throw if data[0] is not a boxed int or data[1] is not a boxed bool; the
            // second entry may be absent.
            _downloadMap = (int)_view.data[0];
            
            _isNeedRefresh = false;
            if (_view.data.Length > 1)
            {
                _isNeedRefresh = (bool)_view.data[1];
            }

            OnDownloadProgress(0);
            // Bobs the map picture to local Y 120 over one second, yoyo, looping forever; SetLink
            // ties the tween to Map so DOTween kills it if Map is destroyed.
            _tweener = _view.Map.transform.DOLocalMoveY(120, 1).SetLoops(-1, LoopType.Yoyo).SetLink(_view.Map);

            // When offline, the window closes at once and may ask for the map to be reopened; on
            // this path audio is never muted and escape is never registered.
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                Hide();
                if(_isNeedRefresh)
                {
                    SendNotification("appcmd_open_map",_isNeedRefresh);
                }
                return;
            }
            
            SendNotification("audioplaymanagercmds_mute_all");
            SendNotification("appcmd_open_map_download_view");
            SendNotification("appcmd_hide_guide");

            StartDownload();

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private void StartDownload()
        {
            _startDownloadTimer = Time.realtimeSinceStartup;
            _sharjahEventProxy.SendStartDownload(SharjahEventProxy.DownloadModule.地图, SharjahEventProxy.DownloadTimingType.手动下载);
            _segments = _segmentProxy.GetStoryMapSegment(_downloadMap, true);
            // The widget gets the progress and finish callbacks before the download notification
            // is sent, so they are wired when the download begins.
            _downloadWidget.Init(_segments,
                null,
                OnDownloadProgress,
                OnFinishDownload,
                null);
            
            SendNotification("segmentdownloadmanagecmds_download_segment",_segments);
        }

        private void OnDownloadProgress(float value)
        {
            _view.Fill_Image.fillAmount = value;
            // value runs from 0 to 1; for example, 0.456 fills 45.6% of the bar and shows "46",
            // because f0 rounds to no decimals.
            _view.Progress_TextMeshProUGUI.text = (value * 100).ToString("f0");
        }

        private void OnFinishDownload(Exception exception)
        {
            // Elapsed seconds are truncated, so 12.8 s is reported as 12.
            int time = (int)(Time.realtimeSinceStartup - _startDownloadTimer);
            if (exception == null)
            {
                _sharjahEventProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.地图, SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.成功,time);
                LoadMap();
            }
            else
            {
                _sharjahEventProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.地图, SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.失败,time,exception.Message);
                // On failure the tip audio stops, a toast appears if GetDownloadExTip returns a
                // tip, and the window closes through the return-button path.
                SendNotification("segmentdownloadmanagecmds_stop_tip_audio");
                var tip = ChineseCharacterUtility.GetDownloadExTip(exception);
                if (tip != null)
                    SendNotification("appcmd_skip_show_toast", tip);
                OnClickReturnBtn();
            }
        }

        private void LoadMap()
        {
            // Map 1 skips segment naming and loads storymap01 directly.
            if (_downloadMap == 1)
            {
                _assetUtility.LoadDefaultScene("storymap01/storymap01.unity");
                return;
            }
            var segName = _segmentProxy.GetMapSegmentName(_downloadMap);
            // For the segment name storymap03, the target is storymap03.seg/storymap03.unity.
            var targetName = $"{segName}.seg/{segName}.unity";
            // When the asset utility already targets this scene, the scene is loaded without
            // unloading the segment catalog; otherwise LoadScene loads it with its segment and
            // gets LoadResult as its final callback.
            if (_assetUtility.TargetName.Equals(targetName))
            {
                _assetUtility.LoadSceneNotUnloadSegmentCatalog(targetName);
                return;
            }

            _assetUtility.LoadScene(targetName, new[] { segName }, ProjectID.Main, null, LoadResult);
        }

        private void LoadResult()
        {
            _assetUtility.LoadDefaultScene("storymap01/storymap01.unity");
        }

        private void OnClickReturnBtn()
        {
            // Callbacks are cleared first, so the widget's progress and finish handlers are
            // detached before the window hides.
            _downloadWidget?.ClearCallback();
            Hide();
            SendNotification("appcmd_close_download_view");
            
            if(_isNeedRefresh)
            {
                SendNotification("appcmd_open_map",_isNeedRefresh);
            }
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        
        private bool OnPressEscape()
        {
            OnClickReturnBtn();
            return true;
        }

        private void Hide()
        {
            // Used by both the offline path and the return path: it stops the bob tween, hides the
            // window and unmutes audio.
            _tweener?.Kill();
            AppCore.UI.Hide(Main.UIs.FrmDownloadFull);
            SendNotification("audioplaymanagercmds_unmute_all");
        }
    }
}
