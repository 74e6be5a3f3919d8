/*
 * Shows a download screen for a story map's segments and, on success, loads that map's scene.
 * OnShowed reads the map id plus an optional refresh flag, replacement segment list and event
 * module from view data. It resets progress when the map id changed, loads the map's icon and
 * calls StartDownload unless the network is disconnected. SegmentDownloadWidget reports to
 * OnDownloadProgress and OnFinishDownload. Success either loads the scene through LoadMap or, for
 * a replacement list, sends a finish notification; failure exits through OnClickReturnBtn. While
 * the screen is shown, audio is muted, and on TV the remote's Menu button acts as return.
 */
using Babybus.Evo.RemoteControl;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.UI;
using static Hotfix.AppCore;
using System;
using System.Collections.Generic;
using System.Linq;
using App.Main;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_MapDownloadMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_MapDownloadMediator";

        private readonly UI_Frm_MapDownloadView _view;
        private NetworkStatusProxy _networkStatusProxy;
        private SegmentProxy _segmentProxy;
        private Tweener _tweener;
        /// <summary>
        /// Map id from view data; its previous value decides whether OnShowed resets the progress
        /// bar.
        /// </summary>
        private int _downloadMap;
        private string[] _segments;
        private AssetUtilityProxy _assetUtility;
        private SharjahEventProxy _sharjahEventProxy;
        private float _startDownloadTimer;
        /// <summary>
        /// When true, closing or going offline sends OPEN_MAP with this flag.
        /// </summary>
        private bool _isNeedRefresh;
        /// <summary>
        /// Caller-supplied segments; when set, they replace the map's own segments, and success
        /// sends a finish notification instead of loading a scene.
        /// </summary>
        private string[] _otherSegs;

        private SharjahEventProxy.DownloadModule _module = SharjahEventProxy.DownloadModule.地图;

        private bool _isTv;
        private SegmentDownloadWidget _downloadWidget;
        private int _progress;
        /// <summary>
        /// Highest progress shown so far; lower reports are dropped.
        /// </summary>
        private float _lastValue;

        public UI_Frm_MapDownloadMediator( object viewComponent ) : base( NAME, viewComponent )
        {
            _view = viewComponent as UI_Frm_MapDownloadView;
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
            _assetUtility = AppCore.Facade.GetProxy<AssetUtilityProxy>( "AssetUtilityProxy" );
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>( "SegmentProxy" );
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>( "SharjahEventProxy" );
        }

        public override void OnInitWidget()
        {
            // Places the window at local z -500.
            _view.transform.localPosition = new Vector3( 0, 0, -500 );
        }

        protected override void OnRegistered()
        {
            _isTv = ChineseCharacterUtility.IsTV();
            BindTvButton();
            _view.ReturnBtn_Button.onClick.AddListener( OnClickReturnBtn );
            _downloadWidget = AddWidget<SegmentDownloadWidget>( _view.transform );
        }

        private void BindTvButton()
        {
            // Binding and unbinding do nothing unless IsTV was true when the mediator registered.
            if ( !_isTv ) return;

            SendNotification( TVRemoteControllerCmds.ADD_MANIFEST, NAME );
            RemoteControlManager.Caster.Add( "HandlePress", OnPressButton );
        }

        private void UnBindTvButton()
        {
            if ( !_isTv ) return;

            SendNotification( TVRemoteControllerCmds.REMOVE_MANIFEST, NAME );
            RemoteControlManager.Caster.Remove( "HandlePress", OnPressButton );
        }

        private bool OnPressEscape()
        {
            // On TV the escape key is consumed but ignored; return comes from the Menu button
            // through OnPressButton.
            if ( !_isTv ) OnClickReturnBtn();

            return true;
        }

        private void OnPressButton( object button )
        {
            // The payload is cast to RemoteControlButton, and only Menu acts.
            if ( ( RemoteControlButton )button == RemoteControlButton.Menu )
                OnClickReturnBtn();
        }

        protected override void OnRemoved()
        {
            _view.ReturnBtn_Button.onClick.RemoveAllListeners();
            // Audio is unmuted here as well as in Hide, pairing with MUTE_ALL in OnShowed.
            SendNotification( AudioPlayManagerCmds.UNMUTE_ALL );
            UnBindTvButton();
            if ( ChineseCharacterUtility.IsOpenBackButton() )
                App.Main.EscapeHandler.UnRegisterHandler( OnPressEscape );
        }

        public override void OnShowed()
        {
            SendNotification( AppCmd.CLOSE_WAITING_UI );
            if ( _isTv )
            {
                RemoteControlManager.IsShowCursor = false;
                SendNotification( TVRemoteControllerCmds.OPEN_MANIFEST, NAME );
                AppCore.Facade.SendNotification( TVRemoteControllerCmds.ADD_BUTTON, NAME, 0, _view.ReturnBtn );
            }

            // Read before _downloadMap is overwritten: showing map 5 after map 3 resets the bar,
            // while showing map 5 again keeps the old fill and _lastValue.
            var needRefreshImg = _downloadMap != ( int )_view.data[ 0 ];
            _downloadMap = ( int )_view.data[ 0 ];
            if ( _view.data.Length > 1 )
                _isNeedRefresh = ( bool )_view.data[ 1 ];
            else
                _isNeedRefresh = false;
            if ( _view.data.Length > 2 )
                _otherSegs = _view.data[ 2 ] as string[];
            else
                _otherSegs = null;
            // Each optional value falls back to its default when absent, so nothing carries over
            // from an earlier showing.
            if ( _view.data.Length > 3 )
                _module = ( SharjahEventProxy.DownloadModule )_view.data[ 3 ];
            else
                _module = SharjahEventProxy.DownloadModule.地图;

            if ( needRefreshImg )
            {
                _lastValue = 0;
                OnDownloadProgress( 0 );
            }

            LoadMapIcon();
            _tweener = _view.Map.transform.DOLocalMoveY( 120, 1f ).SetLoops( -1, LoopType.Yoyo ).SetLink( _view.Map );
            // When offline the screen hides at once, without muting or downloading, and still
            // reopens the map if asked.
            if ( _networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected )
            {
                Hide();
                if ( _isNeedRefresh )
                    SendNotification( AppCmd.OPEN_MAP, _isNeedRefresh );
                return;
            }

            SendNotification( AudioPlayManagerCmds.MUTE_ALL );
            SendNotification( AppCmd.OPEN_MAP_DOWNLOAD_VIEW );
            SendNotification( AppCmd.HIDE_GUIDE );
            StartDownload();
            SendNotification( ScreenAdaptiveCmds.ADAPT_UI, _view.LeftTop.transform.parent.GetComponent<SafeAreaAdaptiveContainer>() );

            if ( ChineseCharacterUtility.IsOpenBackButton() )
                App.Main.EscapeHandler.RegisterHandler( OnPressEscape );
        }

        private async void LoadMapIcon()
        {
            // 小镇 keeps the icon already in the prefab.
            if ( _downloadMap != ( int )MapEnum.小镇 )
            {
                int index = _downloadMap;
                // 星空 and 花果山 use the 船厂 icon; ids between 星空 and 花果山 or above 花果山 are shifted down
                // by 6; any index outside 1..18 falls back to 1.
                if ( _downloadMap == ( int )MapEnum.星空 || _downloadMap == ( int )MapEnum.花果山 )
                    index = ( int )MapEnum.船厂;
                else if ( _downloadMap > ( int )MapEnum.星空 && _downloadMap < ( int )MapEnum.花果山 ||
                         _downloadMap > ( int )MapEnum.花果山 ) index = _downloadMap - 6;

                if ( index > 18 || index < 1 )
                    index = 1;
                // D2 pads the index, so 7 gives map07.png.
                var path = $"comaddition.seg/ui/mapicon/map{index:D2}.png";
                // Loaded with the mediator's Token; a null result leaves the current sprite in
                // place.
                var res = await AppCore.Res.LoadAsync<Sprite>( path, Token );
                if ( res != null )
                    _view.Map_Image.sprite = res.Result;
            }
        }

        private void StartDownload()
        {
            _startDownloadTimer = Time.realtimeSinceStartup;
            _sharjahEventProxy.SendStartDownload( _module, SharjahEventProxy.DownloadTimingType.手动下载 );
            // A replacement list wins; otherwise the proxy supplies the story map's segments.
            _segments = _otherSegs == null ? _segmentProxy.GetStoryMapSegment( _downloadMap, true ) : _otherSegs;
            // For the 地图 module, a non-empty list gets R.Main.segments.s00 appended; building a
            // new array leaves the caller's array unchanged.
            if ( _module == SharjahEventProxy.DownloadModule.地图 && _segments != null && _segments.Length > 0 )
            {
                var list = _segments.ToList();
                list.Add( R.Main.segments.s00 );
                _segments = list.ToArray();
            }

            // Nothing to fetch counts as success, so the map loads or the finish notification goes
            // out at once; the start event has already been sent.
            if ( _segments == null || _segments.Length == 0 )
            {
                OnFinishDownload( null );
                return;
            }

            _downloadWidget.Init( _segments, null, OnDownloadProgress, OnFinishDownload );

            SendNotification( SegmentDownloadManageCmds.DOWNLOAD_SEGMENT_WITH_TIP, _segments, false, true );
        }

        private void OnDownloadProgress( float value )
        {
            // Progress only moves forward: 0.6 arriving after 0.7 is ignored.
            if ( value < _lastValue )
                return;
            
            _lastValue = value;
            _view.Fill_Image.fillAmount = value;
            // Truncated then clamped, so 0.456 shows 45 and 1.02 shows 100.
            _progress = ( int )( value * 100 );
            _progress = Mathf.Clamp( _progress, 0, 100 );
            _view.Progress_TextMeshProUGUI.text = _progress.ToString( "f0" );
        }

        private void OnFinishDownload( Exception exception )
        {
            var time = ( int )( Time.realtimeSinceStartup - _startDownloadTimer );
            if ( exception == null )
            {
                _sharjahEventProxy.SendFinishDownload( _module, SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.成功,
                    time );
                if ( _otherSegs == null )
                    LoadMap();
                else
                    SendNotification( "appcmd_finish_download_view" );
            }
            else
            {
                _sharjahEventProxy.SendFinishDownload( _module, SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.失败,
                    time, exception.Message );
                // Tip audio is stopped only on failure.
                SendNotification( SegmentDownloadManageCmds.STOP_TIP_AUDIO );
                var tip = ChineseCharacterUtility.GetDownloadExTip( exception );
                if ( tip != null )
                    SendNotification( AppCmd.SHOW_TOAST, tip );
                // Failure takes the full return path, which also sends CLOSE_MAP_DOWNLOAD_VIEW
                // and, if requested, OPEN_MAP.
                OnClickReturnBtn();
            }
        }

        private void LoadMap()
        {
            if ( _downloadMap == ( int )MapEnum.小镇 )
                _assetUtility.LoadDefaultScene( StoryMap.StoryMap01SceneView.AB );
            else
            {
                var name = _segmentProxy.GetMapSegmentName( _downloadMap );
                var segName = $"{name}.seg/{name}.unity";
                // For a name X the scene is X.seg/X.unity; if the asset utility already targets
                // it, it loads without unloading the segment catalog, otherwise LoadScene gets the
                // segment name and LoadResult.
                if ( _assetUtility.TargetName.Equals( segName ) )
                {
                    _assetUtility.LoadSceneNotUnloadSegmentCatalog( segName );
                }
                else
                {
                    _assetUtility.LoadScene( segName, new[]{ name }, ProjectID.Main, null, LoadResult );
                }
            }
        }

        private void LoadResult()
        {
            // Callback given to LoadScene; it loads the same scene LoadMap uses for 小镇.
            _assetUtility.LoadDefaultScene( StoryMap.StoryMap01SceneView.AB );
        }

        private void OnClickReturnBtn()
        {
            // Widget callbacks are cleared here, unlike the offline path in OnShowed, which calls
            // Hide alone.
            _downloadWidget?.ClearCallback();
            Hide();
            SendNotification( AppCmd.CLOSE_MAP_DOWNLOAD_VIEW );
            if ( _isNeedRefresh )
                SendNotification( AppCmd.OPEN_MAP, _isNeedRefresh );
            // Unregistered here and in OnRemoved; the success path relies on OnRemoved.
            if ( ChineseCharacterUtility.IsOpenBackButton() )
                App.Main.EscapeHandler.UnRegisterHandler( OnPressEscape );
        }

        private void Hide()
        {
            // Hide neither clears widget callbacks nor unregisters escape; callers that need this
            // do it themselves.
            _tweener?.Kill();
            AppCore.UI.Hide( UIs.FrmMapDownload );
            SendNotification( AudioPlayManagerCmds.UNMUTE_ALL );
            SendNotification( AppCmd.HIDE_MAP_DOWNLOAD_VIEW );
            // Closes the TV manifest opened in OnShowed; REMOVE_MANIFEST waits for OnRemoved.
            if ( _isTv ) SendNotification( TVRemoteControllerCmds.CLOSE_MANIFEST, NAME );
        }
    }
}
