/*
 * Drives a living-room television that, once the player answers a question, streams short videos
 * onto the set's screen material. Setup loads the normal and/or reskinned prefab, then requests an
 * album page and chains per-entry requests until five video URLs are cached in _mediaUrlList.
 * Playback uses Unity's VideoPlayer rendering into a temporary RenderTexture when _isVideoPlayer
 * is set, and a MediaPlayer feeding ApplyToMesh otherwise; every playback method branches on that
 * flag. _currentUrl advances with each play and wraps through a six-step cycle whose sixth step
 * turns the set off. Clicks, errors, visibility loss and the close button all route through
 * PlayVideo, ContinuePlay, PlayOver or CloseTelevision.
 */
using System;
using System.Collections.Generic;
using static Hotfix.Audio;
using DG.Tweening;
using Hotfix.ChineseCharacter.Homeland;
using ILRuntime.Redstone;
using XPI;
using static XPI.Aud;
using Cysharp.Threading.Tasks;
using App.Main;
using static XPI.Res;
using Babybus.Uno;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Video;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseTelevisionWidget : HlHouseFurnitureBaseWidget
    {
        /// <summary>
        /// Root of the instantiated television prefab. When both prefabs are loaded it holds the
        /// reskinned copy, which ShowNew later activates.
        /// </summary>
        Transform _televisionTrans;
        /// <summary>
        /// Sprite seats indexed by the posState passed to PutSprite; _spriteFallPoint uses the same
        /// index for the tool tip position.
        /// </summary>
        Transform[] _spriteSitParent;
        Transform[] _spriteFallPoint;
        /// <summary>
        /// Volume factor that DownVoice and ResetVoice tween to 0.8 and 1.
        /// </summary>
        float _volFactor = 1f;

        NetworkMessageProxy _networkMessageProxy;
        GameProxy _gameProxy;
        List<string> _mediaUrlList;
        /// <summary>
        /// Index of the next URL to play. PlayMediaByUrl increments it after each start, and
        /// PlayVideo and OnErrorReceived wrap it modulo 6.
        /// </summary>
        int _currentUrl;



        //tips: 断网时显示的纹理
        Texture _oriTex;

        /// <summary>
        /// Screen texture read from the material at setup. It is put back whenever the network is
        /// reachable, so it replaces the disconnect image.
        /// </summary>
        Texture _blueOriTex;

        GameObject _televisionGo;
        bool _isPlaying;
        /// <summary>
        /// Held so that a new volume tween can kill the running one instead of both writing
        /// _volFactor.
        /// </summary>
        Tween _changeVolTween;

        GameObject _televisionOpenEffect;
        GameObject _televisionCloseEffect;
        GameObject _televisionEffect;
        bool _isIn;
        BoxCollider _tempBox;
        /// <summary>
        /// Cancelled before a new play and on dispose whenever it is not null.
        /// </summary>
        ITimeHandler _clickUpHandler;
        HlSceneButtonBaseWidget _closeButton;

        //tips: 处于播放视频的等待期
        bool _isShowQuestion;

        //tips: 正在获取视频地址
        bool _isTryNetConnectAgain;

        //tips: 点击观看视频触发
        bool _isTryGet;

        /// <summary>
        /// ApplyToMesh and MediaPlayer serve only the non-VideoPlayer path; the other path adds
        /// _videoPlayer on first use.
        /// </summary>
        ApplyToMesh _applyToMesh;
        VideoPlayer _videoPlayer;
        MediaPlayer _mediaPlayer;
        Material _televisionMat;
        Transform _loading;
        Tween _loadingT;

        /// <summary>
        /// Parsed album entries. Only the first five are ever requested for URLs, because
        /// _mediaInfoNum wraps at 5.
        /// </summary>
        private MediaInfo[] _mediaInfos;
        private int _mediaInfoNum;
        private bool _isVideoPlayer;
        /// <summary>
        /// Temporary render texture shared by SetupTexture, PlayOver and OnDispose; null means a
        /// new one must be fetched.
        /// </summary>
        RenderTexture _rt;
        private bool _isErrorReceived;

        /// <summary>
        /// Holds one album entry's media identifier, read from the "mediaID" key of its JSON
        /// object.
        /// </summary>
        public class MediaInfo
        {
            public string mediaID;

            public MediaInfo(BBJsonObject jsonObject)
            {
                var jsonDict = jsonObject.AsDictionary();
                mediaID = jsonDict["mediaID"].AsString();
            }
        }

        protected HlHouseTelevisionWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Caches the network and game proxies used for video requests and registers this widget as
        /// the house's television on HouseProxy.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            HouseProxy.televisionWidget = this;
        }

        /// <summary>
        /// The incoming compareName is ignored; the television always compares against its own
        /// reskin tool name.
        /// </summary>
        public override void SetChangeToolData(List<string> newChangeUnlockTool, List<string> changeUnlockTool,
            string compareName = "")
        {
            base.SetChangeToolData(newChangeUnlockTool, changeUnlockTool, HlToolDes.客厅_家具_电视机_换皮.ToString());
        }

        /// <summary>
        /// Builds the set according to _hasGetChangeTool: 0 loads only the normal prefab, 1 only
        /// the reskinned one. Any other value loads both, names the normal copy, and keeps the
        /// reskinned copy as _televisionTrans without activating it here. It then wires the screen
        /// material and starts the album fetch, the spinner and the disconnect-texture load. It
        /// awaits the base setup before choosing the playback backend.
        /// </summary>
        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            if (_hasGetChangeTool == 0)
            {
                var res = await AppCore.Res.LoadAsync<GameObject>(
                    "homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_家具_电视机_正常.prefab", Token);
                if (!IsDisposed && res != null && res.IsLoaded)
                {
                    _televisionTrans = Object.Instantiate(res.Result, BaseView.FindObject("正常", transform).transform)
                        .transform;
                    _televisionTrans.gameObject.SetActive(true);
                }
            }
            else if (_hasGetChangeTool == 1)
            {
                var res = await AppCore.Res.LoadAsync<GameObject>(
                    "homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_家具_电视机_换皮.prefab", Token);
                if (!IsDisposed && res != null && res.IsLoaded)
                {
                    _televisionTrans = Object.Instantiate(res.Result, BaseView.FindObject("正常", transform).transform)
                        .transform;
                    _televisionTrans.gameObject.SetActive(true);
                }
            }
            else
            {
                var res = await AppCore.Res.LoadAsync<GameObject>(
                    "homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_家具_电视机_正常.prefab", Token);
                if (!IsDisposed && res != null && res.IsLoaded)
                {
                    var obj = Object.Instantiate(res.Result, BaseView.FindObject("正常", transform).transform);
                    obj.gameObject.SetActive(true);
                    // This name must match the child path that ShowNew looks up before destroying
                    // the normal copy.
                    obj.name = "客厅_家具_电视机_正常";
                }

                var res2 = await AppCore.Res.LoadAsync<GameObject>(
                    "homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_家具_电视机_换皮.prefab", Token);
                if (!IsDisposed && res2 != null && res2.IsLoaded)
                {
                    _televisionTrans = Object.Instantiate(res2.Result, BaseView.FindObject("正常", transform).transform)
                        .transform;
                }
            }

            _tag = BaseView.FindObject("标签", transform);
            _tempBox = gameObject.GetComponent<BoxCollider>();
            AddTagInteractive();
            _televisionGo = BaseView.FindObject("汉字主版本-精灵之家-客厅-电视机", _televisionTrans);
            // Material slot 1 is the screen. Its _MainTex2 carries the picture and its
            // _Transitions value blends between off (1) and the picture (0).
            _televisionMat = _televisionGo.GetComponent<MeshRenderer>().materials[1];
            _blueOriTex = _televisionMat.GetTexture("_MainTex2");
            _mediaUrlList = new List<string>();
            // Starts fetching URLs at setup so that a later click usually finds five cached. It
            // runs without tryGet, so no waiting UI opens.
            GetAlbumMediaInfoPage();
            _loading = BaseView.FindObject("loading", _televisionGo.transform).transform;
            // Spins the loading icon one full turn every 3 seconds without end. SetLink ends the
            // tween together with the icon's GameObject.
            _loadingT = _loading.DOLocalRotate(new Vector3(0, 0, -360), 3, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear).SetLoops(-1).SetLink(_loading.gameObject);
            // Not awaited; _oriTex stays null until the load finishes.
            LoadOriTex();
            _televisionGo.HandleOnBecameInvisibleEvent(BecameInvisible);
            // Cancellation of the base setup is swallowed, so disposal is checked explicitly
            // afterwards.
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            if (!_isLock)
            {
                HouseProxy.AddToolMissionFurniture(this);
                _checkBoxCollider = transform.GetComponent<BoxCollider>();
            }

            // Uses Unity's VideoPlayer when IsHarmony or IsPreinstall is true; otherwise
            // MediaPlayer with ApplyToMesh.
            _isVideoPlayer = ChineseCharacterUtility.IsHarmony() || ChineseCharacterUtility.IsPreinstall();
            _applyToMesh = _televisionGo.GetComponent<ApplyToMesh>();
        }

        /// <summary>
        /// Runs when the screen object leaves view. While playing, it turns the set off and
        /// restarts the cycle at the first URL. During a scene switch it only restores background
        /// music to volume 1 over 0.2 seconds.
        /// </summary>
        void BecameInvisible()
        {
            if (_isPlaying)
            {
                _isPlaying = false;
                if (!Scene.IsSwitching)
                {
                    _currentUrl = 0;
                    CloseTelevision();
                }
                else
                {
                    AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 1f, 0.2f);
                }
            }
        }
        
        /// <summary>
        /// Loads the image shown on the screen when the network is unreachable. The result is
        /// dropped if the widget was disposed meanwhile.
        /// </summary>
        async void LoadOriTex()
        {
            var res = await AppCore.Res.LoadAsync<Texture>(
                "homelandspritehouse.seg/texture/livingroom/television_screen_disconnect.png", Token);
            if (res.IsLoaded && !IsDisposed)
            {
                _oriTex = res.Result;
            }
        }
        
        /// <summary>
        /// Starts the two-stage URL fetch: an album page of up to 20 entries, then one media
        /// request per entry until five URLs exist. With tryGet the caller is a click, so the
        /// waiting UI opens and playback starts as soon as the fifth URL arrives.
        /// </summary>
        public void GetAlbumMediaInfoPage(bool tryGet = false)
        {
            if (IsDisposed)
            {
                return;
            }

            // A fetch is already in flight, so a toast is shown instead of starting a second
            // chain.
            if (_isTryNetConnectAgain)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "正在获取视频...");
                return;
            }

            // This flag is cleared only when five URLs are gathered, when the album has fewer than
            // five entries, on either failure callback, or on the early-return error path below.
            _isTryNetConnectAgain = true;

            if (tryGet)
            {
                _isTryGet = true;
                AppCore.Facade.SendNotification("appcmd_open_waiting_ui");
            }

            var request = new GetAlbumMediaRequest();
            string mediaID;
            // The editor uses a fixed album id instead of the game's media config.
            if (Sys.Info.IsEditor)
            {
                mediaID = "45";
            }
            else
            {
                mediaID = _gameProxy.GetMediaConfig(MediaType.奇妙汉字);
            }

            // Reached when the config gives no album id. The waiting UI is closed whether or not
            // it was opened.
            if (string.IsNullOrEmpty(mediaID) || IsDisposed)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "视频获取失败，重启试试吧");
                AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
                _isTryNetConnectAgain = false;
                return;
            }

            request.albumId = mediaID;
            request.pageSize = "20";
            _networkMessageProxy.SendMediaMessage(request, GetAlbumMediaInfoPageSuccess,
                GetAlbumMediaInfoPageFail, Token);
        }

        /// <summary>
        /// Parses the album page and, when it has at least five entries, starts the URL chain at
        /// _mediaInfoNum. With fewer than five, the fetch ends without any URL request, and
        /// PlayVideo asks again on the next click.
        /// </summary>
        void GetAlbumMediaInfoPageSuccess(BBJsonObject data)
        {
            if (IsDisposed)
            {
                return;
            }

            var res = data.AsDictionary()["albumMediaData"].AsList();
            // The array is sized from the first non-empty response; later responses fill the
            // existing slots up to that length.
            if (_mediaInfos == null || _mediaInfos.Length == 0)
            {
                _mediaInfos = new MediaInfo[res.Count];
            }

            for (int i = 0; i < _mediaInfos.Length; i++)
            {
                _mediaInfos[i] = new MediaInfo(res[i]);
            }

            if (_mediaInfos.Length < 5)
            {
                _isTryNetConnectAgain = false;
                if (_isTryGet)
                {
                    _isTryGet = false;
                    AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
                }

                return;
            }

            GetMediaUrl(_mediaInfos[_mediaInfoNum].mediaID);
        }

        /// <summary>
        /// Sends one media request for the given entry; the result arrives in GetMediaInfoSuccess
        /// or GetMediaInfoFail.
        /// </summary>
        void GetMediaUrl(string mediaID)
        {
            if (IsDisposed)
            {
                return;
            }

            var request = new MediaRequest();
            request.mediaID = mediaID;
            request.retry = "1";
            request.level = "0";
            request.standardTypes = "0";
            _networkMessageProxy.SendMediaMessage(request, GetMediaInfoSuccess, GetMediaInfoFail, Token);
        }

        /// <summary>
        /// Appends the first URL of each response and requests the next entry until five are
        /// stored. Example: starting at _mediaInfoNum 0, responses one to four move it to 1, 2, 3
        /// and 4 and request those entries. The fifth response brings the count to 5, resets the
        /// index to 0 and ends the fetch. Playback starts only if a click asked for it.
        /// </summary>
        void GetMediaInfoSuccess(BBJsonObject data)
        {
            if (IsDisposed)
            {
                return;
            }

            var res = data.AsDictionary()["urlList"].AsArray<string>();
            _mediaUrlList.Add(res[0]);
            if (_mediaUrlList.Count < 5)
            {
                // Wraps at 5, so only the first five album entries are used.
                _mediaInfoNum = (_mediaInfoNum + 1) % 5;
                GetMediaUrl(_mediaInfos[_mediaInfoNum].mediaID);
            }
            else
            {
                _mediaInfoNum = 0;
                _isTryNetConnectAgain = false;
             
                if (_isTryGet)
                {
                    AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
                    _isTryGet = false;
                    ContinuePlay();
                }
            }
        }

        /// <summary>
        /// Starts loading URL urlNum on the active backend, with the screen blended to off and the
        /// spinner visible. The picture appears later, in PrepareFinish or the FirstFrameReady
        /// event. _currentUrl is incremented here, before loading finishes, so an error handler
        /// sees the index of the next URL.
        /// </summary>
        void PlayMediaByUrl(int urlNum)
        {
            if (IsDisposed)
            {
                return;
            }

            _televisionMat.SetFloat("_Transitions", 1f);
            _loading.gameObject.SetActive(true);
            if (_isVideoPlayer)
            {
                _videoPlayer = _televisionGo.GetOrAddComponent<VideoPlayer>();
                _videoPlayer.enabled = true;
                // The AudioSource is added in the same block as the event subscriptions. Its
                // presence marks this VideoPlayer as already configured, so the handlers are not
                // subscribed twice.
                if (null == _televisionGo.GetComponent<AudioSource>())
                {
                    var audioSource = _televisionGo.AddComponent<AudioSource>();

                    _videoPlayer.timeUpdateMode = VideoTimeUpdateMode.GameTime;
                    _videoPlayer.aspectRatio = VideoAspectRatio.FitInside;
                    _videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
                    _videoPlayer.SetTargetAudioSource(0, audioSource);

                    _videoPlayer.loopPointReached += OnVideoEnd;
                    _videoPlayer.errorReceived += OnErrorReceived;
                    _videoPlayer.prepareCompleted += PrepareFinish;
                }

                SetupTexture();
                // Prepare loads asynchronously; prepareCompleted then calls PrepareFinish, which
                // starts playback.
                _videoPlayer.url = _mediaUrlList[urlNum];
                _videoPlayer.Prepare();
            }
            else
            {
                // Unity's overloaded equality reports a destroyed component as null. A player
                // destroyed by PlayOver or CloseTelevision is therefore recreated here with a
                // fresh event listener.
                if (null == _mediaPlayer)
                {
                    _mediaPlayer = new GameObject("MediaPlayer").AddComponent<MediaPlayer>();
                    _mediaPlayer.Events.AddListener(MediaPlayerEvents);
                }
                else
                {
                    _mediaPlayer.enabled = true;
                }

                // Toggling makes ApplyToMesh run its disable and enable handlers before the player
                // is assigned.
                _applyToMesh.enabled = false;
                _applyToMesh.enabled = true;
                _applyToMesh.Player = _mediaPlayer;
                _mediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, _mediaUrlList[urlNum]);
                _mediaPlayer.AutoOpen = false;
                _mediaPlayer.AutoStart = false;
            }

            _currentUrl++;
        }

        /// <summary>
        /// VideoPlayer counterpart of the FirstFrameReady branch. It hides the spinner, plays the
        /// open sound and effect, and re-enables the click collider and close button before
        /// playing.
        /// </summary>
        void PrepareFinish(VideoPlayer source)
        {
            if (IsDisposed)
            {
                return;
            }

            _loading.gameObject.SetActive(false);
            _televisionGo.GetComponent<MeshRenderer>().materials[1].SetFloat("_Transitions", 1f);
            Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01077.ogg");
            if (null != _televisionGo)
            {
                _televisionGo.GetComponent<MeshRenderer>().materials[1].DOFloat(1f, "_Transitions", 0.1f)
                    .SetLink(_televisionGo);
            }

            // Deactivating first restarts the effect even if it is still active from an earlier
            // open.
            if (null != _televisionOpenEffect)
            {
                _televisionOpenEffect.SetActive(false);
                _televisionOpenEffect.SetActive(true);
            }

            _tempBox.enabled = true;
            _closeButton.SetBoxCollider(true);
            // _isPlaying is set here so BecameInvisible and the close button treat VideoPlayer
            // playback as playing.
            _videoPlayer.Play();
            _isPlaying = true;
        }

        /// <summary>
        /// Points the VideoPlayer and the screen's _MainTex2 at the shared render texture,
        /// allocating one if needed. The texture is cleared to white first, because a pooled
        /// temporary texture can hold stale pixels.
        /// </summary>
        void SetupTexture()
        {
            if (IsDisposed)
            {
                return;
            }

            // The render texture is created at the resolution for the current performance level
            // when none is held, and reused until it is returned. Low gives 640x360, Medium
            // 960x540, and anything else 1920x1080.
            if (null == _rt)
            {
                switch (Sys.Perf.Overall)
                {
                    case Sys.PerfLevel.Low:
                        _rt = RenderTexture.GetTemporary(640, 360, 24);
                        _rt.antiAliasing = 1;
                        break;
                    case Sys.PerfLevel.Medium:
                        _rt = RenderTexture.GetTemporary(960, 540, 24);
                        _rt.antiAliasing = 2;
                        break;
                    default:
                        _rt = RenderTexture.GetTemporary(1920, 1080, 24);
                        _rt.antiAliasing = 4;
                        break;
                }

                _rt.filterMode = FilterMode.Bilinear;
                _rt.wrapMode = TextureWrapMode.Repeat;
            }

            Graphics.SetRenderTarget(_rt);
            GL.PushMatrix();
            GL.Clear(true, true, Color.white);
            GL.PopMatrix();
            _videoPlayer.targetTexture = _rt;
            _televisionMat.SetTexture("_MainTex2", _rt);
        }

        /// <summary>
        /// Natural end of a VideoPlayer clip. It turns the set off with effects, which resets
        /// _currentUrl to 0, and disables the close button's collider.
        /// </summary>
        void OnVideoEnd(VideoPlayer source)
        {
            if (IsDisposed)
            {
                return;
            }

            PlayOver();
            _closeButton.SetBoxCollider(false);
        }

        /// <summary>
        /// Event handler for the MediaPlayer path. FirstFrameReady shows the picture and starts
        /// playback, and Started lowers background music to 0.5 along with the other living-room
        /// sounds. FinishedPlaying ends the video like OnVideoEnd, and Error goes through
        /// OnErrorReceived to try the next URL.
        /// </summary>
        void MediaPlayerEvents(MediaPlayer mediaPlayer, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            switch (eventType)
            {
                case MediaPlayerEvent.EventType.FirstFrameReady:

                    if (IsDisposed)
                    {
                        return;
                    }

                    _loading.gameObject.SetActive(false);
                    Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01077.ogg");
                    if (null != _televisionGo)
                    {
                        // Blends the screen from off (1) to the picture (0) over 0.1 seconds.
                        _televisionMat.DOFloat(0f, "_Transitions", 0.1f).SetLink(_televisionGo);
                    }

                    if (null != _televisionOpenEffect)
                    {
                        _televisionOpenEffect.SetActive(false);
                        _televisionOpenEffect.SetActive(true);
                    }

                    _tempBox.enabled = true;
                    _closeButton.SetBoxCollider(true);
                    mediaPlayer.Play();
                    _isPlaying = true;
                    break;
                case MediaPlayerEvent.EventType.Started:
                    AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 0.5f, 0.2f);
                    AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").DownLivingRoomOtherVol(
                        HouseFurnitureAreaType.电视机区);
                    break;
                case MediaPlayerEvent.EventType.Closing:

                    break;
                case MediaPlayerEvent.EventType.FinishedPlaying:

                    if (IsDisposed)
                    {
                        return;
                    }

                    PlayOver();
                    _closeButton.SetBoxCollider(false);
                    break;
                case MediaPlayerEvent.EventType.Error:

                    OnErrorReceived(null, null);

                    break;
            }
        }

        /// <summary>
        /// Failure of one per-entry URL request. It ends the fetch so that a later PlayVideo can
        /// start a new one, and restarts the entry index at 0. URLs already gathered stay in
        /// _mediaUrlList.
        /// </summary>
        void GetMediaInfoFail(string code, string msg)
        {
            if (IsDisposed)
            {
                return;
            }

            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", "网络连接失败");
            _isTryNetConnectAgain = false;
            _mediaInfoNum = 0;
            if (null != code)
                Log.Error(code);
            if (null != msg)
                Log.Error(msg);
        }
         
        /// <summary>
        /// Failure of the album request. It ends the fetch and logs whichever code and message were
        /// given.
        /// </summary>
        void GetAlbumMediaInfoPageFail(string code, string msg)
        {
            if (IsDisposed)
            {
                return;
            }

            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", "网络连接失败");
            _isTryNetConnectAgain = false;
            if (null != code)
                Log.Error(code);
            if (null != msg)
                Log.Error(msg);
        }

        /// <summary>
        /// Skips a failed video by playing the next URL, or turns the set off once the cycle is
        /// used up. PlayMediaByUrl has already incremented _currentUrl, so an error on URL 2 leaves
        /// it at 3 and URL 3 is tried. An error on URL 4 leaves 5, which closes the set and moves
        /// to 6; the next PlayVideo wraps 6 to 0.
        /// </summary>
        void OnErrorReceived(VideoPlayer player, string message)
        {
            if (IsDisposed)
            {
                return;
            }
            
            Log.Info("视频播放失败" + message, Color.cyan);
            _currentUrl %= 6;

            if (_currentUrl == 5)
            {
                CloseTelevision();
                _currentUrl++;
                return;
            }

            ContinuePlay();
        }

        /// <summary>
        /// Stops whichever backend is active and restores living-room volumes. With isEffect it
        /// also plays the off sound and effect and restarts the URL cycle at 0. Without it, as on
        /// the offline paths, the screen keeps what the caller set and _currentUrl keeps its value.
        /// </summary>
        private void PlayOver(bool isEffect = true)
        {
            _loading.gameObject.SetActive(false);
            if (_isVideoPlayer)
            {
                if (null != _videoPlayer)
                {
                    _videoPlayer.Stop();
                    _videoPlayer.enabled = false;
                    // The temporary render texture is returned to the pool and its references are
                    // cleared, so SetupTexture allocates a new one.
                    if (null != _videoPlayer.targetTexture)
                    {
                        RenderTexture.ReleaseTemporary(_videoPlayer.targetTexture);
                        _videoPlayer.targetTexture = null;
                        _rt = null;
                    }
                }
            }
            else
            {
                if (null != _mediaPlayer)
                {
                    // The MediaPlayer lives on its own GameObject created in PlayMediaByUrl, so
                    // the whole object is destroyed rather than just the component.
                    Object.Destroy(_mediaPlayer.gameObject);
                }
            }

            _isPlaying = false;
            AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").ResetLivingRoomOtherVol(
                HouseFurnitureAreaType.电视机区);

            if (isEffect)
            {
                Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01078.ogg");
                _televisionMat.DOFloat(1f, "_Transitions", 0.1f).SetLink(_televisionGo);
                _televisionCloseEffect.SetActive(false);
                _televisionCloseEffect.SetActive(true);
                _currentUrl = 0;
            }
        }

        /// <summary>
        /// Stops the VideoPlayer and detaches its handlers, or destroys the MediaPlayer object. It
        /// also unhooks the visibility callback registered in InitFurniture.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isVideoPlayer)
            {
                if (null != _videoPlayer)
                {
                    _videoPlayer.Stop();
                    if (null != _videoPlayer.targetTexture)
                    {
                        _videoPlayer.targetTexture.Release();
                    }
                    _videoPlayer.url = null;
                    _videoPlayer.clip = null;
                    _videoPlayer.loopPointReached -= OnVideoEnd;
                    _videoPlayer.errorReceived -= OnErrorReceived;
                    _videoPlayer.prepareCompleted -= PrepareFinish;
                }

                if (null != _rt)
                {
                    _rt.Release();
                }
            }
            else
            {
                if (null != _mediaPlayer)
                {
                    Object.Destroy(_mediaPlayer.gameObject);
                }
            }

            if (_clickUpHandler != null)
            {
                _clickUpHandler.CancelInvoke();
            }

            RemoveInteractiveState(gameObject);
            if (null != _televisionGo)
            {
                _televisionGo.UnHandleOnBecameInvisibleEvent(BecameInvisible);
            } 
        }
        /// <summary>
        /// Press feedback: a click sound and a 1.1x scale-up over 0.125 seconds. It is skipped when
        /// interaction isn't allowed or a flower unlock is showing.
        /// </summary>
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive() || _isShowingFlowerUnlock)
            {
                return;
            }

            base.ClickDown(data);

            Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            transform.DOScale(_oriScale * 1.1f, 0.125f).SetLink(this.gameObject);
        }

        /// <summary>
        /// Release handler. Offline, it shows the disconnect image and stops playback without
        /// effects. Online, an idle set first sends the player through a question, while a playing
        /// set switches straight to the next video.
        /// </summary>
        protected override void ClickUp(PointerEventData data)
        {
            if (!opb)
            {
                return;
            }

            base.ClickUp(data);
            if (CheckIsIgnoreClick(data.position))
            {
                return;
            }

            if (Sys.Info.NetworkInfo == Sys.NetworkInfoValue.Unknown ||
                Application.internetReachability == NetworkReachability.NotReachable)
            {
                Voice.Play("_com/audio/voice/vhzty00004.ogg",
                    new PlayOptions() {PlayPolicy = PlayPolicy.QueueIgnoreSame});
                if (null != _televisionGo)
                {
                    // On iOS the texture scale is reset to 1,1 before the disconnect image is
                    // shown.
                    if (Sys.Info.IsIOSPlatform)
                    {
                        _televisionMat.SetTextureScale("_MainTex2", new Vector2(1f, 1f));
                    }

                    _televisionMat.SetTexture("_MainTex2", _oriTex);
                    _televisionMat.SetFloat("_Transitions", 1f);
                }

                _tempBox.enabled = true;
                PlayOver(false);
                return;
            }

            _televisionMat.SetTexture("_MainTex2", _blueOriTex);
            if (!_isPlaying)
            {
                // _isShowQuestion stays set until ContinuePlayVideo runs, so repeated clicks
                // during the camera move or the question are ignored.
                if (_isShowQuestion || HouseProxy.hasOpenClickMask)
                {
                    return;
                }

                _isShowQuestion = true;
                HouseProxy.ForceEndAllInput();
                HouseProxy.HouseCameraWidget.ForceClearTouch();
                AppCore.Facade.SendNotification("homelandcmds_show_click_mask");
                // ShowQuestion is passed as the callback of the camera move toward the set's x
                // position.
                HouseProxy.HouseCameraWidget.AutoMoveToTaregt(transform.position.x, ShowQuestion);
            }
            else
            {
                // A channel switch reports the interaction with false, unlike a correct answer in
                // ContinuePlayVideo, which can report true.
                HouseProxy.SendInteractive(toolName, false);
                _tempBox.enabled = false;
                PlayVideo();
            }
        }
        
        /// <summary>
        /// On the first click ever, the introduction voice plays and the question waits for its
        /// length; otherwise the delay is 0. The television question is then requested.
        /// </summary>
        async void ShowQuestion()
        {
            //tips: 为了播放音效，延迟答题
            var delay = 0f;
            var homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            if (homelandProxy.HasFirstClickTelevision())
            {
                homelandProxy.CompleteFirstClickTelevision();
                delay = Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01211.ogg").Length;
            }

            await UniTask.DelaySeconds(delay).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy").isShowOther = true;
            AppCore.Facade.SendNotification("homelandquestioncmds_click_pop_to_question", 0,
                QuestionMachineType.Television);
        }

        /// <summary>
        /// Gatekeeper for every start. Offline, it shows the disconnect image, and the sixth step
        /// of the cycle turns the set off. A missing or incomplete URL list triggers a click-driven
        /// fetch; otherwise ContinuePlay starts _currentUrl. Example: after URLs 0 to 4 have each
        /// started, _currentUrl is 5, so the next call closes the set and sets 6. The call after
        /// that wraps 6 to 0 and starts URL 0 again.
        /// </summary>
        void PlayVideo()
        {
            if (Sys.Info.NetworkInfo == Sys.NetworkInfoValue.Unknown ||
                Application.internetReachability == NetworkReachability.NotReachable)
            {
                PlayOver(false);
                Voice.Play("_com/audio/voice/vhzty00004.ogg",
                    new PlayOptions() {PlayPolicy = PlayPolicy.QueueIgnoreSame});
                if (null != _televisionGo)
                {
                    if (Sys.Info.IsIOSPlatform)
                    {
                        _televisionMat.SetTextureScale("_MainTex2", new Vector2(1f, 1f));
                    }

                    _televisionMat.SetTexture("_MainTex2", _oriTex);
                    _televisionMat.SetFloat("_Transitions", 1f);
                }

                _tempBox.enabled = true;
                return;
            }

            _televisionMat.SetTexture("_MainTex2", _blueOriTex);

            _currentUrl %= 6;
            _tempBox.enabled = false;

            //tips: 内置的地址只有5个,播放第六个视频需要关闭电视
            if (_currentUrl == 5)
            {
                CloseTelevision();
                _currentUrl++;
                return;
            }

            if (_clickUpHandler != null)
            {
                _clickUpHandler.CancelInvoke();
            }

            // Requires exactly five URLs. GetAlbumMediaInfoPage(true) starts playback itself when
            // the fifth arrives, and the collider is re-enabled so the set stays clickable
            // meanwhile.
            if (_mediaUrlList == null || _mediaUrlList.Count != 5)
            {
                GetAlbumMediaInfoPage(true);
                _tempBox.enabled = true;
                return;
            }

            ContinuePlay();
        }

        /// <summary>
        /// On the VideoPlayer path, re-enables the player and rebinds a render texture before
        /// PlayMediaByUrl loads the URL at _currentUrl.
        /// </summary>
        void ContinuePlay()
        {
            if (IsDisposed)
            {
                return;
            }

            if (_isVideoPlayer && null != _videoPlayer)
            {
                if (!_videoPlayer.enabled)
                {
                    _videoPlayer.enabled = true;
                }

                if (null != _videoPlayer.targetTexture)
                {
                    _videoPlayer.targetTexture.Release();
                }

                SetupTexture();
            }

            PlayMediaByUrl(_currentUrl);
        }

        /// <summary>
        /// Turns the set off with sound, effect and volume restore, disables the active backend and
        /// the close button, and re-enables the click collider. It leaves _currentUrl alone;
        /// callers reset or advance it.
        /// </summary>
        private void CloseTelevision()
        {
            _isPlaying = false;
            AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 1f, 0.2f);
            AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").ResetLivingRoomOtherVol(
                HouseFurnitureAreaType.电视机区);
            Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01078.ogg");
            if (null != _televisionGo)
            {
                _televisionMat.DOFloat(1f, "_Transitions", 0.1f).SetLink(_televisionGo);
            }

            if (null != _televisionCloseEffect)
            {
                _televisionCloseEffect.SetActive(false);
                _televisionCloseEffect.SetActive(true);
            }

            _tempBox.enabled = true;
            if (_isVideoPlayer)
            {
                _videoPlayer.enabled = false;
            }
            else
            {
                if (null != _applyToMesh)
                {
                    _applyToMesh.enabled = false;
                }

                if (null != _mediaPlayer)
                {
                    Object.Destroy(_mediaPlayer.gameObject);
                }
            }
            _closeButton.SetBoxCollider(false);
            _loading.gameObject.SetActive(false);
        }

        /// <summary>
        /// After the base flower state, makes the set clickable and shows the normal node. It
        /// fetches the collider if InitFurniture has not yet set it.
        /// </summary>
        protected override async UniTask SetFlowerState(int price)
        {
            await base.SetFlowerState(price).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            SetInteractiveState(gameObject);
            SetIsCanClick(true);
            BaseView.FindObject("正常", transform).SetActive(true);
            if (_tempBox == null)
            {
                _tempBox = gameObject.GetComponent<BoxCollider>();
            }

            _tempBox.enabled = true;
        }

        /// <summary>
        /// On first normal init, builds the close button, whose click turns a playing set off and
        /// restarts the cycle. It takes the on and off effects as the first two children of the
        /// effect holder's first child, and both start hidden. Otherwise only the tag is shown.
        /// </summary>
        public override async UniTask SetNormalState()
        {
            await UniTask.CompletedTask.SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            if (IsNeedInitNormal())
            {
                _closeButton = AddWidget<HlSceneButtonBaseWidget>(
                    BaseView.FindObject("正常/汉字主版本-精灵之家-客厅-电视机按键", transform).transform);
                _closeButton.SetClickCallback(() =>
                {
                    if (_isPlaying)
                    {
                        _currentUrl = 0;
                        CloseTelevision();
                    }
                });
                _closeButton.SetIsCanClick(true);
                SetIsCanClick(true);
                RemoveInteractiveState(gameObject);
                SetInteractiveState(gameObject);
                _normalCheckObj = BaseView.FindObject("正常/检测区", transform);
                _televisionEffect = BaseView.FindObject("正常/电视开关机特效", transform);
                EffectManager.ShowHolders("电视开关机特效", _televisionEffect);
                _televisionOpenEffect = _televisionEffect.transform.GetChild(0).GetChild(0).gameObject;
                _televisionCloseEffect = _televisionEffect.transform.GetChild(0).GetChild(1).gameObject;
                _televisionOpenEffect.SetActive(false);
                _televisionCloseEffect.SetActive(false);
            }
            else
            {
                ShowTag();
            }

            await base.SetNormalState().SuppressCancellationThrow();
        }

        /// <summary>
        /// Moves the tool tip to the fall point for posState and hides the tag. It then seats the
        /// sprite at that seat with a zeroed local position, rotation and unit scale.
        /// </summary>
        public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);
            
            ReadToolName();   
            HideTag();
            AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").SetToolTipPosByName(
                _spriteSitParent[posState].name,
                _spriteFallPoint[posState].position);
            sprite.transform.SetParent(_spriteSitParent[posState]);
            sprite.transform.localPosition = Vector3.zero;
            sprite.transform.localEulerAngles = Vector3.zero;
            sprite.transform.localScale = Vector3.one;
        }

        public override void RevertSpriteByDrag(string spriteParentName)
        {
            base.RevertSpriteByDrag(spriteParentName);
            ShowTag();
        }

        /// <summary>
        /// Tweens _volFactor to 0.8 over 0.3 seconds, replacing any running volume tween.
        /// </summary>
        public void DownVoice()
        {
            _changeVolTween?.Kill();
            _changeVolTween = DOTween.To(() => _volFactor, x => _volFactor = x, 0.8f, 0.3f).SetEase(Ease.Linear)
                .SetLink(gameObject);
        }

        public void ResetVoice()
        {
            _changeVolTween?.Kill();
            _changeVolTween = DOTween.To(() => _volFactor, x => _volFactor = x, 1f, 0.3f).SetEase(Ease.Linear)
                .SetLink(gameObject);
        }

        /// <summary>
        /// Result of the question. On success the interaction is reported, with true only when the
        /// current mission targets the television, and playback starts. In either case the question
        /// lock is released.
        /// </summary>
        public void ContinuePlayVideo(bool isSuccess)
        {
            //tips: 需要点击答题按钮，才会去影响任务状态
            if (isSuccess)
            {
                if (HouseProxy.CheckTargetMissionTypeSprite(FurnitureType.客厅_家具_电视机.ToString()))
                {
                    HouseProxy.SendInteractive(toolName, true);
                }
                else
                {
                    HouseProxy.SendInteractive(toolName, false);
                }

                PlayVideo();
            }

            _isShowQuestion = false;
        }

        /// <summary>
        /// Plays the new-item effect 0.3 units below the set. 0.1 seconds later it swaps the normal
        /// copy named in InitFurniture for the reskinned one. The returned 0.6 is a fixed value for
        /// the caller.
        /// </summary>
        public override float ShowNew()
        {
            ShowNewEffect(
                BaseView.FindObject("汉字主版本-精灵之家-客厅-电视机", _televisionTrans).transform.position + Vector3.down * 0.3f,
                2);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                //二段换皮
                var normalToolSp = BaseView.FindObject("正常/客厅_家具_电视机_正常", transform);
                normalToolSp.SetActive(false);
                Object.Destroy(normalToolSp);

                _televisionTrans.gameObject.SetActive(true);
                SetNewState();
            }, 0.1f);

            return 0.6f;
        }

        /// <summary>
        /// Pauses or resumes whichever backend is active; nothing happens if its player was never
        /// created.
        /// </summary>
        public void SetIsPausePlayVideo(bool isPause)
        {
            if (isPause)
            {
                //tips: 松手的时候需要把视频暂停掉
                Log.Info("暂停视频播放");
                if (_isVideoPlayer && null != _videoPlayer)
                {
                    _videoPlayer.Pause();
                }

                if (!_isVideoPlayer && null != _mediaPlayer)
                {
                    _mediaPlayer.Pause();
                }
            }
            else
            {
                Log.Info("继续视频播放");
                if (_isVideoPlayer && null != _videoPlayer)
                {
                    _videoPlayer.Play();
                }

                if (!_isVideoPlayer && null != _mediaPlayer)
                {
                    _mediaPlayer.Play();
                }
            }
        }
    }
}
