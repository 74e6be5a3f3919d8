/*
 * Shows a modal progress screen while a list of segments downloads, then sends a caller-supplied
 * command on success or failure. OnShowed reads the segment names and the optional success and
 * failure commands from view data. It then resets the bar, starts a bobbing tween on the map image
 * and calls StartDownload, unless the network is reported disconnected. SegmentDownloadWidget
 * reports back through OnDownloadProgress and OnFinishDownload, while the download itself is
 * requested by notification. Each exit path goes through Hide, which clears widget callbacks,
 * stops the tween, hides the window and sends the failure command if one is still set.
 */
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.UI;
using static Hotfix.AppCore;
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_AssetsDownloadMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_AssetsDownloadMediator";
        private readonly UI_Frm_AssetsDownloadView _view;
        private NetworkStatusProxy _networkStatusProxy;
        private SegmentDownloadProxy _downloadProxy;
        private Tweener _tweener;
        private string[] _segments;
        private SharjahEventProxy _sharjahEventProxy;
        private float _startDownloadTimer;
        /// <summary>
        /// Tag for the start and finish events; it is never reassigned here, so every event from
        /// this screen carries AR字卡.
        /// </summary>
        private SharjahEventProxy.DownloadModule _module = SharjahEventProxy.DownloadModule.AR字卡;
        /// <summary>
        /// Notification names taken from view data; empty or null means nothing is sent, and Hide
        /// clears both, so a failure command fires at most once per showing.
        /// </summary>
        private string _sucCmd;
        private string _failCmd;
        /// <summary>
        /// Set when the widget reports completion; while true, the return button and escape key do
        /// nothing.
        /// </summary>
        private bool _isDownloadFinish;
        private SegmentDownloadWidget _downloadWidget;

        public UI_Frm_AssetsDownloadMediator( object viewComponent ) : base( NAME, viewComponent )
        {
            _view = viewComponent as UI_Frm_AssetsDownloadView;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices( string name, object[] args )
        {
        }

        public override void OnInitData()
        {
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>( "NetworkStatusProxy" );
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>( "SegmentDownloadProxy" );
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>( "SharjahEventProxy" );
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            _view.ReturnBtn_Button.onClick.AddListener( OnClickReturnBtn );
            
            _downloadWidget = AddWidget<SegmentDownloadWidget>( _view.transform );
        }

        protected override void OnRemoved()
        {
            _view.ReturnBtn_Button.onClick.RemoveAllListeners();
            if ( ChineseCharacterUtility.IsOpenBackButton() )
                App.Main.EscapeHandler.UnRegisterHandler( OnPressEscape );
        }

        public override void OnShowed()
        {
            SendNotification( AppCmd.CLOSE_WAITING_UI );
            _isDownloadFinish = false;
            // data[0] must be a string array or the cast throws; indexes 1 and 2 are optional, so
            // data of length 2 leaves _failCmd empty.
            _segments = ( string[] )_view.data[ 0 ];
            _sucCmd = _view.data.Length > 1 ? _view.data[ 1 ].ToString() : "";
            _failCmd = _view.data.Length > 2 ? _view.data[ 2 ].ToString() : "";
            OnDownloadProgress(0);
            // Moves the map to local Y 124 and back each second without end; SetLink ties the
            // tween to the map object, and Hide also kills it.
            _tweener = _view.Map.transform.DOLocalMoveY( 124, 1f ).SetLoops( -1, LoopType.Yoyo ).SetLink( _view.Map );
            // When offline it goes straight to Hide, so the failure command is sent and no
            // download or escape handler is set up.
            if ( _networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected )
            {
                Hide();
                return;
            }

            StartDownload();
            SendNotification( ScreenAdaptiveCmds.ADAPT_UI, _view.LeftTop.transform.parent.GetComponent<SafeAreaAdaptiveContainer>() );

            if ( ChineseCharacterUtility.IsOpenBackButton() )
                App.Main.EscapeHandler.RegisterHandler( OnPressEscape );
        }

        private void StartDownload()
        {
            // A null or empty list also exits through Hide, so the caller still receives its
            // failure command.
            if ( _segments == null || _segments.Length == 0 )
            {
                Hide();
                return;
            }

            // Real time is used, so the seconds reported by OnFinishDownload ignore time scale.
            _startDownloadTimer = Time.realtimeSinceStartup;
            _sharjahEventProxy.SendStartDownload( _module, SharjahEventProxy.DownloadTimingType.手动下载 );
            _downloadWidget.Init( _segments, null, OnDownloadProgress, OnFinishDownload );
            SendNotification( SegmentDownloadManageCmds.DOWNLOAD_SEGMENT_WITH_TIP, _segments, false );
        }

        private void OnDownloadProgress( float value )
        {
            _view.Fill_Image.fillAmount = value;
            // f0 rounds the percentage, so 0.456 shows as 46.
            _view.Progress_TextMeshProUGUI.text = ( value * 100 ).ToString( "f0" );
        }

        private void OnFinishDownload( Exception exception )
        {
            _isDownloadFinish = true;
            // Whole seconds since StartDownload, truncated: 3.9 s reports 3.
            int time = ( int )( Time.realtimeSinceStartup - _startDownloadTimer );
            if ( exception == null )
            {
                _sharjahEventProxy.SendFinishDownload( _module, SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.成功,
                    time );
                // With no success command the screen stays open: the flag is cleared so the return
                // button can hide it again, and _failCmd is cleared so that later Hide sends no
                // failure command.
                if ( !string.IsNullOrEmpty( _sucCmd ) )
                    SendNotification( _sucCmd );
                else
                {
                    _isDownloadFinish = false;
                    _failCmd = null;
                }

                return;
            }

            _sharjahEventProxy.SendFinishDownload( _module, SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.失败,
                time, exception.Message );
            // A toast appears only when the utility maps the exception to a tip; the screen hides
            // either way.
            var tip = ChineseCharacterUtility.GetDownloadExTip( exception );
            if ( tip != null )
                SendNotification( AppCmd.SHOW_TOAST, tip );
            Hide();
        }

        private void OnClickReturnBtn()
        {
            if ( _isDownloadFinish ) return;

            Hide();
        }

        private void Hide()
        {
            // Null-conditional calls skip a widget or tween that was never created.
            _downloadWidget?.ClearCallback();
            _tweener?.Kill();
            AppCore.UI.Hide( UIs.FrmAssetsDownload );
            // The failure command is sent before both commands are cleared, so a second Hide sends
            // nothing.
            if (!string.IsNullOrEmpty( _failCmd ) )
                SendNotification( _failCmd );
            _failCmd = null;
            _sucCmd = null;
            // The same back-button setting controls registration in OnShowed and removal here and
            // in OnRemoved.
            if ( ChineseCharacterUtility.IsOpenBackButton() )
                App.Main.EscapeHandler.UnRegisterHandler( OnPressEscape );
        }

        private bool OnPressEscape()
        {
            OnClickReturnBtn();
            // Returning true marks the escape key as handled, even when the finished flag turns
            // the return into a no-op.
            return true;
        }
    }
}
