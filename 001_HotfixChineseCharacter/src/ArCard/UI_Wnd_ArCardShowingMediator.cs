/*
 * Drives the AR card showcase window. When shown, it reads a publicity config, starts
 * fire-and-forget loads for the frame picture, the start button and the market position (each a
 * video, or a picture as fallback), then runs a coroutine that can play an intro voice before
 * loading the main video and a downloaded background clip. Clicks lead to external links, a
 * verification step, the member centre, a popup or the card choose window. The back and start
 * buttons leave through HideView, which clears the showing flag that the coroutine and async loads
 * check after waiting. The config and the audio clip are cached on the mediator and reused on
 * later shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using XPI;
using Time = UnityEngine.Time;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class UI_Wnd_ArCardShowingMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_ArCardShowingMediator";
        
        private readonly UI_Wnd_ArCardShowingView _view;
        private NativeProtocolProxy _protocolProxy;
        private ResourceUtilityProxy _resourceUtilityProxy;
        private GameProxy _gameProxy;
        private ArCardCommonProxy _arCardCommonProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private ShowingVideoWidget _videoWidget;
        /// <summary>
        /// Set in OnShowed and cleared in HideView. Async loaders and StartShowing check it after
        /// each wait. NEED_REFRESH_SCENE only takes effect while it is true.
        /// </summary>
        private bool _isShowing;
        
        /// <summary>
        /// Fetched on a show only while still null, so a missing config is retried next time and a
        /// found one is reused. Many loaders return early when it is null.
        /// </summary>
        private ArCardPublicizeResult _config;
        private AudioSource _audioSource;
        /// <summary>
        /// Lets HideView and OnRemoved remove the running StartShowing coroutine from the current
        /// scene.
        /// </summary>
        private CoroutineID _coroutineID;

        // 进详情是否从简介页进入
        private bool _isIntroduceEnter;
        /// <summary>
        /// Cached so PlayAudio downloads only until one download succeeds, then simply replays.
        /// </summary>
        private AudioClip _audioClip;
        public UI_Wnd_ArCardShowingMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ArCardShowingView;
        }

        /// <summary>
        /// The click handlers pass the two verify names as the argument of OPEN_VERIFICATION. When
        /// a notice with one of those names arrives, the matching entry action runs.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                ArCardCmds.VIDEO_ENTRY_VERIFY,
                "arcardcmds_open_active_pop",
                "arcardcmds_close_active_pop",
                ArCardCmds.ACTIVE_ENTRY_VERIFY,
                AppCmd.APPLICATION_PAUSE,
                AppCmd.NEED_REFRESH_SCENE
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case ArCardCmds.VIDEO_ENTRY_VERIFY:
                    VerifyEntry();
                    break; 
                
                case ArCardCmds.ACTIVE_ENTRY_VERIFY:
                    ActiveVerifyEntry();
                    break;  
                
                // While an activity popup is open, the main video is paused. It resumes when the
                // popup closes.
                case "arcardcmds_open_active_pop":
                    _videoWidget.SetPlayState(false);
                    break;
                
                case "arcardcmds_close_active_pop":
                    _videoWidget.SetPlayState(true);
                    break;
                
                case AppCmd.APPLICATION_PAUSE:
                    // Expects args[0] to be a bool pause flag.
                    OnApplicationPause((bool) args[0]);
                    break;
                
                case AppCmd.NEED_REFRESH_SCENE:
                    // The flag is only set while the window is open. OnClickBackBtn reads it and
                    // clears it on exit.
                    if (_isShowing)
                    {
                        _arCardCommonProxy.SetNeedRefresh(true);
                    }
                    break;
            }
        }

        public override void OnInitData()
        {
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _arCardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME);
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);

            // A child GameObject under the view holds the AudioSource for the background clip.
            // playOnAwake is off, so it stays silent until PlayAudio calls Play.
            var audioSourceObj = new GameObject("Audio");
            audioSourceObj.transform.parent = _view.transform;
            _audioSource = audioSourceObj.AddComponent<AudioSource>();
            _audioSource.playOnAwake = false;
        }
        
        public override void OnInitWidget()
        {
            _view.ContentDisplayUGUI.SetActive(false);
            _videoWidget = AddWidget<ShowingVideoWidget>(_view.NetLoading.transform.parent);
            _videoWidget.Init(_view);
        }

        protected override void OnRegistered()
        {
            // 点击返回
            _view.Back_Button.onClick.AddListener(OnClickBackBtn);
            _view.ActiveBtn_Button.onClick.AddListener(OnClickActiveBtn);
            _view.StartBtn_Button.onClick.AddListener(OnClickStartBtn);
            _view.VideoView_Button.onClick.AddListener(OnClickVideoBtn);
            _view.ConfigFrame_Button.onClick.AddListener(OnClickVideoBtn);
        }

        /// <summary>
        /// Undoes OnRegistered, stops the coroutine if one was started, and drops the escape
        /// handler when the back-button feature is on.
        /// </summary>
        protected override void OnRemoved()
        {
            _view.Back_Button.onClick.RemoveAllListeners();
            _view.ActiveBtn_Button.onClick.RemoveAllListeners();
            _view.StartBtn_Button.onClick.RemoveAllListeners();
            _view.VideoView_Button.onClick.RemoveAllListeners();
            _view.ConfigFrame_Button.onClick.RemoveAllListeners();
        
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_coroutineID);
            }

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
       
        public override void OnShowed()
        {
            base.OnShowed();
            SendNotification(AppCmd.HIDE_GUIDE);
            _isShowing = true;
            _isIntroduceEnter = false;
            if (_config == null)
            {
                _config = GetShowingConfig();
            }
            LoadConfigPos();
            SendNotification(ArCardCmds.ENTER_ARCARD);
            SendNotification(StoryMap.StoryMapCmds.HIDE_MAP_ACTIVITY);
            // data[0] must be a bool. An optional second bool marks entry from the introduction
            // page, which changes where Back goes.
            if (_view.data.Length > 1)
            {
                _isIntroduceEnter = (bool) _view.data[1];
            }
            // data[0] decides whether StartShowing plays the intro voice first.
            _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, StartShowing((bool) _view.data[0]));
            
            SendNotification(ScreenAdaptiveCmds.ADAPT_UI, _view.Back.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }
        
        /// <summary>
        /// With isPlayAudio true, it shows loading, plays the intro voice and waits its length
        /// (0.01 s when Play returns null). It stops if the mediator was destroyed or the window
        /// hid. It then unmutes the player, makes the config frame clickable, and loads the main
        /// video or shows a failure message when no URL exists. Background audio needs a config and
        /// free disk space.
        /// </summary>
        private IEnumerator StartShowing(bool isPlayAudio)
        {
            // 自动播放时会播放视频时会播放声音，如果点击略过后会导致声音连续播放，这里需要先醒着声音
            if (isPlayAudio)
            {
                _view.ContentDisplayUGUI_MediaPlayer.AudioMuted = true;
            }
            if (isPlayAudio)
            {
                _videoWidget.ShowLoading();
                var audioPlaybackInfo = Audio.Voice.Play("arcard.seg/audio/voice/vfx14001.ogg", false);
                if (Destroyed || !_isShowing)
                {
                    yield break;
                }
                yield return Coro.Wait(audioPlaybackInfo?.Length ?? 0.01f);
                if (Destroyed || !_isShowing)
                {
                    yield break;
                }
            }
            _view.ContentDisplayUGUI_MediaPlayer.AudioMuted = false;
            _view.ConfigFrame_RawImage.raycastTarget = true;
            if (_config != null && !string.IsNullOrEmpty(_config.videoUrl))
            {
                _videoWidget.LoadVideoView(_config.videoUrl);
            }
            else
            {
                _videoWidget.ShowLoadFail("未获取到视频播放地址", false);
            }
            if (_config == null || !Sys.Info.HasFreeDiskSpace)
            {
                yield break;
            }
            PlayAudio(_config.audioUrl);
        }
        
        /// <summary>
        /// Each loader is async void, so the three loads run concurrently and this returns before
        /// any finishes. A null market block skips only the market load.
        /// </summary>
        private void LoadConfigPos()
        {
            if (_config == null || !Sys.Info.HasFreeDiskSpace)
            {
                return;
            }
            InitFrame(_config.picUrl);
            LoadBtnVideoAvPro(_config.startBtnVideo, _config.startBtnPic);
            if (_config.marketPosition == null)
            {
                return;
            }
            LoadVideoAvPro(_config.marketPosition.marketVideoUrl, _config.marketPosition.marketPicUrl);
        }

        /// <summary>
        /// In the editor, a missing entry yields a built-in sample config with parentVerify 0 and
        /// an empty market block. On device, the native protocol proxy supplies the entry, and a
        /// missing one yields null.
        /// </summary>
        private ArCardPublicizeResult GetShowingConfig()
        {
            BBJsonObject publicizeData;
            if (Sys.Info.IsEditor)
            {
                var configPageDataProxy = AppCore.Facade.GetProxy<ConfigPageDataProxy>(ConfigPageDataProxy.NAME);
                publicizeData = configPageDataProxy.GetGlobalConfig("entityCardPublicizeConfig");
                if (publicizeData == null)
                {
                    return new ArCardPublicizeResult(null)
                    {
                        videoUrl = "https://media.example/AppConfig/SampleFile/sample-video.mp4",
                        parentVerify = 0,
                        marketPosition = new ArCardMarketResult(null)
                    };
                }
            }
            else
            {
                publicizeData = _protocolProxy.GetGlobalConfig("entityCardPublicizeConfig");
            }
            return publicizeData == null ? null : new ArCardPublicizeResult(publicizeData);
        }
        
        #region 点击事件

        /// <summary>
        /// From the introduction page, it hides without unpausing background music and reopens the
        /// choose window. Otherwise it unpauses music, reports the module finished, then either
        /// sends EXIT_ARCARD true, clears the refresh flag and requests a scene refresh, or sends
        /// EXIT_ARCARD false and shows the map activity again.
        /// </summary>
        private void OnClickBackBtn()
        {
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
            
            if (_isIntroduceEnter)
            {
                HideView(false);
                AppCore.UI.Show(Main.UIs.WndArCardChoose);
                return;
            }
            HideView(true);
            _arCardCommonProxy.sharjahEventProxy.SendFinishModule(SharjahEventProxy.ModuleType.AR字卡);
            if (_arCardCommonProxy.IsNeedRefreshScene)
            {
                SendNotification(ArCardCmds.EXIT_ARCARD, true);
                _arCardCommonProxy.SetNeedRefresh(false);
                SendNotification(ArCardCmds.NEED_REFRESH_SCENE);
            }
            else
            {
                SendNotification(ArCardCmds.EXIT_ARCARD, false);
                SendNotification(StoryMap.StoryMapCmds.SHOW_MAP_ACTIVITY);
            }
        }

        /// <summary>
        /// Runs the back path and returns true in every case.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickBackBtn();
            return true;
        }
        
        /// <summary>
        /// The first element of the SuppressCancellationThrow tuple is the cancellation flag. A
        /// cancelled, null or post-destroy result therefore ends without caching. Once a clip is
        /// cached, the download is skipped. Play runs only if the window still shows after the
        /// await, and exceptions are logged here.
        /// </summary>
        private async void PlayAudio(string audioUrl)
        {
            if (string.IsNullOrEmpty(audioUrl) || _audioSource == null)
            {
                return;
            }
            try
            {
                if (_audioClip == null)
                {
                    var (isSuc, content) = await _resourceUtilityProxy.GetServerAudio(audioUrl).SuppressCancellationThrow();
                    if (Destroyed || isSuc || content == null)
                    {
                        return;
                    }
                    _audioSource.clip = content;
                    _audioClip = content;
                }
                // 等待语音加载成功后再检查是否在当前页面
                if (!_isShowing)
                {
                    return;
                }
                _audioSource.Play();
            }
            catch (Exception e)
            {
                Log.Error("音频播放错误");
                Log.Error(e);
            }
        }

        private void StopAudio()
        {
            if (_audioSource == null)
            {
                return;
            }
            _audioSource.Stop();
        }
        
        /// <summary>
        /// Uses the mediator's Token. Only a loaded texture replaces the default frame; otherwise
        /// the default stays.
        /// </summary>
        private async void InitFrame(string picUrl)
        {
            if (string.IsNullOrEmpty(picUrl))
            {
                return;
            }
            try
            {
                var (isSuc, content) = await _resourceUtilityProxy.LoadServerTexture(picUrl, Token).SuppressCancellationThrow();
                if (Destroyed || isSuc || content == null)
                {
                    return;
                }
                _view.ConfigFrame_RawImage.texture = content;
                _view.ConfigFrame.SetActive(true);
                _view.DefaultFrame.SetActive(false);
            }
            catch (Exception e)
            {
                Log.Error("展示页加载图片出错");
                Log.Error(e);
            }
        }
        
        /// <summary>
        /// Does nothing without a config link. parentVerify 0 opens the link at once; any other
        /// value requests verification tagged VIDEO_ENTRY_VERIFY.
        /// </summary>
        private void OnClickVideoBtn()
        {
            Log.Info("点击视频");
            if (_config == null || string.IsNullOrEmpty(_config.link))
            {
                return;
            }

            if (_config.parentVerify == 0)
            {
                VerifyEntry();
                return;
            }
            SendNotification(AppCmd.OPEN_VERIFICATION, ArCardCmds.VIDEO_ENTRY_VERIFY);
        }
        
        /// <summary>
        /// Reached directly or through the VIDEO_ENTRY_VERIFY notice.
        /// </summary>
        private void VerifyEntry()
        { 
            // 跳转解压
            _protocolProxy.OpenProtocol(_config.link);
        }
        
        /// <summary>
        /// Same pattern as OnClickVideoBtn, keyed on marketVerify.
        /// </summary>
        private void OnClickActiveBtn()
        {
            Log.Info("点击活动入口");
            if (_config.marketPosition.marketVerify == 0)
            {
                ActiveVerifyEntry();
                return;
            }
            SendNotification(AppCmd.OPEN_VERIFICATION, ArCardCmds.ACTIVE_ENTRY_VERIFY);
        }

        /// <summary>
        /// A popup picture wins and opens the config popup. Without one, the market link opens.
        /// With neither, the member centre opens.
        /// </summary>
        private void ActiveVerifyEntry()
        {
            if (_config.marketPosition.marketPopupPic.IsNullOrEmpty())
            {
                if (_config.marketPosition.marketLink.IsNullOrEmpty())
                {
                    _gameProxy.ToMemberCenter("AR营销位", "VIP中心", null);
                }
                else
                {
                    _protocolProxy.OpenProtocol(_config.marketPosition.marketLink);
                }
            }
            else
            {
                AppCore.UI.Show(Main.UIs.WndArConfigPop, _config.marketPosition.marketPopupPic);
            }
        }
        /// <summary>
        /// Picture fallback for the market position. On success it hides the video display.
        /// </summary>
        private async void ShowServerTexture(string serverUrl)
        {
            if (string.IsNullOrEmpty(serverUrl))
            {
                return;
            }
            try
            {
                var (isSuc, content) = await _resourceUtilityProxy.LoadServerTexture(serverUrl, Token).SuppressCancellationThrow();
                if (Destroyed || isSuc || content == null)
                {
                    return;
                }
                _view.ActiviteImg_RawImage.texture = content;
                _view.ActiviteImg.SetActive(true);
                _view.ActDisplay.SetActive(false);
            }
            catch (Exception e)
            {
                Log.Error("右上角营销位入口加载图片出错");
                Log.Error(e);
            }
        }

        /// <summary>
        /// Skipped in audit state or without network. With a video URL, the file is resolved to a
        /// local path, the video display replaces the picture, and the player opens with
        /// MediaPlayerEvents attached. Otherwise, and after any exception, the static picture loads
        /// instead.
        /// </summary>
        private async void LoadVideoAvPro(string videoUrl, string textureUrl)
        {
            if (_protocolProxy.GetAuditState() || !_networkStatusProxy.CheckNetworkConnected())
            {
                return;
            }
            try
            {
                if (!videoUrl.IsNullOrEmpty())
                {
                    var (isSuc, filePath) = await _resourceUtilityProxy.GetServerFilePath(videoUrl).SuppressCancellationThrow();
                    if (Destroyed || isSuc)
                    {
                        return;
                    }
                    _view.ActDisplay.SetActive(true);
                    _view.ActiviteImg.SetActive(false);
                    _view.ActDisplay_MediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, filePath);
                    _view.ActDisplay_MediaPlayer.Events.AddListener(MediaPlayerEvents);
                }
                else
                {
                    ShowServerTexture(textureUrl);
                }
            }
            catch (Exception e)
            {
                Log.Error("右上角营销位入口视频报错");
                Log.Error(e);
                _view.ActDisplay.SetActive(false);
                ShowServerTexture(textureUrl);
            }
        }
        
        /// <summary>
        /// The first frame enables the display component. An error hides the video and loads the
        /// market picture.
        /// </summary>
        private void MediaPlayerEvents(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            if (Destroyed)
            {
                return;
            }
            switch (eventType)
            {
                case MediaPlayerEvent.EventType.FirstFrameReady:
                    _view.ActDisplay_DisplayUGUI.enabled = true;
                    break;
                
                case MediaPlayerEvent.EventType.Error:
                    Log.Info("会员中心视频播放出错：" + eventType + " - " + errorCode);
                    _view.ActDisplay.SetActive(false);
                    ShowServerTexture(_config.marketPosition.marketPicUrl);
                    break;
            }
        }

        /// <summary>
        /// Hides without unpausing music, after dropping the escape handler as the back path does.
        /// </summary>
        private void OnClickStartBtn()
        {
            // 跳转列表
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
            AppCore.UI.Show(Main.UIs.WndArCardChoose);
            HideView(false);
        }
        
        /// <summary>
        /// Start-button version of ShowServerTexture; the picture replaces the default button.
        /// </summary>
        private async void ShowBtnServerTexture(string serverUrl)
        {
            if (string.IsNullOrEmpty(serverUrl))
            {
                return;
            }
            try
            {
                var (isSuc, content) = await _resourceUtilityProxy.LoadServerTexture(serverUrl, Token).SuppressCancellationThrow();
                if (Destroyed || isSuc || content == null)
                {
                    return;
                }
                _view.BtnConfigImg_RawImage.texture = content;
                _view.BtnConfigImg.SetActive(true);
                _view.DefaultBtn.SetActive(false);
            }
            catch (Exception e)
            {
                Log.Error("ar开始按钮加载图片出错");
                Log.Error(e);
            }
        }
                    
        /// <summary>
        /// Like LoadVideoAvPro, but checks only the network, not audit state.
        /// </summary>
        private async void LoadBtnVideoAvPro(string videoUrl, string textureUrl)
        {
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                return;
            }
            try
            {
                if (!videoUrl.IsNullOrEmpty())
                {
                    var (isSuc, filePath) = await _resourceUtilityProxy.GetServerFilePath(videoUrl).SuppressCancellationThrow();
                    if (Destroyed || isSuc)
                    {
                        return;
                    }
                    _view.BtnDisplay.SetActive(true);
                    _view.BtnDisplay_MediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, filePath);
                    _view.BtnDisplay_MediaPlayer.Events.AddListener(BtnMediaPlayerEvents);
                }
                else
                {
                    ShowBtnServerTexture(textureUrl);
                }
            }
            catch (Exception e)
            {
                Log.Error("ar开始按钮视频报错");
                Log.Error(e);
                _view.BtnDisplay.SetActive(false);
                ShowBtnServerTexture(textureUrl);
            }
        }
        
        /// <summary>
        /// Unlike the market handler, the first frame also hides the default button. Errors fall
        /// back to startBtnPic.
        /// </summary>
        private void BtnMediaPlayerEvents(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            if (Destroyed)
            {
                return;
            }
            switch (eventType)
            {
                case MediaPlayerEvent.EventType.FirstFrameReady:
                    _view.DefaultBtn.SetActive(false);
                    _view.BtnDisplay_DisplayUGUI.enabled = true;
                    break;
                
                case MediaPlayerEvent.EventType.Error:
                    Log.Info("会员中心视频播放出错：" + eventType + " - " + errorCode);
                    _view.BtnDisplay.SetActive(false);
                    ShowBtnServerTexture(_config.startBtnPic);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Clearing _isShowing first makes pending loads and the coroutine stop at their next
        /// check. Only isBack unpauses background music.
        /// </summary>
        private void HideView(bool isBack)
        {
            _isShowing = false;
            _videoWidget?.SetStop();
            StopAudio();
            AppCore.UI.Hide(Main.UIs.WndArCardShowing);
            if (isBack)
            {
                SendNotification(AudioPlayManagerCmds.UNPAUSE_BGM);
            }
            _view.ActiviteImg.SetActive(false);
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_coroutineID);
            }
        }
        
        /// <summary>
        /// Acts only on iOS while showing. Resume restarts the video after a one-frame deltaTime
        /// timeout rather than immediately.
        /// </summary>
        private void OnApplicationPause(bool isPause)
        {
            if (!Sys.Info.IsIOSPlatform)
            {
                return;
            }
            if (!_isShowing)
            {
                return;
            }
            if (isPause)
            {
                _videoWidget.SetPlayState(false);
            }
            else
            {
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    _videoWidget.SetPlayState(true);
                }, Time.deltaTime, true);
            }
        }
    }
}
