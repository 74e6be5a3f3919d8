/*
 * Mediates the course video window. OnInitData fetches the three proxies, OnInitWidget creates the
 * PlayAVProWidget, and OnShowed takes a media id and album name from the view data, resets the
 * slider and widget, and has the widget open that media. OnShowed dereferences _videoWidget
 * unguarded, so the widget must already exist when it runs. Recover, pause and continue notices go
 * to the widget's play toggle. The album path checks disk space and network, allows one request at
 * a time, then caches the result in ConnectingCoursesProxy, finds the index of the original media
 * and plays it.
 */
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using XPI;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Wnd_CcourseVideoMediator : ViewMediator
    {
        /// <summary>
        /// Declared with new to hide the base NAME; it is the registration name handed to the base
        /// constructor.
        /// </summary>
        public new const string NAME = "UI_Wnd_CcourseVideoMediator";

        private readonly UI_Wnd_CcourseVideoView _view;
        private PlayAVProWidget _videoWidget;
        private string _originMediaId;
        private string _originAlbumId;
        private string _originAlbumName;
        private NetworkMessageProxy _networkMessageProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private ConnectingCoursesProxy _connectingCoursesProxy;
        private bool _isShow;
        private ITimeHandler _timeHandler;
        private AlbumMediaData _currentPlayMedia;
        private AlbumMediaServerResult _infoPage;
        private bool _isGetAlbum;
        private int _curIndex;

        public UI_Wnd_CcourseVideoMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as cast leaves _view null if viewComponent is another type, and every later
            // member access would then throw.
            _view = viewComponent as UI_Wnd_CcourseVideoView;
        }

        public override List<string> ListenNotices()
        {
            // Only these three notices are routed to HandleNotices.
            return new List<string>()
            {
                ConnectingCoursesCmds.RECOVER_VIDEOPLAY,
                AppCmd.CLICK_PAUSE_BUTTON,
                AppCmd.CLICK_CONTINUE_BUTTON,
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case ConnectingCoursesCmds.RECOVER_VIDEOPLAY:
                    // Recover only acts while the window is marked shown; ResetState sets _isShow
                    // and OnClickBackBtn clears it.
                    if (_isShow)
                    {//dang ge mediator
                        // The parameterless call toggles play, whereas pause and continue below
                        // pass an explicit state.
                        _videoWidget?.OnClickPlayBtn();
                    }
                    break;
                case AppCmd.CLICK_PAUSE_BUTTON:
                    _videoWidget?.OnClickPlayBtn(false);
                    break;
                case AppCmd.CLICK_CONTINUE_BUTTON:
                    _videoWidget?.OnClickPlayBtn(true);
                    break;
            }
        }

        public override void OnShowed()
        {
            // data[0] must be the media id and data[1] the album name; as string yields null for
            // any other type.
            _originMediaId = _view.data[0] as string;
            _originAlbumName = _view.data[1] as string;
            // Reset comes before OpenMedia so the slider starts at 0 and the widget state is
            // cleared before the new media loads.
            ResetState();
            _videoWidget.OpenMedia(_originMediaId, _originAlbumName);
        }

        public override void OnInitData()
        {
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME);
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            _connectingCoursesProxy = AppCore.Facade.GetProxy<ConnectingCoursesProxy>(ConnectingCoursesProxy.NAME);
            // On Harmony devices the _DisplayUGUI object under View is deactivated.
            if (ChineseCharacterUtility.IsHarmony())
            {
                _view.DisplayUGUI.SetActive(false);
            }
        }

        public override void OnInitWidget()
        {
            // The widget is parented under the View transform, and LastPlayFinish is its
            // end-of-playback callback.
            _videoWidget = AddWidget<PlayAVProWidget>(_view.View.transform);
            _videoWidget.Init(_view, LastPlayFinish);
        }

        protected override void OnRegistered()
        {
            // OnRemoved clears this button with RemoveAllListeners, which also drops any listener
            // added elsewhere.
            _view.Play_Button.onClick.AddListener(OnClickPlayBtn);
            //点击遮罩显示控制按钮
            _view.Mask.OnClick(ShowControl);
        }

        protected override void OnRemoved()
        {
            // Playback stops before the listeners are detached; the null check covers removal
            // before OnInitWidget ran.
            _videoWidget?.StopPlay();
            _view.Play_Button.onClick.RemoveAllListeners();
        }

        //播放结束回调
        private void LastPlayFinish()
        {
            //播放结束回调动画表演
            SendNotification(ConnectingCoursesCmds.PLAY_VIDEO_END, new object[] { 0 });
        }

        private void ShowControl()
        {
        }

        //获取专辑信息数据
        private void GetAlbumMediaInfoPage()
        {
            // The state is cleared first so a request that goes out leaves None, while each early
            // failure branch sets 请求专辑信息 before showing the no-network widget.
            _connectingCoursesProxy.SetNetDisState(MediaNetDisState.None);

            // The disk check runs before the network check and also opens the parent tip window.
            if (!Sys.Info.HasFreeDiskSpace)
            {
                _connectingCoursesProxy.SetNetDisState(MediaNetDisState.请求专辑信息);
                _videoWidget.ShowNoNetwork("设备存储空间不足");
                AppCore.UI.Show(Main.UIs.WndParentTip);
                return;
            }
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                _connectingCoursesProxy.SetNetDisState(MediaNetDisState.请求专辑信息);
                _videoWidget.ShowNoNetwork(null);
                return;
            }

            // This is the in-flight guard: a second call while a request is pending only shows a
            // toast. The flag is cleared in both the success and the fail callback.
            if (_isGetAlbum)
            {
                AppCore.Facade.SendNotification(AppCmd.SHOW_TOAST, new object[] { "正在获取视频..." });
                return;
            }

            _isGetAlbum = true;
            var request = new GetAlbumMediaRequest();
            request.albumId = _originAlbumId;
            _networkMessageProxy.SendMediaMessage(request, GetAlbumMediaInfoPageSuccess, GetAlbumMediaInfoPageFail);
        }

        private void GetAlbumMediaInfoPageSuccess(BBJsonObject data)
        {
            // Network callbacks can arrive after the mediator is destroyed, so they return early
            // then.
            if (Destroyed)
            {
                return;
            }

            Log.Info("获取专辑成功：" + data);

            _infoPage = new AlbumMediaServerResult(data);
            // The parsed result is cached in the proxy under the album id.
            _connectingCoursesProxy.SetAlbumMediaInfo(_originAlbumId, _infoPage);
            _isGetAlbum = false;
            // The index must be located before PlayVideo uses it. For example, with the list [A,
            // B, C] and origin B, _curIndex becomes 1.
            CheckCurIndex();
            PlayVideo();
        }

        private void GetAlbumMediaInfoPageFail(string code, string msg)
        {
            if (Destroyed)
            {
                return;
            }

            _isGetAlbum = false;
            Log.Error($"获取专辑失败：{code} {msg}");
            _connectingCoursesProxy.SetNetDisState(MediaNetDisState.请求专辑信息);
            _videoWidget.ShowNoNetwork(code + " " + msg);
        }

        //播放视频
        private void PlayVideo()
        {
            // A null or empty media list shows a toast and nothing is played, which keeps
            // SetCurrentPlayVideo from indexing an empty array.
            if (_infoPage?.albumMediaData == null || _infoPage.albumMediaData.Length == 0)
            {
                SendNotification(AppCmd.SHOW_TOAST, new object[] { "没有视频数据，请联系客服" });
                return;
            }

            SetCurrentPlayVideo();
            _videoWidget.ShowPlayVideo(_currentPlayMedia, _originAlbumId, _originAlbumName);
        }

        //检查当前播放的index
        private void CheckCurIndex()
        {
            // If the origin id is absent from the list, the loop finishes without a match and
            // _curIndex keeps its previous value.
            if (_infoPage.albumMediaData == null)
            {
                return;
            }

            for (int i = 0; i < _infoPage.albumMediaData.Length; i++)
            {
                if (_infoPage.albumMediaData[i].mediaID == _originMediaId)
                {
                    _curIndex = i;
                    return;
                }
            }
        }

        //从下标更新video
        private void SetCurrentPlayVideo()
        {
            // An out-of-range index wraps to the first entry. For example, index 3 with 2 entries
            // becomes 0.
            if (_curIndex >= _infoPage.albumMediaData.Length)
            {
                _curIndex = 0;
            }

            _currentPlayMedia = _infoPage.albumMediaData[_curIndex];
        }

        // 重置状态
        private void ResetState()
        {
            // _isShow gates both the recover notice and the delayed refresh.
            _isShow = true;
            _view.Slider_Slider.value = 0;
            _videoWidget.ReState();
        }

        //点击播放按钮状态判断
        private void OnClickPlayBtn()
        {
            _videoWidget.OnClickPlayBtn();
        }

        //点击返回按钮
        private void OnClickBackBtn()
        {
            // The flag is cleared before the window closes so that a pending refresh delay does
            // not replay the video afterwards.
            _isShow = false;
            _videoWidget?.ReleaseVideo();
            AppCore.UI.Close(Main.UIs.WndVideoPlayView);
            _connectingCoursesProxy.ClearFileCache();
        }

        //重新刷新
        private async void OnClickRefresh()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            _videoWidget.LoadingAndNetWidget.HideNoNetwork();
            // The wait is one second after hiding the no-network panel.
            await UniTask.DelaySeconds(1f);
            // State is re-checked after the await because the window may have closed or been
            // destroyed during the delay.
            if (!Destroyed && _isShow)
            {
                // The refresh replays the current media without fetching the album again.
                ManualPlayVideo(_currentPlayMedia);
            }
        }

        //手动播放视频
        private void ManualPlayVideo(AlbumMediaData data)
        {
            _currentPlayMedia = data;
            _videoWidget.ShowPlayVideo(_currentPlayMedia, _originAlbumId, _originAlbumName);
            // Any pending timer handle is disposed after playback is restarted; the ?. makes a
            // null handle a no-op.
            _timeHandler?.Dispose();
        }
    }
}
