/*
 * Keeps the UI root and any registered scene cameras fitted to the screen's aspect ratio, and
 * publishes the results through a ScreenAdaptiveProxy created at registration. A polling loop
 * started on registration, active-scene changes and incoming notices all lead into ChangeAdaptive.
 * ChangeAdaptive reads the screen size and stores the aspect in the proxy. It then either clamps
 * the content RectTransform with an AspectRatioFitter to MaxAspect or MinAspect, or lets it fill
 * its parent. Next it derives a safe area for every SafeAreaAdaptiveContainer, letterboxes the
 * scene cameras and has the proxy announce the change. Adaptation is skipped while the configured
 * loading scene is active.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Babybus.Evo.SubAppSys;
using Hotfix.ChineseCharacter;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XPI;
using Babybus.Evo.ScreenAdapter;
using Scene = UnityEngine.SceneManagement.Scene;

namespace Hotfix.ChineseCharacter
{
    public class ScreenAdaptiveBlock : BlockMediator
    {
        public new const string NAME = "ScreenAdaptiveBlock";

        private RectTransform _contentRectTransform;
        private AspectRatioFitter _aspectRatioFitter;
        /// <summary>
        /// Screens whose aspect is at or below this threshold are passed to MakeSafeArea as
        /// high-aspect.
        /// </summary>
        private readonly float _heightOrWidthAspect = 0.57f;
        private bool _isLoadingScene;

        private ScreenAdaptiveProxy _proxy;
        private List<Camera> _sceneCameras = new List<Camera>();
        private GameObject _screenMaskObj;

        private int _currentWidth;
        private int _currentHeight;
        private DeviceOrientation _currentDeviceOrientation;
        /// <summary>
        /// Set by every pause notice and cleared by the Checking loop after it has adapted twice.
        /// </summary>
        private bool _hasPauseBefore;
        private string _loadingSceneName;

        public ScreenAdaptiveBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            _proxy = new ScreenAdaptiveProxy();
            List<IProxy> proxies = new List<IProxy>();
            proxies.Add(_proxy);
            return proxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add(ScreenAdaptiveCmds.ADAPT_CHANGE);
            notices.Add(ScreenAdaptiveCmds.ADAPT_SCENE_CAMERA);
            notices.Add(AppCmd.APPLICATION_PAUSE);
            notices.Add(ScreenAdaptiveCmds.ADAPT_UI);
            return notices;
        }

        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case ScreenAdaptiveCmds.ADAPT_CHANGE:
                    ChangeAdaptive();
                    break;
                case ScreenAdaptiveCmds.ADAPT_SCENE_CAMERA:
                    // Cameras are appended without a duplicate check; the list is emptied only
                    // when the loading scene becomes active.
                    _sceneCameras.Add(args[0] as Camera);
                    AdaptCamera();
                    break;
                case AppCmd.APPLICATION_PAUSE:
                    OnApplicationPause((bool)args[0]);
                    break;
                case ScreenAdaptiveCmds.ADAPT_UI:
                    AdaptSingleUI(args[0] as SafeAreaAdaptiveContainer);
                    break;   
                default:
                    break;
            }
        }
    
        protected override void OnRegistered()
        {
            SceneManager.activeSceneChanged += OnActiveSceneChange;
            // Checking is started without being awaited and keeps polling until the mediator is
            // destroyed.
            Checking();
            ConfigProxy configProxy = AppCore.Facade.GetProxy<ConfigProxy>(ConfigProxy.NAME);
            _loadingSceneName = configProxy.loadingSceneName;
        }

        protected override void OnRemoved()
        {
            SceneManager.activeSceneChanged -= OnActiveSceneChange;
        }

        /// <summary>
        /// Each pass waits two frames, adapts if the resolution changed or a pause happened, then
        /// waits one second, so a change is noticed within roughly a second.
        /// </summary>
        async void Checking()
        {
            while (!Destroyed)
            {
                await UniTask.DelayFrame(2, cancellationToken: Token).SuppressCancellationThrow();
                // 横竖屏切换
                if (CheckResolutionChange() == true || _hasPauseBefore)
                {
                    ChangeAdaptive();
                    // After a pause the layout is applied a second time, half a second later.
                    if (_hasPauseBefore)
                    {
                        _hasPauseBefore = false;
                        await UniTask.Delay(TimeSpan.FromSeconds(0.5), cancellationToken: Token).SuppressCancellationThrow();
                        ChangeAdaptive();
                    }
                    //第一次进屏幕的时候获取世界坐标ui是0 。  所以做两次。
                    //这里这样做的原因是：ios横屏模式下并不会重新开始渲染，自适应时的UI自起来会看不清楚，所以用这样方式把整个页面刷新
                    SendNotification(ScreenAdaptiveCmds.ADAPT_CHANGE_UI);
                }
                await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: Token).SuppressCancellationThrow();
            }
        }

        private async void OnActiveSceneChange(Scene oldScene, Scene newScene)
        {
            // Entering the loading scene blocks ChangeAdaptive and drops all cameras, so the next
            // scene must register its cameras again through ADAPT_SCENE_CAMERA.
            if (newScene.name.Equals(_loadingSceneName))
            {
                _isLoadingScene = true;
                _sceneCameras.Clear();
            }
            else
            {
                _isLoadingScene = false;
                //检测是否需要重新适配
                bool needAdaptive = CheckNeedAdaptive();
                if (needAdaptive)
                {
                    // Every scene except "Welcome" waits for the end of the frame before the first
                    // adaptation.
                    if (!newScene.name.Equals("Welcome"))
                        await TaskUtil.EndOfFrame(Token);
                    ChangeAdaptive();
                    await UniTask.Delay(TimeSpan.FromSeconds(0.5), cancellationToken: Token).SuppressCancellationThrow();
                    ChangeAdaptive();
                }
            }
        }

        private bool CheckResolutionChange()
        {
            // Portrait orientations never count as a change, and the cached width, height and
            // orientation are left untouched in that case.
            if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
            {
                return false;
            }
            if (Input.deviceOrientation != _currentDeviceOrientation || Screen.width != _currentWidth || Screen.height != _currentHeight)
            {
                _currentDeviceOrientation = Input.deviceOrientation;
                _currentWidth = Screen.width;
                _currentHeight = Screen.height;
                // For example, a 2436×1125 screen stores an aspect of about 2.165.
                _proxy.SetCurrentAspect((float)_currentWidth / _currentHeight);
                return true;
            }
            else
                return false;
        }

        private bool CheckNeedAdaptive()
        {
            // This uses the aspect last stored in the proxy and does not read the screen again.
            return _proxy.CurrentAspect > _proxy.MaxAspect || _proxy.CurrentAspect < _proxy.MinAspect;
        }

        private bool GetContetnRectTransform()
        {
            if (_currentHeight <= 0)//修复启动下载是_currentHeight为0，导致计算无限旋转问题
            {
                _currentWidth = Screen.width;
                _currentHeight = Screen.height;
                _proxy.SetCurrentAspect((float)_currentWidth / _currentHeight);
            }

            if (AppCore.UI == null) return false;
            if (AppCore.UI.UIRoot == null) return false;
            // The fitter is the first AspectRatioFitter found under the UI root; it and the
            // content transform are cached once found.
            if (_aspectRatioFitter == null) _aspectRatioFitter = AppCore.UI.UIRoot.GetComponentInChildren<AspectRatioFitter>();
            if (_aspectRatioFitter == null) return false;
            if (_contentRectTransform == null) _contentRectTransform = _aspectRatioFitter.GetComponent<RectTransform>();

            // The mask is searched on each call, but a previously found mask stays cached if a
            // later search finds nothing.
            Transform screenMask = _contentRectTransform.Find("SystemLayer/UI_Frm_ScreenMask");
            if (null != screenMask)
            {
                _screenMaskObj = screenMask.gameObject; 
            }

            return _contentRectTransform != null;
        }

        private void ChangeAdaptive()
        {
            if (_isLoadingScene) return;
            if (AppCore.UI == null) return;
            if (AppCore.UI.UIRoot == null) return;

            _currentWidth = Screen.width;
            _currentHeight = Screen.height;
            _proxy.SetCurrentAspect((float)_currentWidth / _currentHeight);

            bool success = GetContetnRectTransform();
            if (success == false) return;

            bool isHighAspect = _proxy.CurrentAspect <= _heightOrWidthAspect;

            // In the wide case the height drives the width, e.g. with MaxAspect 2.0 a 2436×1125
            // screen gets content about 2250 wide, and the vertical offsets are zeroed.
            if (_proxy.CurrentAspect > _proxy.MaxAspect)//屏幕比例大于maxAspect则以适配长度appectratio   y等于0  或者调到一个比较大的值
            {
                _aspectRatioFitter.aspectRatio = _proxy.MaxAspect;
                _aspectRatioFitter.enabled = true;
                _aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.HeightControlsWidth;
                var offset = _contentRectTransform.offsetMin;
                offset.y = 0;
                _contentRectTransform.offsetMin = offset;
                offset = _contentRectTransform.offsetMax;
                offset.y = 0;
                _contentRectTransform.offsetMax = offset;
                
                if (null != _screenMaskObj)
                {
                    _screenMaskObj.SetActive(true);
                }
            }
            else if (_proxy.CurrentAspect < _proxy.MinAspect)
            {
                // In the tall case the width drives the height, so the content becomes width /
                // MinAspect tall, and the horizontal offsets are zeroed.
                _aspectRatioFitter.aspectRatio = (float)_proxy.MinAspect;
                _aspectRatioFitter.enabled = true;
                _aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
                var offset = _contentRectTransform.offsetMin;
                offset.x = 0;
                _contentRectTransform.offsetMin = offset;
                offset = _contentRectTransform.offsetMax;
                offset.x = 0;
                _contentRectTransform.offsetMax = offset;
                //偏移，4:3以下
                _proxy.UpDownOffset = _contentRectTransform.offsetMin.y;
                _proxy.LeftRightOffset = _contentRectTransform.offsetMin.x;
                
                if (null != _screenMaskObj)
                {
                    _screenMaskObj.SetActive(true);
                }
            }
            else//不进行任何调整
            {
                // Inside the aspect range the fitter is disabled and the zero offsets make the
                // content fill its parent.
                _aspectRatioFitter.enabled = false;
                _contentRectTransform.offsetMin = Vector2.zero;
                _contentRectTransform.offsetMax = Vector2.zero;

                if (null != _screenMaskObj)
                {
                    _screenMaskObj.SetActive(false);
                }          
            }

            var position = _contentRectTransform.offsetMin;
            //偏移，4:3以下
            _proxy.LeftRightOffset = position.x;
            _proxy.UpDownOffset = position.y;

            // The safe area is derived once from the first container's scaled safe area, then
            // applied to each container with autoResize switched off; with no containers, no
            // safe-area notice is sent.
            var containers = AppCore.UI.UIRoot.GetComponentsInChildren<SafeAreaAdaptiveContainer>();
            if (containers != null && containers.Length > 0)
            {
                CalculateScreenParameter(CalculateSafeArea(containers[0].GetScaledSafeArea()));
                for (int ii = 0; ii < containers.Length; ii++)
                {
                    containers[ii].autoResize = false;
                    containers[ii].MakeSafeArea(_proxy.CalculatedSafeArea, _proxy.DisplayAspect, isHighAspect);
                }
                SendNotification(ScreenAdaptiveCmds.ADAPT_SAFE_AREA_CHANGED);
            }

            // Cameras are adapted after the UI, and the proxy's resolution message is sent last.
            AdaptCamera();
            _proxy.SendResolutionChangeMessage();
        }

        /// <summary>
        /// Intersects the content rect (offsetMin as position, rect size as size) with the given
        /// safe area. For example, content x=0 width 2000 against safe x=100 width 1800 gives
        /// x=100, and because 2000 &gt; 1900 the width becomes 1900-100=1800.
        /// </summary>
        private Rect CalculateSafeArea(Rect originalSafeArea)
        {
            bool success = GetContetnRectTransform();

            // If the content cannot be found, the incoming safe area is returned unchanged.
            if (success == false) return originalSafeArea;
            Rect adaptiveArea = new Rect(_contentRectTransform.offsetMin, _contentRectTransform.rect.size);
            Rect newSafeArea = adaptiveArea;
            if (adaptiveArea.x < originalSafeArea.x)
            {
                newSafeArea.x = originalSafeArea.x;
            }
            if (adaptiveArea.x + adaptiveArea.width > originalSafeArea.x + originalSafeArea.width)
            {
                newSafeArea.width = originalSafeArea.x + originalSafeArea.width - newSafeArea.x;
            }
            else
            {
                newSafeArea.width = adaptiveArea.x + adaptiveArea.width - newSafeArea.x;
            }

            if (adaptiveArea.y < originalSafeArea.y)
            {
                newSafeArea.y = originalSafeArea.y;
            }
            // The test is ">" here as for width: when the content extends past the safe top,
            // it takes the safe area's top edge rather than its own.
            if (adaptiveArea.y + adaptiveArea.height > originalSafeArea.y + originalSafeArea.height)
            {
                newSafeArea.height = originalSafeArea.y + originalSafeArea.height - newSafeArea.y;
            }
            else
            {
                newSafeArea.height = adaptiveArea.y + adaptiveArea.height - newSafeArea.y;
            }

            newSafeArea.position += _contentRectTransform.sizeDelta * 0.5f;//pos是从屏幕左下角为0点的坐标，Extra是从屏幕中心为0点的坐标

            return newSafeArea;
        }

        private void AdaptCamera()
        {
            if (_sceneCameras.Count > 0)
            {
                // Cameras keep full width, and their height shrinks only for screens taller than
                // MinAspect. For example, aspect 1.333 with MinAspect 1.5 gives height ≈0.889,
                // centred at y ≈0.056.
                float aspectRatio = 1.0f;
                if (_proxy.CurrentAspect < _proxy.MinAspect)
                {
                    aspectRatio = (float)(_proxy.CurrentAspect / _proxy.MinAspect);
                }

                _proxy.SetSceneCameraRect(new Rect(0.0f, (1.0f - aspectRatio) * 0.5f, 1.0f, aspectRatio));
                
                // Destroyed cameras are skipped but stay in the list.
                for (int ii = 0; ii < _sceneCameras.Count; ii++)
                {
                    if (_sceneCameras[ii] != null)
                    {
                        _sceneCameras[ii].rect = _proxy.SceneCameraRect;
                    }
                }
            }
        }

        private void OnApplicationPause(bool isPause)
        {
            // The argument is ignored, so both pausing and resuming trigger a readaptation.
            _hasPauseBefore = true;
        }

        async void AdaptSingleUI(SafeAreaAdaptiveContainer container)
        {
            // Polls every two frames until the container is ready or destroyed. Cancelling the
            // token ends each delay immediately, so a cancelled wait stops the polling.
            while (container != null && !container.IsContainerReady)
            {
                if (await UniTask.DelayFrame(2, cancellationToken: Token).SuppressCancellationThrow()) return;
                //等待容器加载完成
            }
            if (container != null)
            {
                bool success = GetContetnRectTransform();
                if (success == false) return;

                // A single container is adjusted only when the stored aspect is outside the range;
                // otherwise it is left as it is.
                if (CheckNeedAdaptive())
                {
                    CalculateScreenParameter(CalculateSafeArea(container.GetScaledSafeArea()));

                    var isHighAspect = _proxy.CurrentAspect <= _heightOrWidthAspect;
                    container.autoResize = false;
                    container.MakeSafeArea(_proxy.CalculatedSafeArea, _proxy.DisplayAspect, isHighAspect);
                    Log.Info("安全区域已改变：AdaptSingleUI",Color.yellow);
                    SendNotification(ScreenAdaptiveCmds.ADAPT_SAFE_AREA_CHANGED);
                }
            }
        }

        /// <summary>
        /// Stores the safe area and clamps the aspect into [MinAspect, MaxAspect] for
        /// DisplayAspect, e.g. 2.165 with MaxAspect 2.0 becomes 2.0.
        /// </summary>
        private void CalculateScreenParameter(Rect calculatedSafeArea)
        {
            _proxy.SetCalculatedSafeArea(calculatedSafeArea);
            var aspect = _proxy.CurrentAspect;
            if (aspect > _proxy.MaxAspect)
            {
                aspect = _proxy.MaxAspect;
            }

            if (aspect < _proxy.MinAspect)
            {
                aspect = (float)_proxy.MinAspect;
            }

            _proxy.SetDisplayAspect(aspect);
            
        }


    }
}
