/*
 * Runs a camera-based word-card scanner. A device camera feeds a raw image, and after a short
 * delay a frame loop repeatedly crops the middle of the current camera frame into a 224x224 render
 * texture and runs a classification model on it. Confident results become words, and up to six of
 * them fill slots on the screen. Notices from other windows pause or resume scanning, switch
 * cameras, restart the app, or start the game once downloads finish. OnInitData and OnInitWidget
 * build the slots, render texture and model, OnRegistered hooks buttons and the frame loop, and
 * OnShowed resets state and opens the camera. Pressing play checks VIP status, word count and
 * missing asset segments before entering the learn or review game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using App.Main;
using Babybus.Evo.Caching;
using Babybus.Evo.Gestures;
using static Hotfix.Audio;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Download;
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using static XPI.Sys;
using static UnityEngine.Screen;
using HotfixUIs = Hotfix.ChineseCharacter.Main.UIs;
using Log = XPI.Log;
using Object = UnityEngine.Object;
using AsyncOperation = UnityEngine.AsyncOperation;
using Screen = UnityEngine.Screen;
using Babybus.Evo.ScreenAdapter;
using Unity.Sentis;
using Babybus.Evo.SentisYOLO;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class UI_Wnd_ArCardScanMediator : ViewMediator
    {

        /// <summary>
        /// Hides the base NAME and is passed to the base constructor as this mediator's
        /// registration name.
        /// </summary>
        public new const string NAME = "UI_Wnd_ArCardScanMediator";
        /// <summary>
        /// Set with an `as` cast, so it is null when the view component is another type, and every
        /// later view access would then throw.
        /// </summary>
        private readonly UI_Wnd_ArCardScanView _view;

        private GameProxy _gameProxy;
        private ArCardCommonProxy _arCardCommonProxy;
        private TableDataProxy _tableDataProxy;
        private SegmentDownloadProxy _downloadProxy;
        private AssetUtilityProxy _assetUtilityProxy;
        private GlobalEventProxy _globalEventProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private ResourceUtilityProxy _resourceUtilityProxy;
        private NativeProtocolProxy _protocolProxy;

        private bool _isShowing;
        private bool _isCharacterReview;
        /// <summary>
        /// True while one detection pass (crop, model run, result handling and rest delay) is in
        /// progress. OnUpdate starts no new pass while it is set.
        /// </summary>
        private bool _isDetect;
        private bool _isInitForiOS;

        private ScanTitleWidget _titleWidget;
        private ScanShowCardWidget _showCardWidget;
        private List<ScanWordItemWidget> _wordItemList = new List<ScanWordItemWidget>();

        private ITimeHandler _timeHandler;
        private Tweener _tweener;
        /// <summary>
        /// Seconds since the last hint audio. At 8, TipRunning plays the hint. It is reset by
        /// SetPauseTimer, ChangeCamera, ScanWord and the end of PlayTip.
        /// </summary>
        private float _timer;
        /// <summary>
        /// Realtime of the last accepted word or "full"/"duplicate" toast. It limits those toasts
        /// and voice clips to one per 3 seconds.
        /// </summary>
        private float _lastDetectWordTip;
        /// <summary>
        /// Only reset in OnShowed, so it gives a one-time half-second wait before the first
        /// detection after the screen shows.
        /// </summary>
        private float _delayScanTimer;
        private float _scanRestTime;//检测到字后的休息时间

        private bool _isPauseTimer;
        private List<string> _segments;

        /// <summary>
        /// Read from the proxy and passed unchanged to every DetectAsync call.
        /// </summary>
        private int _nthLayer;

        private ClassifyV8 _classify;

        private WebCamTexture _camTexture;
        private int _camWidth;
        private int _camHeight;
        private bool _isInitCamera;
        private bool _isFrontFacing;
        /// <summary>
        /// Class id of the last top result, and -1 before any result. Used to count repeats of the
        /// same low-confidence class.
        /// </summary>
        private int _lastDetectID = -1;

        private RenderTexture _renderTexture;
        private Texture2D _tempTexture2D;
        private bool _isLoadedWordAudio;

        private bool _isStart;
        private bool _isReadyCamera;
        private bool _isCanOpreation;
        /// <summary>
        /// Set only when CheckCameras finds a switchable setup. It gates OnClickCameraSetBtn.
        /// </summary>
        private bool _isCanCutCamera;
        private bool _isNeedShowCameraChoice;
        /// <summary>
        /// Top score of the last held-back low-confidence result. DealResult accepts a result when
        /// both it and this stored score reach 0.7.
        /// </summary>
        private float _lastDefectScore;
        private string _word;
        private bool _isOpenSave;

        /// <summary>
        /// Seconds spent waiting for the first camera frame. At 10 the loop pauses and a restart
        /// prompt appears.
        /// </summary>
        private float _openCameraTimer;
        /// <summary>
        /// Counts finished detection passes. DetectWord unloads unused assets when it exceeds 2, so
        /// the counts go 0,1,2,3 and every fourth pass triggers an unload.
        /// </summary>
        private int _unloadCount;
        private IAudioPlaybackInfo _tipAudioInfo;

        private bool _isCheckCamera;
        /// <summary>
        /// Realtime of the last accepted camera button press. Both camera buttons throttle against
        /// it.
        /// </summary>
        private float _lastClickCameraTime;
        /// <summary>
        /// True only while DownloadAssets loads its catalog. It blocks scanning, hints, new words
        /// and repeat play presses.
        /// </summary>
        private bool _isClicked;
        /// <summary>
        /// Number of consecutive passes whose low-confidence top class was the same. Reaching 3
        /// forces acceptance in DealResult.
        /// </summary>
        private int _dectectCount = 1;

        public UI_Wnd_ArCardScanMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ArCardScanView;
        }
        
        /// <summary>
        /// Names of the notices that HandleNotices switches on. A name missing here never reaches
        /// its case.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> result = new List<string>();
            result.Add("arcardcmds_download_success");
            result.Add("arcardcmds_download_fail");
            result.Add("arcardcmds_pause_scan");
            result.Add("arcardcmds_unpause_scan");
            result.Add("arcardcmds_change_camera");
            result.Add("arcardcmds_restart_app");
            result.Add("appcmd_need_refresh_scene");
            result.Add("appcmd_application_pause");
            return result;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "arcardcmds_download_success":
                    EnterArCardGame(true);
                    break;
                case "arcardcmds_download_fail":
                    // DownloadAssets set _isPauseTimer without pausing the camera, so clearing it
                    // is enough to resume the frame loop after a failed download.
                    _isPauseTimer = false;
                    break;
                case "arcardcmds_pause_scan":
                    SetPauseTimer(true);
                    SendNotification("arcardcmds_pause_bgm");
                    break;
                case "arcardcmds_unpause_scan":
                    SetPauseTimer(false);
                    SendNotification("arcardcmds_unpause_bgm");
                    break;
                case "arcardcmds_change_camera":
                    // When the stored state is already front-facing, this notice only resumes
                    // scanning and confirms the rear lens with a toast. Otherwise ChangeCamera
                    // rebuilds the camera from the proxy's current camera state.
                    if (_isFrontFacing)
                    {
                        SetPauseTimer(false);
                        SendNotification("arcardcmds_unpause_bgm");
                        SendNotification("appcmd_skip_show_toast", "后置镜头设置成功");
                    }
                    else
                    {
                        ChangeCamera();
                    }
                    break;
                case "arcardcmds_restart_app":
                    // The waiting UI is opened before the native quit call.
                    SendNotification("appcmd_open_waiting_ui", "", true);
                    AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME).Quit();
                    break;
                case "appcmd_need_refresh_scene":
                    // The refresh request is recorded in the proxy only while this screen is
                    // shown.
                    if (_isShowing)
                        _arCardCommonProxy.SetNeedRefresh(true);
                    break;
                case "appcmd_application_pause":
                    // args[0] must be a boxed bool, or the cast throws.
                    OnApplicationPause((bool) args[0]);
                    break;
            }
        }

        /// <summary>
        /// Must run before the widgets and the frame loop use these proxies. InitWordItem also
        /// needs the view's slot parent to exist.
        /// </summary>
        public override void OnInitData()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _arCardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME);
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME);
            _globalEventProxy = AppCore.Facade.GetProxy<GlobalEventProxy>(GlobalEventProxy.NAME);
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);
            InitWordItem();
            if (Info.IsIOSPlatform)
                _isInitForiOS = _arCardCommonProxy.GetIOSInitState();
        }

        /// <summary>
        /// Creates one slot widget per child of WordItemParent, in child order. That order decides
        /// which empty slot GetNullWordItem fills first. Each slot's delete callback is
        /// OnClickDelete.
        /// </summary>
        private void InitWordItem()
        {
            int count = _view.WordItemParent.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform item = _view.WordItemParent.transform.GetChild(i);
                ScanWordItemWidget itemWidget = this.AddWidget<ScanWordItemWidget>(item);
                itemWidget.Init(OnClickDelete);
                _wordItemList.Add(itemWidget);
            }
        }

        public override void OnInitWidget()
        {
            _titleWidget = this.AddWidget<ScanTitleWidget>(_view.Title.transform);
            _showCardWidget = this.AddWidget<ScanShowCardWidget>(_view.ShowCard.transform);
            CreateRenderTexture();
            // InitClassfy is async void and returns at its first await, so _classify stays null
            // for a while. RunScanWord checks for null until the model is ready.
            InitClassfy();
            _view.CameraSet.SetActive(false);
        }

        private async void InitClassfy()
        {
            _nthLayer = _arCardCommonProxy.GetNthLayer();
            _scanRestTime = _arCardCommonProxy.GetScanRestTime();
            // Load is tied to the mediator's token. Afterwards the code checks Destroyed because
            // the mediator may be removed while loading.
            IRes<ModelAsset> modelAsset = await AppCore.Res.LoadAsync<ModelAsset>("arcard.seg/model/best.onnx", this.Token);
            if (this.Destroyed || !modelAsset.IsLoaded)
                return;
            try
            {
                // The 224 matches the square render texture size built in CreateRenderTexture,
                // which is the only input DetectWord gives the model.
                _classify = new ClassifyV8(modelAsset.Result, _arCardCommonProxy.GetBackendType(), 224, 0.3f);
            }
            catch (Exception e)
            {
                // A construction failure is logged but not rethrown. _classify stays null, which
                // disables scanning, while the word audio catalog below still loads.
                Log.Exception(new Exception("ai识别模型初始化失败：" + e.Message));
                Log.Info("ai识别模型初始化失败");
            }

            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            // The result gates PlayWordAudio, so word pronunciation is silent if this catalog load
            // fails.
            _isLoadedWordAudio = await _assetUtilityProxy.LoadSegmentCatalog(segmentProxy.pronunciation, ProjectID.WordAsset);
        }

        protected override void OnRegistered()
        {
            _view.Back_Button.onClick.AddListener(OnClickBackBtn);
            _view.CameraSet_Button.onClick.AddListener(OnClickCameraSetBtn);
            _view.CameraChoice_Button.onClick.AddListener(OnClickCameraChoiceBtn);
            _view.Operation_Button.onClick.AddListener(OnClickOperationBtn);
            _view.PlayBtn_Button.onClick.AddListener(OnClickPlayBtn);
            // Tapping the camera frame runs the same guarded handler as the camera switch button.
            _view.FrameView.OnClick(OnClickCameraSetBtn);
            // The handle is kept so OnRemoved can detach OnUpdate from the scene's frame loop.
            _timeHandler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate);
            // A 1.2x scale pulse of 0.8 seconds that yoyos forever and is linked to the PlayBtn
            // object. It stays paused until SetPlayAnimation plays it at six words.
            _tweener = _view.PlayBtn.transform.DOScale(1.2f, 0.8f).SetLoops(-1, LoopType.Yoyo).SetLink(_view.PlayBtn);
            _tweener.Pause();
            InitCheat();
        }
        
        private void InitCheat()
        {
            // The cheat group is only created in debug builds, and OnRemoved removes it under the
            // same check.
            if (!Info.IsDebugBuild)
                return;
            Cheat.ICheatGroup group = Cheat.GetGroup("AR字卡");
            // The typed text goes into _word. "增加新字" then feeds it to ScanWord, skipping the
            // camera but keeping all of ScanWord's checks.
            group.AddCheat(Cheat.Entry.StringField("输入AR字", _word, (word) => { _word = word; }));
            group.AddCheat(Cheat.Entry.Button("增加新字", CheatAddWordItem));
            group.AddCheat(Cheat.Entry.Button("相机", CheatCamera));
            group.AddCheat(Cheat.Entry.Button("开启保存图片", CheatOpenSaveImage));
        }
        
        private async void CheatAddWordItem()
        {
            await ScanWord(_word);
        }
        
        private void CheatCamera()
        {
            Log.Info("当前相机：" + _isReadyCamera);
            AppCore.UI.Show(HotfixUIs.WndArCardCameraChoice);
        }
        
        private void CheatOpenSaveImage()
        {
            _isOpenSave = !_isOpenSave;
        }

        /// <summary>
        /// Undoes OnRegistered and OnShowed. It detaches listeners and the frame loop, kills the
        /// tween, disposes the model, releases the camera and textures, and restores orientation.
        /// </summary>
        protected override void OnRemoved()
        {
            _view.Back_Button.onClick.RemoveAllListeners();
            _view.CameraSet_Button.onClick.RemoveAllListeners();
            _view.CameraChoice_Button.onClick.RemoveAllListeners();
            _view.Operation_Button.onClick.RemoveAllListeners();
            _view.PlayBtn_Button.onClick.RemoveAllListeners();
            if (_timeHandler != null)
                SGlobal.CurrentScene?.Time?.Remove(_timeHandler);
            _tweener?.Kill();
            _classify?.Dispose();
            StopCameraView();
            if (Info.IsDebugBuild)
                Cheat.RemoveGroup("AR字卡");
            ClearRenderTexture();
            UnLockScreen();
             if (ChineseCharacterUtility.IsOpenBackButton())
                EscapeHandler.UnRegisterHandler(OnPressEscape);
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // The camera container two levels up stays hidden until ShowCamera has a playing
            // texture.
            _view.View.transform.parent.parent.gameObject.SetActive(false);
            LockScreen();
            // These resets must happen before ShowCamera, because the frame loop reads them as
            // soon as the camera texture exists.
            _delayScanTimer = 0f;
            _openCameraTimer = 0f;
            _dectectCount = 1;
            _lastDefectScore = 0f;
            _isCanOpreation = false;
            // data[0] must be a bool. True selects review mode, which changes the segment list,
            // the game entry and the event label.
            _isCharacterReview = (bool) _view.data[0];
            _arCardCommonProxy.ClearScanWords();
            _arCardCommonProxy.InitGameType();
            CleatItem();
            // Runs after ClearScanWords and CleatItem, so the count is 0: the play button turns
            // grey and the pulse pauses.
            SetPlayState();
            // PauseCamera does nothing here when no camera texture exists yet. It mainly clears
            // the pause flag and the hint timer.
            SetPauseTimer(false);
            _isShowing = true;
            _isPauseTimer = false;
            _isReadyCamera = false;
            // Async: the camera starts after a performance-based delay, and the flags above are
            // already set when it does.
            ShowCamera();
            _arCardCommonProxy.sharjahEventProxy.SendArScan(_isCharacterReview ? "复习汉字" : "学汉字");
            SendNotification("screenadaptivecmds_adapt_ui", _view.Back.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
            if (ChineseCharacterUtility.IsOpenBackButton())
                EscapeHandler.RegisterHandler(OnPressEscape);
        }

        /// <summary>
        /// Called after every detection pass because CutCamTexture allocates a new Texture2D each
        /// time.
        /// </summary>
        private void ClearTempTexture()
        {
            Object.Destroy(_tempTexture2D);
            _tempTexture2D = null;
        }

        private void ClearRenderTexture()
        {
            ClearTempTexture();
            if (_renderTexture != null)
            {
                RenderTexture.ReleaseTemporary(_renderTexture);
                _renderTexture = null;
            }
        }

        /// <summary>
        /// A 224x224 temporary texture with no depth buffer, cleared to white before the first crop
        /// is blitted into it. It is released in ClearRenderTexture.
        /// </summary>
        private void CreateRenderTexture()
        {
            const int size = 224;
            _renderTexture = RenderTexture.GetTemporary(size, size, 0);
            _renderTexture.name = "temp_cut_texture";
            UnityEngine.Graphics.SetRenderTarget(_renderTexture);
            GL.PushMatrix();
            GL.Clear(true, true, Color.white);
            GL.PopMatrix();
        }

        /// <summary>
        /// Gate order matters. Hidden, paused, started or camera-less states return first. Until
        /// the first frame arrives only the 10-second watchdog runs. After that, hints and
        /// detection are suspended while a click is pending or the waiting or parent-tip windows
        /// show.
        /// </summary>
        private void OnUpdate(float time)
        {
            if (!_isShowing || _isPauseTimer || _isStart || _camTexture == null)
                return;
            if (!_isReadyCamera)
            {
                // didUpdateThisFrame turns true once the camera delivers a frame, and
                // _openCameraTimer adds the frame time until then.
                _isReadyCamera = _camTexture.didUpdateThisFrame;
                _openCameraTimer += time;
                if (_openCameraTimer >= 10)
                {
                    // Pausing sets _isPauseTimer, so later frames return at the first check. The
                    // prompt carries the restart notice name that HandleNotices answers by
                    // quitting.
                    SetPauseTimer(true);
                    SendNotification("appcmd_show_message_tip", "arcardcmds_restart_app", "无法正常打开相机，请尝试重启应用程序", "", true, "立即重启");
                }
                return;
            }

            if (_isClicked ||
                AppCore.UI.IsShowing(HotfixUIs.WndNativeWaiting) || AppCore.UI.IsShowing(HotfixUIs.WndParentTip))
                return;
            // The hint keeps counting during a detection pass, but stops once six words are
            // collected.
            if (_arCardCommonProxy.ScanWords.Count < 6)
                TipRunning(time);
            if (_isDetect)
                return;
            RunScanWord(time);
        }

        /// <summary>
        /// After the first half second, every frame with _isDetect false starts a pass. Spacing
        /// between passes comes from the rest delay and word animation inside DetectWord.
        /// </summary>
        private void RunScanWord(float time)
        {
            if (_classify == null || _camTexture == null || !_camTexture.isPlaying)
                return;
            _delayScanTimer += time;
            if (_delayScanTimer < 0.5f)
                return;
            _isDetect = true;
            DetectWord();
        }

        private async void DetectWord()
        {
            // While the asset download window is open, the model is not run, but the rest delay
            // still applies before _isDetect is cleared.
            if (AppCore.UI.IsShowing(HotfixUIs.FrmAssetsDownload))
            {
                await UniTask.DelaySeconds(_scanRestTime);
                if (!Destroyed)
                    _isDetect = false;
                return;
            }

            // A smaller divisor keeps a smaller middle area. For a 640x480 frame, 10 gives a
            // 512x384 crop starting at (64,48), and 6 gives a 424x320 crop starting at (106,80).
            int cutSize = _isFrontFacing ? 6 : 10;
            CutCamTexture(cutSize);
            // The model reads the render texture filled by CutCamTexture. The await lets frames
            // continue, with _isDetect blocking overlap.
            List<DetectionResult> results = await _classify.DetectAsync(_renderTexture, _nthLayer, Token);
            OnSavePicture();
            ClearTempTexture();
            if (Destroyed)
                return;
            // If the screen was hidden during the model run, results are dropped and the flag is
            // cleared so the next showing can scan.
            if (!_isShowing)
            {
                _isDetect = false;
                return;
            }
            // Awaited, so an accepted word's full ScanWord animation (about 1.7 seconds) also
            // delays the next pass.
            await DealResult(results);
            if (Destroyed)
                return;
            if (_unloadCount > 2)
            {
                _unloadCount = 0;
                await Resources.UnloadUnusedAssets();
            }
            else
            {
                _unloadCount++;
            }

            await UniTask.DelaySeconds(_scanRestTime);
            if (Destroyed)
                return;
            _isDetect = false;
        }

        /// <summary>
        /// Integer division drops one tile of width and height on each side. GetPixels takes x, y,
        /// width, height from the bottom-left corner, and the Blit stretches the crop to 224x224
        /// without keeping the aspect ratio. _camTexture must be non-null.
        /// </summary>
        private void CutCamTexture(int size)
        {
            _camWidth = _camTexture.width / size;
            _camHeight = _camTexture.height / size;
            _tempTexture2D = new Texture2D((size - 2) * _camWidth, (size - 2) * _camHeight);
            _tempTexture2D.name = "cut_t2d";
            Color[] getPixs = _camTexture.GetPixels(_camWidth, _camHeight, _camWidth * (size - 2),
                _camHeight * (size - 2));
            _tempTexture2D.SetPixels(getPixs);
            _tempTexture2D.Apply();
            UnityEngine.Graphics.Blit(_tempTexture2D, _renderTexture);
        }

        /// <summary>
        /// Debug aid toggled by a cheat. It writes the full camera frame (-1) and the model input
        /// (-2) as PNGs under persistentDataPath/temp with a timestamp to the second in the name,
        /// and leaves RenderTexture.active pointing at the render texture.
        /// </summary>
        private void OnSavePicture()
        {
            if (!_isOpenSave)
                return;
            Texture2D camt2d = new Texture2D(_camTexture.width, _camTexture.height);
            camt2d.SetPixels(_camTexture.GetPixels());
            camt2d.Apply();
            if (!Directory.Exists(Path.Combine(Application.persistentDataPath, "temp/")))
                Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "temp/"));
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "temp/Test" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "-1.png"),
                camt2d.EncodeToPNG());
            Texture2D tempTex = new Texture2D(_renderTexture.width, _renderTexture.height);
            RenderTexture.active = _renderTexture;
            tempTex.ReadPixels(new Rect(0, 0, _renderTexture.width, _renderTexture.height), 0, 0);
            tempTex.Apply();
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "temp/Test" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "-2.png"),
                tempTex.EncodeToPNG());
        }

        /// <summary>
        /// Accepts the best result at score 0.85 or above immediately. Below that, it accepts when
        /// this and the previously held score both reach 0.7, or on the third consecutive pass with
        /// the same top class. For example, 0.75 then 0.72 is accepted on the second pass, and 0.5,
        /// 0.5, 0.5 for one class is accepted on the third.
        /// </summary>
        private async UniTask DealResult(List<DetectionResult> results)
        {
            // Results that arrive while paused are discarded without touching the repeat counters.
            if (_isPauseTimer)
                return;
            // An empty pass leaves the counters and stored score untouched, so repeats need not be
            // on adjacent passes.
            if (results == null || results.Count == 0)
            {
                Log.Info("识别为空");
                return;
            }

            // Sorted by descending score, so results[0] is the best match.
            if (results.Count > 1)
                results.Sort((x, y) => y.score.CompareTo(x.score));
            Log.Info("识别到了：" + results.Count);
            for (int i = 0; i < results.Count; i++)
            {
                Log.Info("ID：" + results[i].classId + " - " + _arCardCommonProxy.GetDetectWord(results[i].classId) + " - " + results[i].score);
            }

            if (results[0].score < 0.85f)
            {
                if (results[0].classId != _lastDetectID)
                    _dectectCount = 1;
                else
                    _dectectCount++;
                _lastDetectID = results[0].classId;
                if (results[0].score >= 0.7f && _lastDefectScore >= 0.7f)
                {
                    Log.Info("两次都是中等 算过：" + results[0].score + " - " + _lastDefectScore);    
                }
                else if (_dectectCount < 3)
                {
                    _lastDefectScore = results[0].score;
                    return;
                }
            }

            // Acceptance resets the repeat state, so the next word starts its count from 1 with no
            // stored score.
            _dectectCount = 1;
            _lastDefectScore = 0;
            _lastDetectID = results[0].classId;
            string word = _arCardCommonProxy.GetDetectWord(_lastDetectID);
            // Class ids the proxy cannot map to a word give an empty string and are ignored.
            if (!string.IsNullOrEmpty(word))
                await ScanWord(word);
        }

        /// <summary>
        /// Accumulates frame time and plays the hint each time 8 seconds pass without a reset.
        /// </summary>
        private void TipRunning(float time)
        {
            _timer += time;
            if (_timer < 8)
                return;
            _timer = 0;
            PlayTip();
        }

        private async void PlayTip()
        {
            // The hint is skipped while downloading, paused, started or mid-click. _timer is
            // already 0, so another 8 seconds must pass.
            if (!AppCore.UI.IsShowing(HotfixUIs.FrmAssetsDownload) && !_isPauseTimer && !_isStart && !_isClicked)
            {
                _tipAudioInfo = await Voice.PlayAsync("_com/audio/voice/vhzty00001.ogg", Token);
                if (Destroyed || _tipAudioInfo == null)
                    return;
                float length = _tipAudioInfo.Length;
                // A missing or zero clip length falls back to half a second, so the wait below
                // never is zero.
                if (length <= 0)
                    length = 0.5f;
                await UniTask.DelaySeconds(length);
                if (Destroyed)
                    return;

                // Resetting after the clip ends makes the next 8 seconds count from the end of
                // playback, not its start.
                _timer = 0;
            }
        }

        private void StopTipAudio()
        {
            _tipAudioInfo?.Stop();
        }

        /// <summary>
        /// Also pauses or resumes the camera texture, and resets the hint countdown.
        /// </summary>
        private void SetPauseTimer(bool isPause)
        {
            _isPauseTimer = isPause;
            _timer = 0;
            PauseCamera(isPause);
        }

        /// <summary>
        /// Unlike SetPauseTimer this does not resume the old texture. ReSetCamera destroys it and
        /// plays a new one.
        /// </summary>
        private void ChangeCamera()
        {
            _isPauseTimer = false;
            _timer = 0;
            ReSetCamera();
        }

        /// <summary>
        /// Runs at most once per camera build, because _isInitCamera is cleared only by ShowCamera
        /// and ReSetCamera. One device is always used regardless of the stored preference. With no
        /// devices, or no index from the proxy, only a toast is shown and _camTexture stays null.
        /// </summary>
        private void InitCamera()
        {
            if (_isInitCamera)
                return;
            _isFrontFacing = _arCardCommonProxy.GetCameraState() != 0;
            WebCamDevice[] devices = WebCamTexture.devices;
            int cameraIndex = -1;
            if (devices.Length == 1)
                cameraIndex = 0;
            else if (devices.Length > 1)
                cameraIndex = _isFrontFacing ? _arCardCommonProxy.GetFrontCameraIndex(devices) : _arCardCommonProxy.GetBackCameraIndex(devices);
            Log.Info("可用的摄像头: " + devices.Length);
            if (cameraIndex < 0)
            {
                SendNotification("appcmd_skip_show_toast", "找不到可用相机，请更换设备使用");
                return;
            }
            Vector2 camSize = GetCamSize();
            // The size is only a request, and the device may deliver another resolution.
            // CutCamTexture reads the actual width and height.
            _camTexture = new WebCamTexture(devices[cameraIndex].name, (int) camSize.x, (int) camSize.y);
            _view.View_RawImage.texture = _camTexture;
            _isInitCamera = true;
            // The front camera view is enlarged 1.34x. iOS flips the Y axis for the back camera,
            // while other platforms flip X for the front camera.
            float scale = _isFrontFacing ? 1.34f : 1f;
            if (Info.IsIOSPlatform)
                _view.View.transform.localScale = new Vector3(1, _isFrontFacing ? 1 : -1, 1) * scale;
            else
                _view.View.transform.localScale = new Vector3(_isFrontFacing ? -1 : 1, 1, 1) * scale;
            CheckCameras(devices.Length);
        }

        /// <summary>
        /// Normal and Good performance request 960x720, and every other level requests 640x480.
        /// </summary>
        private Vector2 GetCamSize()
        {
            PerfLevel perfLevel = Perf.Overall;
            switch (perfLevel)
            {
                case PerfLevel.Normal:
                case PerfLevel.Good:
                    return new Vector2(960, 720);
                default:
                    return new Vector2(640, 480);
            }
        }

        /// <summary>
        /// Only the first call sets up the camera buttons. Later calls, after camera rebuilds, just
        /// show the choice button for the back camera when it was enabled.
        /// </summary>
        private void CheckCameras(int count)
        {
            if (_isCheckCamera)
            {
                if (_isNeedShowCameraChoice)
                    _view.CameraChoice.SetActive(!_isFrontFacing);
                return;
            }

            _isCheckCamera = true;
            // With only one usable camera the switch button stays hidden, and the choice button is
            // shifted to take its place.
            if (_arCardCommonProxy.IsOneCameraCanUse)
            {
                CheckOpenCameraChoice(false);
                return;
            }

            // The switch controls appear with two or more devices, or always in the editor.
            if (count > 1 || Info.IsEditor)
            {
                _view.CameraSet.SetActive(true);
                _view.CutCamera.SetActive(true);
                _isCanCutCamera = true;
            }

            CheckOpenCameraChoice(true);
        }

        /// <summary>
        /// Shown only when remote config enables it, and hidden while front-facing. The 145-unit x
        /// shift happens only without a switch button, and only once because CheckCameras guards
        /// its setup.
        /// </summary>
        private void CheckOpenCameraChoice(bool hasCameraChange)
        {
            if (!GetIsOpenCameraChoice())
                return;
            _isNeedShowCameraChoice = true;
            if (!_isFrontFacing)
                _view.CameraChoice.SetActive(true);
            if (hasCameraChange)
                return;
            _view.CameraChoice_RectTransform.anchoredPosition += new Vector2(145, 0);
        }

        /// <summary>
        /// The editor reads config from the page-data proxy and devices from the native protocol. A
        /// dictionary or a JSON string holding one is accepted. It returns true only when
        /// "openCameraSet" reads as integer 1, and any missing, empty or malformed value gives
        /// false.
        /// </summary>
        private bool GetIsOpenCameraChoice()
        {
            BBJsonObject json;
            if (Info.IsEditor)
                json = AppCore.Facade.GetProxy<ConfigPageDataProxy>(ConfigPageDataProxy.NAME).GetGlobalConfig("arCameraConfig");
            else
                json = _protocolProxy.GetGlobalConfig("arCameraConfig");
            if (json == null)
                return false;
            if (!json.IsDictionary)
            {
                if (string.IsNullOrEmpty(json.AsString()))
                    return false;
                json = BBJson.Deserialize(json.AsString());
            }

            if (!json.IsDictionary)
                return false;
            var dic = json.AsDictionary();
            if (!dic.ContainsKey("openCameraSet"))
                return false;
            try
            {
                return dic["openCameraSet"].AsInt() == 1;
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }
            return false;
        }

        /// <summary>
        /// Clears the camera first so the frame loop idles during the performance-based delay. It
        /// rechecks Destroyed and _isShowing after each await because the screen may close
        /// meanwhile. With no camera, buttons are still enabled.
        /// </summary>
        private async void ShowCamera()
        {
            _camTexture = null;
            _isInitCamera = false;
            await UniTask.DelaySeconds(GetDelayTime());
            if (Destroyed || !_isShowing)
                return;
            InitCamera();
            if (_camTexture == null)
            {
                _isCanOpreation = true;
                return;
            }

            _camTexture.Play();
            if (!_isReadyCamera)
                _isReadyCamera = _camTexture.didUpdateThisFrame;
            _view.View.SetActive(true);
            _view.View.transform.parent.parent.gameObject.SetActive(true);
            // UniTask.Delay takes milliseconds, so this is a 5 ms pause before checking readiness
            // again.
            await UniTask.Delay(5);
            if (Destroyed || !_isShowing)
                return;
            if (!_isReadyCamera)
                _isReadyCamera = _camTexture.didUpdateThisFrame;
            // The operation window opens automatically only when the proxy reports true.
            // SetEnterScan is then recorded, and either path enables the buttons.
            if (!_arCardCommonProxy.GetHasEnterScan())
            {
                _isCanOpreation = true;
                return;
            }
            _isCanOpreation = true;
            OnClickOperationBtn();
            _arCardCommonProxy.SetEnterScan();
        }

        /// <summary>
        /// A faster device waits less before opening the camera: Good 0.01 s, Normal 0.5 s, Low 1
        /// s, anything else 0.5 s.
        /// </summary>
        private float GetDelayTime()
        {
            switch (Perf.Overall)
            {
                case PerfLevel.Good:
                    return 0.01f;
                case PerfLevel.Normal:
                    return 0.5f;
                case PerfLevel.Low:
                    return 1f;
                default:
                    return 0.5f;
            }
        }

        /// <summary>
        /// Stops and destroys the texture and nulls it, so OnUpdate and RunScanWord idle.
        /// _isInitCamera is left set.
        /// </summary>
        private void StopCamera()
        {
            if (_camTexture == null)
                return;
            _camTexture.Stop();
            Object.Destroy(_camTexture);
            _camTexture = null;
        }

        private void StopCameraView()
        {
            StopCamera();
            _view.View_RawImage.texture = null;
            _view.View.SetActive(false);
            _view.View.transform.parent.parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Pause keeps the texture alive, so resuming does not need a rebuild.
        /// </summary>
        private void PauseCamera(bool isPause)
        {
            if (_camTexture == null)
                return;
            if (isPause)
                _camTexture.Pause();
            else
                _camTexture.Play();
        }
        
        /// <summary>
        /// Clears _isInitCamera so InitCamera reruns and rereads the stored facing state.
        /// _isReadyCamera keeps its value, so the first-frame watchdog does not restart.
        /// </summary>
        private void ReSetCamera()
        {
            _isInitCamera = false;
            if (_camTexture != null)
                _camTexture.Stop();
            Object.Destroy(_camTexture);
            _camTexture = null;
            InitCamera();
            if (_camTexture == null)
                return;
            _camTexture.Play();
        }

        /// <summary>
        /// Ignored once the game is starting. It releases the camera and hint audio, clears words,
        /// swaps to the choose window, and unlocks orientation.
        /// </summary>
        private void OnClickBackBtn()
        {
            if (_isStart)
                return;
            StopCameraView();
            StopTipAudio();
            _isShowing = false;
            _arCardCommonProxy.ClearScanWords();
            _showCardWidget.Stop();
            AppCore.UI.Show(HotfixUIs.WndArCardChoose);
            AppCore.UI.Hide(HotfixUIs.WndArCardScan);
            UnLockScreen();
            if (ChineseCharacterUtility.IsOpenBackButton())
                EscapeHandler.UnRegisterHandler(OnPressEscape);
        }
        
        /// <summary>
        /// The escape key runs the back button logic, including its _isStart guard.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickBackBtn();
            return true;
        }

        /// <summary>
        /// Needs operation enabled and a switchable camera. Presses within 0.5 seconds plus the
        /// rest time are refused with a toast; with a 1-second rest time, that is 1.5 seconds. The
        /// proxy's stored camera is rotated before the rebuild reads it.
        /// </summary>
        private void OnClickCameraSetBtn()
        {
            if (_isStart || !_isCanOpreation || !_isCanCutCamera)
                return;
            if (Time.realtimeSinceStartup - _lastClickCameraTime < 0.5f + _scanRestTime)
            {
                SendNotification("appcmd_skip_show_toast", "正在切换相机，请稍候...");
                return;
            }
            _lastClickCameraTime = Time.realtimeSinceStartup;
            _arCardCommonProxy.RotateCamera();
            ChangeCamera();
        }

        /// <summary>
        /// Shares the same throttle timestamp as the switch button, so a press on either one blocks
        /// both.
        /// </summary>
        private void OnClickCameraChoiceBtn()
        {
            if (_isStart || !_isCanOpreation)
                return;
            if (Time.realtimeSinceStartup - _lastClickCameraTime < 0.5f + _scanRestTime)
            {
                SendNotification("appcmd_skip_show_toast", "正在切换相机，请稍候...");
                return;
            }
            _lastClickCameraTime = Time.realtimeSinceStartup;
            AppCore.UI.Show(HotfixUIs.WndArCardCameraChoice);
        }

        private void OnClickOperationBtn()
        {
            if (_isStart || !_isCanOpreation)
                return;
            // Blocked while the game starts or before ShowCamera enables operation.
            AppCore.UI.Show(HotfixUIs.WndArCardOpration, true);
        }

        /// <summary>
        /// The six-word limit and duplicate checks toast at most once per 3 seconds. The word is
        /// added to the proxy before its animation: card shown 0.2 s, pronunciation, 1.2 s hold,
        /// 0.3 s flight into the first empty slot. If the screen hides mid-animation, the slot
        /// stays empty.
        /// </summary>
        private async UniTask ScanWord(string word)
        {
            _timer = 0;
            if (_arCardCommonProxy.ScanWords.Count >= 6)
            {
                if (Time.realtimeSinceStartup - _lastDetectWordTip >= 3)
                {
                    _lastDetectWordTip = Time.realtimeSinceStartup;
                    SendNotification("appcmd_skip_show_toast", "最多识别6张哦");
                    await Voice.PlayAsync("arcard.seg/audio/voice/vfx14008.ogg", Token);
                }

                return;
            }

            if (_arCardCommonProxy.CheckHasScanWord(word))
            {
                if (Time.realtimeSinceStartup - _lastDetectWordTip >= 3)
                {
                    _lastDetectWordTip = Time.realtimeSinceStartup;
                    SendNotification("appcmd_skip_show_toast", "已经有这个字啦");
                    await Voice.PlayAsync("arcard.seg/audio/voice/vfx14007.ogg", Token);
                }

                return;
            }

            if (_tableDataProxy.GetWordData(word) == null)
            {
                SendNotification("appcmd_skip_show_toast", "没有找到这个字: " + word);
                return;
            }

            _lastDetectWordTip = Time.realtimeSinceStartup;
            ScanWordItemWidget item = GetNullWordItem();
            if (item == null)
            {
                Log.Info("字已经满了");
                return;
            }
            // Checked after the slot lookup so a pause, click or game start stops the word before
            // it is recorded.
            if (_isPauseTimer || _isClicked || _isStart)
                return;

            _arCardCommonProxy.AddScanWords(word);
            _showCardWidget.Show(word, 0.2f);
            await UniTask.DelaySeconds(0.2f);
            if (Destroyed || !_isShowing)
                    return;
            PlayWordAudio(word);
            await UniTask.DelaySeconds(1.2f);
            if (Destroyed || !_isShowing)
                return;
            _showCardWidget.Fly(item.transform.position, 0.3f);

            await UniTask.DelaySeconds(0.3f);
            if (Destroyed || !_isShowing)
                return;
            
            _showCardWidget.Stop();
            item.SetWord(word);
            SetPlayState();
        }

        /// <summary>
        /// Playback is not awaited. The try only covers exceptions thrown while starting it, and
        /// nothing plays until the word audio catalog has loaded.
        /// </summary>
        private void PlayWordAudio(string word)
        {
            if (!_isLoadedWordAudio)
                return;
            try
            {
                Voice.PlayAsync(_resourceUtilityProxy.GetWordAudioPath(word), Token);
            }
            catch (Exception e)
            {
                Log.Error(word + " - 音频没有获取到播放失败 " + e.Message);
            }
        }

        /// <summary>
        /// Called by a slot's delete control. It removes the word from the proxy and the slot, then
        /// refreshes the play button.
        /// </summary>
        private void OnClickDelete(ScanWordItemWidget item)
        {
            _arCardCommonProxy.DeleteScanWords(item.WordStr);
            item.ClearWord();
            SetPlayState();
        }

        /// <summary>
        /// The button turns colored with at least one word, and the pulse plays only at six.
        /// </summary>
        private void SetPlayState()
        {
            int count = _arCardCommonProxy.ScanWords.Count;
            SetPlayColor(count > 0);
            SetPlayAnimation(count >= 6);
        }

        /// <summary>
        /// While pulsing, the animator and sprite-swap transition are turned off. The pause
        /// restores them.
        /// </summary>
        private void SetPlayAnimation(bool isPlay)
        {
            if (isPlay)
            {
                _view.PlayBtn_Button.transition = Selectable.Transition.None;;
                _view.PlayBtn_Animator.enabled = false;
                _tweener.Play();
            }
            else
            {
                _tweener.Pause();
                _view.PlayBtn_Button.transition = Selectable.Transition.SpriteSwap;;
                _view.PlayBtn_Animator.enabled = true;
            }
        }

        private void SetPlayColor(bool isCanClick)
        {
            _view.PlayBtn_Image.color = isCanClick ? new Color32(100, 136, 255, 255) : new Color32(202, 205, 225, 255);
        }

        /// <summary>
        /// Order matters: a non-VIP user gets the VIP window with scanning paused, and both of its
        /// results send the unpause notice. Zero words plays a voice prompt. Only then are assets
        /// checked.
        /// </summary>
        private void OnClickPlayBtn()
        {
            if (_isClicked || _isStart || !_isCanOpreation)
                return;
            if (Info.IsDebugBuild)
                Log.Info("点击开始: " + _isCharacterReview + " - " + _arCardCommonProxy.ScanWords.Count);
            if (!_gameProxy.IsVip())
            {
                StopTipAudio();
                SetPauseTimer(true);
                SendNotification("appcmd_open_vip_window", MemberSource.AR字卡, "arcardcmds_unpause_scan", "arcardcmds_unpause_scan");
                return;
            }
            if (_arCardCommonProxy.ScanWords.Count == 0)
            {
                Voice.PlayAsync("arcard.seg/audio/voice/vfx14006.ogg", Token);
                return;
            }

            CheckAssets();
        }

        /// <summary>
        /// Combines game and word segments and filters them through the download proxy. An empty or
        /// null result enters the game at once. Otherwise the network check either downloads
        /// directly or calls ShowVerify first.
        /// </summary>
        private void CheckAssets()
        {
            _segments = _arCardCommonProxy.GetArCardGameSegments(_isCharacterReview);
            _segments.AddRange(_arCardCommonProxy.GetWordSegments());
            _segments = _downloadProxy.CheckPlayableSegment(_segments, false);
            if (_segments == null || _segments.Count == 0)
            {
                EnterArCardGame(false);
                return;
            }

            if (_networkStatusProxy.DownloadNetworkCheck(_segments.ToArray(), ShowVerify))
                DownloadAssets();
        }

        /// <summary>
        /// Shows the total size of the pending segments for confirmation, with DownloadAssets as
        /// the confirm action.
        /// </summary>
        private void ShowVerify()
        {
            long total = _downloadProxy.GetSegmentSize(_segments.ToArray());
            _globalEventProxy.ShowNetflowVerify(total, DownloadAssets);
        }

        /// <summary>
        /// _isClicked blocks input while the catalog loads. The download window then gets the
        /// success and fail notice names that HandleNotices answers, and scanning stays paused
        /// meanwhile.
        /// </summary>
        private async void DownloadAssets()
        {
            _isClicked = true;
            StopTipAudio();
            await _assetUtilityProxy.LoadSegmentCatalog("comaddition", ProjectID.Main);
            if (Destroyed)
                return;
            _isPauseTimer = true;
            AppCore.UI.Show(HotfixUIs.FrmAssetsDownload, _segments.ToArray(), "arcardcmds_download_success", "arcardcmds_download_fail");
            _isClicked = false;
        }

        /// <summary>
        /// _isStart makes repeated success notices or presses enter only once. LoadFail clears it
        /// so play can be tried again.
        /// </summary>
        private void EnterArCardGame(bool isAuto)
        {
            if (_isStart)
                return;
            _isStart = true;
            if (_isCharacterReview)
                _arCardCommonProxy.EnterCharacterReview(LoadFail);
            else
                _arCardCommonProxy.EnterLearnStep(LoadFail);
            UnLockScreen();
        }

        private void LoadFail()
        {
            _isStart = false;
            AppCore.UI.Hide(HotfixUIs.FrmAssetsDownload);
        }

        /// <summary>
        /// Returns the first empty slot in child order, or null when every slot has a word.
        /// </summary>
        private ScanWordItemWidget GetNullWordItem()
        {
            for (int i = 0; i < _wordItemList.Count; i++)
            {
                if (!_wordItemList[i].CheckHasWord())
                    return _wordItemList[i];
            }

            return null;
        }

        private void CleatItem()
        {
            for (int i = 0; i < _wordItemList.Count; i++)
            {
                _wordItemList[i].ClearWord();
            }
        }

        /// <summary>
        /// Forces landscape-left and disables landscape-right rotation while scanning.
        /// </summary>
        private void LockScreen()
        {
            orientation = ScreenOrientation.LandscapeLeft;
            autorotateToLandscapeRight = false;
        }

        /// <summary>
        /// iOS keeps the locked orientation. Other platforms return to auto-rotation.
        /// </summary>
        private void UnLockScreen()
        {
            if (Info.IsIOSPlatform)
                return;
            orientation = ScreenOrientation.AutoRotation;
            autorotateToLandscapeRight = true;
        }
        
        /// <summary>
        /// Backgrounding destroys the camera, and returning rebuilds it, but only while this screen
        /// is shown.
        /// </summary>
        private void OnApplicationPause(bool isPause)
        {
            if (!_isShowing)
                return;
            Log.Info("相机是否暂停：" + isPause, Color.green);
            if (isPause)
                StopCamera();
            else
                ReStartCamera();
        }
        
        /// <summary>
        /// With camera permission the camera is rebuilt. Without it the screen exits as if back was
        /// pressed, and the camera choice and operation windows close.
        /// </summary>
        private void ReStartCamera()
        {
            PermissionProxy permissionProxy = AppCore.Facade.GetProxy<PermissionProxy>(PermissionProxy.NAME);
            if (_protocolProxy.HasPermission(permissionProxy.cameraPermission))
                ReSetCamera();
            else
            {
                OnClickBackBtn();
                if (AppCore.UI.IsShowing(HotfixUIs.WndArCardCameraChoice))
                    AppCore.UI.Hide(HotfixUIs.WndArCardCameraChoice);
                if (AppCore.UI.IsShowing(HotfixUIs.WndArCardOpration))
                    AppCore.UI.Hide(HotfixUIs.WndArCardOpration);
            }
        }
    }
}
