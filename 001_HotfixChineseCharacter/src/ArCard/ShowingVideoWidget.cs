/*
 * Drives a looping video inside a UI view, along with its loading, no-network and error panels.
 * `LoadVideoView` checks the network first. If connected, it shows a loading indicator and opens
 * the URL in the media player. The indicator is flipped horizontally by a 0.25 s interval timer
 * that `ShowLoading` starts and `HideLoading` stops. Player events then reveal the first frame and
 * either play or pause it, following a flag that `SetPlayState` may have set earlier. The refresh
 * button retries the last URL. `Init` must be called with the view before the other public
 * methods, because they all read `_view`.
 */
using System;
using App.Main;
using ILRuntime.Redstone;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ArCard
{
    /// <summary> 
    /// 功能描述：智慧识字宣传，视频加载和播放
    /// </summary>
    public class ShowingVideoWidget : BaseWidget
    {
        private NetworkStatusProxy _networkStatusProxy;
        private UI_Wnd_ArCardShowingView _view;
        private string _videoUrl;
        /// <summary>
        /// Set by `SetStop` and cleared by `LoadVideoView`. While it is true, player events and
        /// empty-URL handling are ignored.
        /// </summary>
        private bool _isStop = false;//是否停止
        /// <summary>
        /// Kept even when nothing is showing yet, so that `FirstFrameReady` can honour a pause
        /// requested before the first frame.
        /// </summary>
        private bool _isPause = false;//是否暂停
        private ITimeHandler _intervalTimeHandler;
        /// <summary>
        /// Realtime seconds of the last accepted refresh click. It starts at 0, so the first click
        /// is always accepted.
        /// </summary>
        private float _lastClickTimer;//上次点击时间
        /// <summary>
        /// Alternates between 1 and -1 on each timer tick, which mirrors the loading graphic.
        /// </summary>
        private int _scaleX = 1;

        protected ShowingVideoWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            // Created here, but it only runs between `ShowLoading` and `HideLoading`. `OnDispose`
            // removes it from the scene timer.
            _intervalTimeHandler = SGlobal.CurrentScene.Time.AddInterval(SGlobal.CurrentScene, IntervalCall, 0.25f, false, false);
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_intervalTimeHandler != null)
                SGlobal.CurrentScene?.Time?.Remove(_intervalTimeHandler);
            // Removes the listener added in `Init`. The null check covers a widget disposed before
            // `Init` ran.
            _view?.RefreshBtn_Button.onClick.RemoveAllListeners();
        }

        public void Init(UI_Wnd_ArCardShowingView view)
        {
            _view = view;
            _view.RefreshBtn_Button.onClick.AddListener(OnClickRefreshBtn);
        }

        public void SetStop()
        {
            _isStop = true;
            // Stops playback only when a control exists and is playing. It then hides the display,
            // closes the media and disables the player, so a later `SetPlayState` returns early.
            if (_view.ContentDisplayUGUI_MediaPlayer.Control != null && _view.ContentDisplayUGUI_MediaPlayer.Control.IsPlaying())
                _view.ContentDisplayUGUI_MediaPlayer.Stop();
            _view.ContentDisplayUGUI_DisplayUGUI.enabled = false;
            _view.ContentDisplayUGUI_MediaPlayer.CloseMedia();
            _view.ContentDisplayUGUI_MediaPlayer.enabled = false;
        }

        //设置播放状态
        public void SetPlayState(bool isPlay)
        {
            _isPause = !isPlay;
            // Before `FirstFrameReady` or after `SetStop` the display is off, so only the flag is
            // stored and the event handler applies it later.
            if (!_view.ContentDisplayUGUI_DisplayUGUI.enabled)
                return;
            if (isPlay)
                _view.ContentDisplayUGUI_MediaPlayer.Play();
            else
                _view.ContentDisplayUGUI_MediaPlayer.Pause();
        }

        public void LoadVideoView(string videoUrl)
        {
            _isStop = false;
            _videoUrl = videoUrl;
            // Without a connection no media is opened; only the no-network panel is shown.
            if (_networkStatusProxy.CheckNetworkConnected())
            {
                ShowLoading();
                LoadVideoAvPro(videoUrl);
            }
            else
            {
                ShowNoNetwork();
            }
        }
        private void OnClickRefreshBtn()
        {
            //防止连点
            if (Time.realtimeSinceStartup - _lastClickTimer < 0.5f)
                return;
            _lastClickTimer = Time.realtimeSinceStartup;
            // When offline, only a toast is sent. The panels and the stored URL stay as they are.
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", new object[] { AppCore.GetText("100005", null) });
                return;
            }
            ShowLoading();
            LoadVideoView(_videoUrl);
        }

        public void ShowLoading()
        {
            _view.DisNetwork.SetActive(false);
            _view.LoadFail.SetActive(false);
            _view.NetLoading.SetActive(true);
            _intervalTimeHandler.Start();
        }

        private void IntervalCall(int t)
        {
            // For example, 1 becomes -1, then 1 again, so the graphic mirrors every 0.25 s.
            _scaleX *= -1;
            _view.NetLoadingView.transform.localScale = new Vector3(_scaleX, 1, 1);
        }

        private void HideLoading()
        {
            _view.NetLoading.SetActive(false);
            _intervalTimeHandler.Stop();
        }

        private void ShowNoNetwork()
        {
            HideLoading();
            _view.DisNetwork.SetActive(true);
            // Frame raycasts stay off while an error panel is shown. `FirstFrameReady` turns them
            // back on.
            _view.ConfigFrame_RawImage.raycastTarget = false;
        }

        public void ShowLoadFail(string message, bool isRefresh)
        {
            HideLoading();
            // `true` reuses the no-network panel with the message in its text. `false` shows the
            // separate load-fail panel.
            if (isRefresh)
            {
                _view.DisNetwork.SetActive(true);
                _view.ConfigFrame_RawImage.raycastTarget = false;
                _view.NetworkError_TextMeshProUGUI.text = message;
            }
            else
            {
                _view.LoadFail.SetActive(true);
                _view.ErrorInfo_TextMeshProUGUI.text = message;
            }
        }

        private void ShowDefault()
        {            
            // Keeps a stopped or disposed widget from touching the view.
            if (_isStop || IsDisposed)
                return;
            HideLoading();
        }

        //加载视频资源
        private void LoadVideoAvPro(string videoUrl)
        {
            try
            {
                // An empty URL opens nothing and just hides the loading indicator.
                if (!videoUrl.IsNullOrEmpty())
                {
                    _view.ContentDisplayUGUI.SetActive(true);
                    _view.ContentDisplayUGUI_MediaPlayer.enabled = true;
                    _view.ContentDisplayUGUI_MediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, videoUrl, true);
                    _view.ContentDisplayUGUI_MediaPlayer.AutoStart = false;
                    _view.ContentDisplayUGUI_MediaPlayer.AutoOpen = false;
                    _view.ContentDisplayUGUI_MediaPlayer.Control.SetLooping(true);
                    // Events from the player arrive in `MediaPlayerEvents`, which finishes the
                    // loading sequence.
                    _view.ContentDisplayUGUI_MediaPlayer.Events.AddListener(MediaPlayerEvents);
                }
                else
                {
                    ShowDefault();
                }
            }
            catch (Exception e)
            {
                XPI.Log.Error("宣传入口加载视频报错");
                XPI.Log.Error(e);
                ShowLoadFail("视频加载出错", true);
            }
        }

        //视频播放事件处理
        private void MediaPlayerEvents(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            // Events that arrive after `SetStop` or disposal are dropped.
            if (_isStop || IsDisposed)
                return;

            switch (eventType)
            {
                case MediaPlayerEvent.EventType.FirstFrameReady:
                    // On the first frame the display and frame raycasts are enabled and loading is
                    // hidden. The stored pause flag then picks `Pause` or `Play`.
                    _view.ContentDisplayUGUI_DisplayUGUI.enabled = true;
                    _view.ConfigFrame_RawImage.raycastTarget = true;
                    HideLoading();
                    if (_isPause)
                        player.Pause();
                    else
                        player.Play();
                    break;
                // Errors are logged and shown with both the event type and the error code in the
                // message.
                case MediaPlayerEvent.EventType.Error:
                    XPI.Log.Info("宣传视频播放出错：" + eventType.ToString() + " - " + errorCode.ToString());
                    ShowLoadFail("视频播放出错：" + eventType.ToString() + " - " + errorCode.ToString(), true);
                    break;
            }
        }
    }
}
