/*
 * Shows a live camera feed, runs an image classifier on its frames and, when one class scores high
 * enough, sends the matching word out as a notification. Initialize locks the screen to landscape,
 * starts loading the model, opens a camera, sets up the tips text and registers a per-frame loop
 * that calls RunScanWord. RunScanWord checks several flags and waits for the camera's first
 * updated frame before starting DetectWord, whose results pass through DealResult and CheckWord.
 * Other code drives the widget through ScanSwitch, ScanPauseSwitch, OnApplicationPause,
 * SetErrorWord and HideScan. OnDispose removes the frame loop, releases the classifier and camera
 * texture and unlocks the orientation.
 */
using System.Collections.Generic;
using System.Linq;
using XPI;
using static XPI.Res;
using App.Main;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Babybus.Evo.Gestures;
using Screen = UnityEngine.Screen;
using Sys = XPI.Sys;
using Unity.Sentis;
using Babybus.Evo.SentisYOLO;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// AI识别界面
    /// </summary>
    public class AR_ScanWidget : BaseWidget
    {
        public const string AB = "arquestionaddition.seg/prefab/ar_scan.prefab";

        /// <summary>
        /// Time of the last accepted camera switch, from Time.realtimeSinceStartup; OnCameraSwitch
        /// rejects clicks that come within 0.5 s plus _scanRestTime of it.
        /// </summary>
        private float _lastClickCameraTime;

        /// <summary>
        /// Set only by ScanSwitch; while false, no new detection starts and a pass that is already
        /// running drops its results.
        /// </summary>
        private bool _isNeedScan;
        /// <summary>
        /// True from the start of a DetectWord pass until its rest delay ends.
        /// </summary>
        private bool _isDetect;
        private bool _isPause;
        private bool _isClickTips;
        /// <summary>
        /// Latches true once the camera texture reports an updated frame, and only then is
        /// detection allowed to start.
        /// </summary>
        private bool _isReadyCamera;

        private ClassifyV8 _classify;
        private WebCamTexture _camTexture;
        private ArCardCommonProxy _arCardCommonProxy;

        private ITimeHandler _timeHandler;

        /// <summary>
        /// Seconds to rest after each handled result, read from the proxy; it also lengthens the
        /// camera-switch cooldown.
        /// </summary>
        private float _scanRestTime;
        private int _nthLayer;
        /// <summary>
        /// True unless the stored camera state is Back, so any other stored state counts as front.
        /// </summary>
        private bool _isFrontFacing;
        /// <summary>
        /// True only after InitCamera has created and started a texture; ReSetCamera clears it
        /// first so scanning stops during the switch.
        /// </summary>
        private bool _isInitCamera;

        private TextMeshProUGUI _tipsText;
        /// <summary>
        /// Counts handled passes: it goes 0, 1, 2, 3, and on the next pass it is reset to 0 and
        /// unused assets are unloaded, which is one unload every fourth pass.
        /// </summary>
        private int _unloadCount;
        private bool _isDoubleCamera;
        /// <summary>
        /// Seconds spent waiting for the first camera frame; RunScanWord gives up at 10.
        /// </summary>
        private float _openCameraTimer;
        /// <summary>
        /// A word set from outside that CheckWord suppresses for 3 s.
        /// </summary>
        private string _errorWord;
        private float _lastErrorSkipTime;

        public GameObject Tips { get; private set; }
        public GameObject Scan { get; private set; }
        public Image Scan_Image { get; private set; }
        public GameObject View { get; private set; }
        public RawImage View_RawImage { get; private set; }
        public GameObject CameraSwitch { get; private set; }
        public Image CameraSwitch_Image { get; private set; }

        protected AR_ScanWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Resolves child objects by hierarchy path; the GetComponent calls expect every path to
        /// exist in the prefab.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Tips = BaseView.FindObject("Tips", transform);
            Scan = BaseView.FindObject("SafeArea/Scan", transform);
            Scan_Image = Scan.GetComponent<Image>();
            View = BaseView.FindObject("SafeArea/Scan/Mask/View", transform);
            View_RawImage = View.GetComponent<RawImage>();
            CameraSwitch = BaseView.FindObject("SafeArea/Scan/CameraSwitch", transform);
            CameraSwitch_Image = CameraSwitch.GetComponent<Image>();
        }

        /// <summary>
        /// InitClassify is async void, so it returns at its first await, and the camera and the
        /// frame loop start while the model is still loading; RunScanWord waits for _classify to be
        /// non-null.
        /// </summary>
        protected override void Initialize()
        {
            CameraSwitch.SetActive(false);
            _arCardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>("ArCardCommonProxy");
            LockScreen();
            InitClassify();
            InitCamera();
            InitTips();
            // With no current scene or time service, _timeHandler stays null and OnUpdate never
            // runs.
            _timeHandler = SGlobal.CurrentScene?.Time?.AddFrameLoop(SGlobal.CurrentScene, OnUpdate, true);
            // The click handler sits on the whole Scan area, not only on the CameraSwitch icon.
            Scan.OnClick(OnCameraSwitch);
        }

        private async void InitClassify()
        {
            _nthLayer = _arCardCommonProxy.GetNthLayer();
            _scanRestTime = _arCardCommonProxy.GetScanRestTime();

            Log.Info("AR互动  每秒层数: " + _nthLayer, Color.yellow);
            Log.Info("AR互动  当前使用类型: " + _arCardCommonProxy.GetBackendType(), Color.yellow);
            var modelAsset = await AppCore.Res.LoadAsync<ModelAsset>("arcard.seg/model/best.onnx", Token);

            // The widget may have been disposed while the model loaded, so the result is used only
            // if it is still alive.
            if (!IsDisposed && modelAsset.IsLoaded)
            {
                try
                {
                    _classify = new ClassifyV8(modelAsset.Result, _arCardCommonProxy.GetBackendType(), 224, 0.3f);
                }
                catch (System.Exception e)
                {
                    // On failure _classify stays null, so RunScanWord never starts detection.
                    Log.Exception(new System.Exception("ai识别模型初始化失败：" + e.Message));
                    Log.Info("ai识别模型初始化失败");
                }
            }
        }

        /// <summary>
        /// Runs one classification pass on the current camera frame. _isDetect blocks RunScanWord
        /// from starting another pass until this one finishes and the rest delay has passed, so at
        /// most one detection is in flight. When scanning was switched off during the await it is
        /// cleared at once, so switching scanning on again starts new passes.
        /// </summary>
        private async void DetectWord()
        {
            // Set before the await so that RunScanWord on the following frames returns early.
            _isDetect = true;
            var results = await _classify.DetectAsync(_camTexture, _nthLayer, Token);

            if (!IsDisposed && _isNeedScan)
            {
                if (_unloadCount > 2)
                {
                    _unloadCount = 0;
                    // The unload is awaited, so _isDetect stays true and delays the next pass
                    // until it finishes.
                    await Resources.UnloadUnusedAssets();
                }
                else
                {
                    _unloadCount++;
                }

                DealResult(results);
                
                // Keeping _isDetect true through this delay spaces detection passes at least
                // _scanRestTime seconds apart.
                await UniTask.Delay(System.TimeSpan.FromSeconds(_scanRestTime)).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    // Leaves _isDetect true on purpose, so a disposed widget starts no further
                    // passes.
                    return;
                }
            }

            _isDetect = false;
        }

        private void DealResult(List<DetectionResult> results)
        {
            if (results == null || results.Count == 0)
            {
                return;
            }

            // 按照分数从高到低排序
            if (results.Count > 1)
            {
                // Sorts the list in place, highest score first, so that results[0] is the best
                // match.
                results.Sort((DetectionResult x, DetectionResult y) => y.score.CompareTo(x.score));
            }

            var maxResult = results[0];
            var score = maxResult.score;
            // The proxy maps the class id to a word; an empty word means the class has no word and
            // the frame is ignored.
            var word = _arCardCommonProxy.GetDetectWord(maxResult.classId);

            if (string.IsNullOrEmpty(word))
            {
                return;
            }

            Log.Info("扫描【" + word + "分数" + score);

            // Only confident matches are sent: a score of 0.9 passes, while 0.8 is logged and
            // dropped.
            if (score < 0.85f)
            {
                return;
            }

            if (CheckWord(word))
            {
                return;
            }

            AppCore.Facade.SendNotification("arquestionadditioncmds_send_ar_scan_result", word);
        }

        /// <summary>
        /// 相机切换
        /// </summary>
        private void OnCameraSwitch()
        {
            // Needs more than one usable camera and a camera that is already running.
            if (!_isDoubleCamera || !_isInitCamera)
            {
                return;
            }
            
            // Example: with _scanRestTime 1, any click within 1.5 s of the last accepted switch
            // only shows a toast.
            if (Time.realtimeSinceStartup - _lastClickCameraTime < 0.5f + _scanRestTime)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "正在切换相机，请稍候...");
                return;
            }

            _lastClickCameraTime = Time.realtimeSinceStartup;
            // Pulses the icon; SetLink ties the tween to the GameObject, so it is killed if that
            // object is destroyed.
            CameraSwitch.transform.DOScale(Vector3.one * 1.15f, 0.25f).SetLink(CameraSwitch).OnComplete(() =>
            {
                CameraSwitch.transform.localScale = Vector3.one;
            });

            // The new facing is stored in the proxy first, because InitCamera reads it back
            // through GetCameraState.
            _arCardCommonProxy.SetCameraState(_isFrontFacing ? XPI.CameraFacing.Back : XPI.CameraFacing.Front);
            ReSetCamera();
        }

        /// <summary>
        /// 相机扫描切换
        /// </summary>
        public void ScanSwitch(bool enable)
        {
            // Only sets the flag; a pass already in flight still finishes but discards its
            // results.
            _isNeedScan = enable;
        }

        /// <summary>
        /// 扫描暂停开关
        /// </summary>
        public void ScanPauseSwitch(bool enable)
        {
            // The flag is set even when there is no texture, so RunScanWord still stops.
            _isPause = enable;
            if(_camTexture == null)
            {
                return;
            }
            if (_isPause)
            {
                _camTexture.Pause();
            }
            else
            {
                _camTexture.Play();
            }
        }

        public void OnApplicationPause(bool isPause)
        {
            _isPause = isPause;
            Log.Info("相机是否暂停：" + isPause, Color.green);

            // Going to the background destroys the texture; coming back rebuilds it through
            // ReStartCamera.
            if (isPause)
            {
                StopCamera();
            }
            else
            {
                ReStartCamera();
            }
        }

        private void ReStartCamera()
        {
            var permissionProxy = AppCore.Facade.GetProxy<PermissionProxy>("PermissionProxy");
            var nativeProtocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            // Rebuilds the camera only when camera permission is still granted; otherwise a
            // notification reports the failure.
            if (nativeProtocolProxy.HasPermission(permissionProxy.cameraPermission))
            {
                ReSetCamera();
            }
            else
            {
                AppCore.Facade.SendNotification("arquestionadditioncmds_ar_request_permission_fail");
            }
        }

        /// <summary>
        /// 隐藏相机
        /// </summary>
        public void HideScan()
        {
            // Stops scanning and the frame loop, then slides Tips and Scan up by 1000 units over 1
            // s and hides Scan at the end.
            ScanSwitch(false);

            if (_timeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHandler);
            }

            Tips.transform.DOLocalMoveY(1000, 1).SetLink(Tips);
            Scan.transform.DOLocalMoveY(1000, 1).SetLink(Scan).OnComplete(HideCameraScan);
        }

        public void HideCameraScan()
        {
            Scan.SetActive(false);
        }

        public void ShowCameraScan()
        {
            Scan.SetActive(true);
        }

        #region 初始化相机

        /// <summary>
        /// 初始化相机
        /// </summary>
        private void InitCamera()
        {
            var deviceArray = WebCamTexture.devices;
            _isFrontFacing = _arCardCommonProxy.GetCameraState() != XPI.CameraFacing.Back;
            Log.Info("是否前置" + _isFrontFacing);

            var RunCameraIndex = -1;

            // One device is used as is; with several, the proxy picks the front or back index;
            // with none the index stays -1.
            if (deviceArray.Length == 1)
            {
                RunCameraIndex = 0;
            }
            else if (deviceArray.Length > 1)
            {
                RunCameraIndex = _isFrontFacing ? _arCardCommonProxy.GetFrontCameraIndex(deviceArray) : _arCardCommonProxy.GetBackCameraIndex(deviceArray);
            }
            
            if (RunCameraIndex < 0)
            {
                // _isInitCamera stays false here, so RunScanWord never scans.
                Log.Error("没有找到可用的摄像头");
                return;
            }
            else
            {
                // Asks for a 512×512 feed from the chosen device.
                _camTexture = new WebCamTexture(deviceArray[RunCameraIndex].name, 512, 512);
                View_RawImage.texture = _camTexture;
                _camTexture.Play();

                var scaleFace = _isFrontFacing ? 1.34f : 1f;
                // Mirrors the preview for each platform: on iOS the back camera flips Y; elsewhere
                // the front camera flips X; front cameras are also scaled by 1.34. Example: front
                // camera off iOS gives (-1.34, 1.34, 1), back camera on iOS gives (1, -1, 1).
                View.transform.localScale = Sys.Info.IsIOSPlatform ? new Vector3(1, _isFrontFacing ? 1 : -1, 1) * scaleFace : new Vector3(_isFrontFacing ? -1 : 1, 1, 1) * scaleFace;
                View.SetActive(true);
                _isInitCamera = true;
            }

            // The switch button appears only when the proxy allows more than one camera and more
            // than one device exists.
            if (_arCardCommonProxy.IsOneCameraCanUse || deviceArray.Length <= 1)
            {
                return;
            }
            
            CameraSwitch.SetActive(true);
            _isDoubleCamera = true;
        }

        /// <summary>
        /// Stops the old texture without destroying it, then InitCamera builds a new one from the
        /// stored facing.
        /// </summary>
        public void ReSetCamera()
        {
            _isInitCamera = false;
            if (_camTexture != null)
            {
                _camTexture.Stop();
            }
            InitCamera();
        }

        #endregion

        /// <summary>
        /// The frame time argument is ignored; RunScanWord reads Time.deltaTime itself.
        /// </summary>
        public void OnUpdate(float time)
        {
            RunScanWord();
        }

        /// <summary>
        /// 执行扫描字
        /// </summary>
        private void RunScanWord()
        {
            // Any of these conditions blocks a new pass: scanning off, paused, a pass already
            // running, or no camera.
            if (!_isNeedScan
                || _isPause
                || _isDetect
                || !_isInitCamera)
            {
                return;
            }
            
            if (!_isReadyCamera)
            {
                _isReadyCamera = _camTexture.didUpdateThisFrame;

                _openCameraTimer += Time.deltaTime;

                // Pausing sets _isPause, so later frames return at the first check and the restart
                // message is sent once.
                if (_openCameraTimer >= 10)
                {
                    ScanPauseSwitch(true);
                    AppCore.Facade.SendNotification("appcmd_show_message_tip",
                        "arcardcmds_restart_app",
                        "无法正常打开相机，请尝试重启应用程序", "",
                        true, "立即重启");
                }

                return;
            }

            // The model may still be loading, or the texture may have been destroyed by
            // StopCamera.
            if (_classify == null || _camTexture == null)
            {
                return;
            }

            DetectWord();
        }

        private void UnLockScreen()
        {
            // On iOS the orientation is left locked to landscape.
            if (XPI.Sys.Info.IsIOSPlatform)
            {
                return;
            }

            Screen.orientation = ScreenOrientation.AutoRotation;
            Screen.autorotateToLandscapeRight = true;
        }

        private void LockScreen()
        {
            Screen.orientation = ScreenOrientation.Landscape;
            Screen.autorotateToLandscapeRight = false;
        }

        private void StopCamera()
        {
            if (_camTexture == null)
            {
                return;
            }

            // Stopped, destroyed and cleared, so a second call returns at the null check.
            _camTexture.Stop();
            Object.Destroy(_camTexture);
            _camTexture = null;
        }

        /// <summary>
        /// Returns true to suppress a word that equals _errorWord and arrives less than 3 s after
        /// _lastErrorSkipTime. Any word that gets through restarts that timer and clears
        /// _errorWord. Example: a word is sent at t=10 and then X is set as the error word; X
        /// scanned at t=12 is skipped, while at t=13.5 it passes.
        /// </summary>
        private bool CheckWord(string word)
        {
            if (!_errorWord.IsNullOrEmpty() && _errorWord.Equals(word))
            {
                Log.Info("同一个字跳过", Color.green);
                if (Time.realtimeSinceStartup - _lastErrorSkipTime < 3)
                {
                    Log.Info("3s内", Color.green);
                    return true;
                }
            }

            _lastErrorSkipTime = Time.realtimeSinceStartup;
            _errorWord = string.Empty;
            return false;
        }

        public void SetErrorWord(string word)
        {
            _errorWord = word;
        }

        protected override void OnDispose()
        {
            // The frame loop is removed first so that OnUpdate cannot run against the released
            // classifier or texture.
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHandler);
            }

            _classify?.Dispose();

            StopCamera();

            View_RawImage.texture = null;
            View.SetActive(false);

            UnLockScreen();

            base.OnDispose();
        }
        
        #region 切换Tips扫描状态
        
        public void TipsSwitch(bool isTips)
        {
            if (isTips)
            {
                StartTips();
            }
            else
            {
                StopTips();
            }
        }

        /// <summary>
        /// Kills any running sequence first, so only one pulse loop exists: it grows to 1.1× in 0.5
        /// s, returns in 0.25 s and repeats endlessly (-1 loops).
        /// </summary>
        private void StartTips()
        {
            var transform = Scan.transform;
            _tipsTween?.Kill();
            _tipsTween = DOTween.Sequence()
                .Append(transform.DOScale(Vector3.one * 1.1f, 0.5f).SetEase(Ease.OutQuad).SetLink(Scan))
                .Append(transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).SetLink(Scan))
                .SetLoops(-1)
                .SetLink(Scan);
        }

        private Tween _tipsTween;

        private void StopTips()
        {
            _tipsTween?.Kill();
            // Resets the scale because the killed tween may have stopped partway through a pulse.
            Scan.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// 初始化界面展示提示
        /// </summary>
        private void InitTips()
        {
            _tipsText = Tips.transform.Find("Text (TMP)").GetComponent<TextMeshProUGUI>();
            // The rich text holds a link with id Btn1; the click handler on the whole text decides
            // whether that link was hit.
            _tipsText.text = "请确保字卡无遮挡识别，查看<color=#5b72ff><u><link=\"Btn1\">操作说明</link></u></color>";
            _tipsText.gameObject.OnClick(OnClickTitleTips);
        }

        public void OnClickTitleTips()
        {
            if (AppCore.UI.IsShowing(Main.UIs.WndArCardOpration))
            {
                return;
            }

            // Hit-tests the pointer position against the text's links through the UI camera; -1
            // means the click landed outside any link.
            var linkIndex = TMP_TextUtilities.FindIntersectingLink(_tipsText, Input.mousePosition,
                AppCore.UI.UICamera);
            // 如果找到了相交的链接
            if (linkIndex != -1)
            {
                // 获取链接信息
                var linkInfo = _tipsText.textInfo.linkInfo[linkIndex];

                // 获取链接的ID
                var linkID = linkInfo.GetLinkID();

                HandleLink(linkID);
            }
        }

        private void HandleLink(string linkID)
        {
            if (linkID == "Btn1")
            {
                ShowOpration();
            }
        }

        /// <summary>
        /// Hides the scan view and the back frame and pauses all four audio channels before it
        /// opens the instructions window.
        /// </summary>
        private async void ShowOpration()
        {
            if (AppCore.UI.IsShowing(Main.UIs.WndArCardOpration))
            {
                return;
            }
            
            HideCameraScan();
            AppCore.UI.Hide(Main.UIs.FrmBack);
            AudioPauseSwitch(true);
            await AppCore.UI.ShowAsync(Main.UIs.WndArCardOpration);
        }
        
        #endregion

        public void AudioPauseSwitch(bool isPause)
        {
            if (isPause)
            {
                Audio.Bgm.Pause(false);
                Audio.Sound.Pause(false);
                Audio.Voice.Pause(false);
                Audio.CharacterVoice.Pause(false);
            }
            else
            {
                Audio.Bgm.UnPause();
                Audio.Sound.UnPause();
                Audio.Voice.UnPause();
                Audio.CharacterVoice.UnPause();
            }
        }
    }
}
