/*
 * Holds the shared behaviour of story-map entry buttons: it finds the child objects, gets the
 * proxies, and on each click decides whether to download segments or enter the scene. InitButton
 * must be called after initialization, because it attaches the click listener and sets the button
 * type and the download proxy, and RefreshButtonState decides whether a download is needed. A
 * click runs ButtonOnClick's guards, then either calls EnterScene or goes through DownloadCheck,
 * StartDownload and DownloadAsset. DownloadAsset then enters directly, downloads through the
 * global event proxy, or runs a masked download through SegmentDownloadWidget. _isClicked blocks
 * repeated clicks until a callback clears it. Subclasses supply EnterScene and may remap the
 * analytics module types.
 */
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Caching;
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using XPI.Impl;
using Exception = System.Exception;
using Random = System.Random;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class EntryButtonBaseWidget : BaseWidget
    {
        public GameObject Button { get; private set; }
        public Button Button_Button { get; private set; }
        public GameObject Mask { get; private set; }
        public Image Mask_Image { get; private set; }
        public GameObject NeedDownloadIcon { get; private set; }
        public Image NeedDownloadIcon_Image { get; private set; }
        public GameObject WaitingDownloadIcon { get; private set; }
        public Image WaitingDownloadIcon_Image { get; private set; }
        public const string AB = "_com#storymap/prefab/ui/entrybutton/entrybuttonbase.prefab";
        public RectTransform rectTrans;
        protected StoryMapProxy.EntryButtonType _buttonType;
        /// <summary>
        /// Set when a click is accepted and checked first in ButtonOnClick. It is cleared by
        /// RefreshButtonState, by a failed network check, by the end of a download, by
        /// PiDownloadCancel, and by subclass EnterScene code.
        /// </summary>
        protected bool _isClicked;
        /// <summary>
        /// This is a per-button copy of the mask material, driven by OnDownloadProgress and
        /// destroyed in DownloadSuccess.
        /// </summary>
        private Material _downloadMaterial;
        /// <summary>
        /// These are the segment names the button depends on. A non-empty array marks the button as
        /// needing a download.
        /// </summary>
        private string[] _segments;
        /// <summary>
        /// Set by InitButton and used only for CheckNeedUpdateSegmentAll. _segmentDownloadProxy
        /// comes from the facade and is used for segment sizes.
        /// </summary>
        private SegmentDownloadProxy _downloadProxy;
        private SharjahEventProxy _sharjahProxy;
        private bool _isNeedDownload;
        /// <summary>
        /// The start time in ConvertDateTimeInt units. Success and failure subtract it from the
        /// current time to report the download duration.
        /// </summary>
        private int _downloadTime;
        protected AssetUtilityProxy _assetUtility;
        protected SegmentProxy _segmentProxy;
        protected StoryMapProxy _mapProxy;
        protected NetworkStatusProxy _networkStatusProxy;
        private SegmentDownloadProxy _segmentDownloadProxy;
        private GlobalEventProxy _globalEventProxy;
        protected GameProxy _gameProxy;
        protected bool _isTv;
        private SegmentDownloadWidget _downloadWidget;

        public EntryButtonBaseWidget(Transform transform) : base(transform)
        {
        }

        protected EntryButtonBaseWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Button = BaseView.FindObject("Button", transform);
            Button_Button = Button.GetComponent<Button>();
            Mask = BaseView.FindObject("Mask", transform);
            Mask_Image = Mask.GetComponent<Image>();
            NeedDownloadIcon = BaseView.FindObject("NeedDownloadIcon", transform);
            NeedDownloadIcon_Image = NeedDownloadIcon.GetComponent<Image>();
            WaitingDownloadIcon = BaseView.FindObject("WaitingDownloadIcon", transform);
            WaitingDownloadIcon_Image = WaitingDownloadIcon.GetComponent<Image>();
        }

        protected override void Initialize()
        {
            _isTv = ChineseCharacterUtility.IsTV();

            rectTrans = transform.GetComponent<RectTransform>();

            _assetUtility = AppCore.Facade.GetProxy<AssetUtilityProxy>(nameof(AssetUtilityProxy));
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(nameof(NetworkStatusProxy));
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy));
            _segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(nameof(SegmentDownloadProxy));
            _mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>(nameof(StoryMapProxy));
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            _globalEventProxy = AppCore.Facade.GetProxy<GlobalEventProxy>(nameof(GlobalEventProxy));
            // Recomputed each time a button initializes. While it is true, ButtonOnClick rejects
            // every button type except 精灵岛, and DownloadCheck clears it.
            if (_mapProxy != null) _mapProxy.isForceGuideHomeland = _mapProxy.CheckHomeLandIsNeedGuide();

            // The download widget is created now, but it only gets its segments and callbacks in
            // NormalDownloadAsset.
            _downloadWidget = AddWidget<SegmentDownloadWidget>(transform);

            // The mask covers the button during a normal download, so a tap on it only sends a
            // click event with the 正在下载 state.
            Mask.OnClick(OnClickMask);
            // On TV the button is registered with the remote controller under the default manifest
            // with the value 3. OnDispose removes it with the same arguments.
            if (_isTv)
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, 3,
                    Button);
        }

        protected override void OnDispose()
        {
            Button_Button.onClick.RemoveListener(ButtonOnClick);

            // Download callbacks are cleared only when the button still has segments that need
            // downloading.
            if (_segments != null && _isNeedDownload)
                _downloadWidget?.ClearCallback();

            if (_isTv)
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName,
                    3, Button);
        }

        /// <summary>
        /// Sends the add or remove notification whatever _isTv is. SetControlInteractable calls
        /// this only on TV.
        /// </summary>
        public void SetInteractable(bool isInteractable)
        {
            if (isInteractable)
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, 3,
                    Button);
            else
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button",
                    TVRemoteProxy.DefaultManifestName, 3,
                    Button);
        }

        public void InitButton(string[] segment, SegmentDownloadProxy downloadProxy,
            StoryMapProxy.EntryButtonType type)
        {
            // The listener is added here rather than in Initialize, so the button ignores clicks
            // until InitButton has run. OnDispose removes it.
            Button_Button.onClick.AddListener(ButtonOnClick);
            _buttonType = type;
            _downloadProxy = downloadProxy;
            RefreshButtonState(segment);
        }

        public void RefreshButtonState(string[] segment)
        {
            _segments = segment;
            // For example, ["a"] sets the flag to true, while null or [] sets it to false. The
            // waiting icon is hidden and _isClicked is cleared in both cases.
            if (segment is { Length: > 0 })
                _isNeedDownload = true;
            else
                _isNeedDownload = false;

            WaitingDownloadIcon.SetActive(false);
            _isClicked = false;
        }

        public void SetControlInteractable(bool enable)
        {
            Button_Button.interactable = enable;
            if (_isTv)
                SetInteractable(enable);
        }

        public void Show(bool isShow)
        {
            gameObject.SetActive(isShow);
        }

        private void OnClickMask()
        {
            _sharjahProxy.SendOnClickModule(GetModuleType(), SharjahEventProxy.ClickState.正在下载);
        }

        protected virtual void ButtonOnClick()
        {
            // Clicks are ignored silently while a click is already in progress, assets are
            // loading, any map UI is open, or the award encouragement is showing.
            if (_isClicked || _assetUtility.CheckIsLoading() || _mapProxy.IsOpenAnyUI() ||
                _mapProxy.IsShowAwardEncouragment()) return;

            // Preview mode only asks for full mode and leaves _isClicked unchanged.
            if (ChineseCharacterUtility.IsPreviewMode())
            {
                AppCore.Facade.SendNotification("appcmd_open_enable_full_mode");
                return;
            }

            var guideProxy = AppCore.Facade.GetProxy<StoryMapGuideProxy>(nameof(StoryMapGuideProxy));
            //引导中
            if ((guideProxy != null && guideProxy.GuideState == StoryMapGuideProxy.GuideType.引导第二课) ||
                (_buttonType != StoryMapProxy.EntryButtonType.精灵岛
                 && ((guideProxy != null && guideProxy.GuideState == StoryMapGuideProxy.GuideType.引导去精灵岛) ||
                     _mapProxy.isForceGuideHomeland))) return;
            //强制引导
            if (!ChineseCharacterUtility.IsTV() && _mapProxy.CheckHomelandGuideState() &&
                _mapProxy.CheckHomelandIsForceGuide() && _buttonType != StoryMapProxy.EntryButtonType.精灵岛) return;

            // An account with no baby selected triggers a refetch of the baby info and aborts the
            // click.
            if (_gameProxy.IsLoginAccount() && !_gameProxy.IsLoginBaby())
            {
                _gameProxy.ReGetBabyInfo();
                return;
            }

            // State changes only after all the guards pass: the stored verify widget is cleared,
            // the forced enter type is reset, and the click is marked.
            _mapProxy.entryBtnWidget = null;
            _gameProxy.SetMapForceEnterType(MapForceEnterType.None);
            _isClicked = true;

            FinishHomeGuide();


            // The click event is sent after DownloadCheck or EnterScene, with a state that tells
            // whether the download was still needed.
            if (_isNeedDownload)
            {
                DownloadCheck();
                _sharjahProxy.SendOnClickModule(GetModuleType(), SharjahEventProxy.ClickState.未下载);
            }
            else
            {
                EnterScene();
                _sharjahProxy.SendOnClickModule(GetModuleType(), SharjahEventProxy.ClickState.已下载);
            }
        }

        private void DownloadCheck()
        {
            AppCore.Facade.SendNotification("appcmd_hide_guide");
            _mapProxy.isForceGuideHomeland = false;
            // If DownloadNetworkCheck returns true, the download starts at once. Otherwise
            // ShowVerify is handed over as the callback and the click is released so the user can
            // try again.
            if (_networkStatusProxy.DownloadNetworkCheck(_segments, ShowVerify))
            {
                StartDownload();
                return;
            }

            _isClicked = false;
            // The 精灵岛 guide is cleared even when the download does not start.
            GuideFourCheckpoint();
        }

        private void ShowVerify()
        {
            // Stores this widget in the map proxy and sends the total size of the segments with
            // the confirmation notification.
            _mapProxy.entryBtnWidget = this;
            var size = _segmentDownloadProxy.GetSegmentSize(_segments.ToArray());
            AppCore.Facade.SendNotification("appcmd_open_download_verification",
                "storymapcmds_entry_button_verify", size);
        }

        public void StartDownload()
        {
            // Sets _isClicked itself, so the flag also holds when this public method runs outside
            // ButtonOnClick.
            _isClicked = true;
            GuideFourCheckpoint();
            DownloadAsset();
        }

        /// <summary>
        /// The base class does nothing here, so subclasses supply the actual scene entry.
        /// </summary>
        protected virtual void EnterScene()
        {
        }

        private void DownloadAsset()
        {
            //特殊处理 精灵岛在所有资源已下载 不需要会打开子弹窗 否则自动打开子弹窗
            if (_buttonType == StoryMapProxy.EntryButtonType.精灵岛 &&
                !_downloadProxy.CheckNeedUpdateSegmentAll(new List<string>(_segments)))
            {
                EnterScene();
                _sharjahProxy.SendOnClickModule(GetModuleType(), SharjahEventProxy.ClickState.已下载);
                return;
            }

            // Preinstalled builds download through the global event proxy with no mask or
            // progress. A cancel only releases the click.
            if (ChineseCharacterUtility.IsPreinstall())
            {
                _globalEventProxy.DownloadSegment(_segments, OnDownloadDown, OnFinishAutoAction, PiDownloadCancel);
                return;
            }

            NormalDownloadAsset();
        }

        private void NormalDownloadAsset()
        {
            // The mask and the waiting icon show until the download starts. OnDownloadStart hides
            // the waiting icon, and OnDownloadDown hides both.
            Mask.SetActive(true);
            WaitingDownloadIcon.SetActive(true);
            _downloadWidget.Init(_segments, OnDownloadStart, OnDownloadProgress, OnDownloadDown, OnFinishAutoAction);
            _downloadWidget.SetRefreshDuration(0.05f);
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment", _segments);
            // Records the start time used to compute the duration in DownloadSuccess and
            // DownloadFail.
            _downloadTime = ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime());
            _sharjahProxy.SendStartDownload(GetDownloadModule(),
                SharjahEventProxy.DownloadTimingType.手动下载);
        }

        private async void OnDownloadStart()
        {
            WaitingDownloadIcon.SetActive(false);

            // Loaded asynchronously with the widget's Token. If the widget is disposed or the load
            // fails, no material is set and OnDownloadProgress does nothing.
            var materialRes = await AppCore.Res.LoadAsync<Material>(
                "_com#storymap/material/下载遮罩.mat", Token);
            if (IsDisposed || !materialRes.IsLoaded) return;
            // new Material makes a copy, so setting _FillAmount does not change the shared asset.
            _downloadMaterial = new Material(materialRes.Result);
            Mask_Image.material = _downloadMaterial;
        }

        private void OnDownloadProgress(float progress)
        {
            if (_downloadMaterial == null) return;
            // Fill runs from 1.2 down to 0. For example, a progress of 0 gives 1.2, 0.5 gives 0.6,
            // and 1 gives 0.
            _downloadMaterial.SetFloat("_FillAmount", (1f - progress) * 1.2f);
        }

        private void OnDownloadDown(Exception exception)
        {
            // Once the widget is disposed, the UI and the click flag are left untouched.
            if (IsDisposed) return;
            Mask.SetActive(false);
            WaitingDownloadIcon.SetActive(false);
            _isClicked = false;
            if (exception == null)
                DownloadSuccess();
            else
                DownloadFail(exception);
        }

        private void OnFinishAutoAction()
        {
            // The scene opens only when no map UI is open, but the 已下载 event is sent in both
            // cases.
            if (!_mapProxy.IsOpenAnyUI()) EnterScene();
            _sharjahProxy.SendOnClickModule(GetModuleType(), SharjahEventProxy.ClickState.已下载);
        }

        private void DownloadSuccess()
        {
            // Clearing the flag sends the next click straight to EnterScene. The duration is the
            // current time minus _downloadTime, so 1030 − 1000 reports 30.
            _isNeedDownload = false;
            Mask_Image.material = null;
            Object.Destroy(_downloadMaterial);
            _downloadMaterial = null;
            _sharjahProxy.SendFinishDownload(GetDownloadModule(), SharjahEventProxy.DownloadTimingType.手动下载,
                SharjahEventProxy.DownloadResult.成功,
                ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()) - _downloadTime);
        }

        private void DownloadFail(Exception exception)
        {
            // The tip audio stops and the toast shows even if the widget is disposed.
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_stop_tip_audio");
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", ChineseCharacterUtility.GetDownloadExTip(exception));
            // If the material never loaded, for example when the download fails before
            // OnDownloadStart finishes, no failure event is sent. Otherwise the fill resets to
            // full.
            if (IsDisposed || _downloadMaterial == null) return;
            _downloadMaterial.SetFloat("_FillAmount", 1.2f);

            _sharjahProxy?.SendFinishDownload(GetDownloadModule(), SharjahEventProxy.DownloadTimingType.手动下载,
                SharjahEventProxy.DownloadResult.失败,
                ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()) - _downloadTime,
                exception.Message);
        }

        private void PiDownloadCancel()
        {
            _isClicked = false;
        }


        private void GuideFourCheckpoint()
        {
            // Only 精灵岛 buttons clear the island guide and stop its guide notification.
            if (_buttonType != StoryMapProxy.EntryButtonType.精灵岛) return;
            ClearGuideState();
            AppCore.Facade.SendNotification("storymapcmds_guide_click_sprite_island_STOP");
        }

        protected void ClearGuideState()
        {
            var storyMapGuideProxy =
                AppCore.Facade.GetProxy<StoryMapGuideProxy>(nameof(StoryMapGuideProxy));
            // The state is reset only when it is exactly 引导去精灵岛. A missing proxy is ignored.
            if (storyMapGuideProxy is { GuideState: StoryMapGuideProxy.GuideType.引导去精灵岛 })
                storyMapGuideProxy.SetGuideState(StoryMapGuideProxy.GuideType.None);
        }

        private void FinishHomeGuide()
        {
            if (_buttonType != StoryMapProxy.EntryButtonType.精灵岛) return;
            var step = AppCore.Facade.GetProxy<StorageGuideDataProxy>(nameof(StorageGuideDataProxy));
            // Only 精灵岛 clicks set HasGuideClickHome, and the flag is written once.
            if (!step.HasGuideClickHome)
                step.HasGuideClickHome = true;
        }

        protected virtual SharjahEventProxy.DownloadModule GetDownloadModule()
        {
            // 识字表, 精灵训练, 课外拓展 and 精灵岛 each map to a download module. Any other type reports 地图.
            if (_buttonType == StoryMapProxy.EntryButtonType.识字表)
                return SharjahEventProxy.DownloadModule.识字表;
            if (_buttonType == StoryMapProxy.EntryButtonType.精灵训练)
                return SharjahEventProxy.DownloadModule.汉字复习;
            if (_buttonType == StoryMapProxy.EntryButtonType.课外拓展)
                return SharjahEventProxy.DownloadModule.分龄阅读;
            if (_buttonType == StoryMapProxy.EntryButtonType.精灵岛)
                return SharjahEventProxy.DownloadModule.精灵岛;
            return SharjahEventProxy.DownloadModule.地图;
        }

        protected virtual SharjahEventProxy.ModuleType GetModuleType()
        {
            // Unlike GetDownloadModule, this also maps 汉字动画. Any unmatched type reports 汉字复习.
            if (_buttonType == StoryMapProxy.EntryButtonType.识字表)
                return SharjahEventProxy.ModuleType.识字表;
            if (_buttonType == StoryMapProxy.EntryButtonType.精灵训练)
                return SharjahEventProxy.ModuleType.汉字复习;
            if (_buttonType == StoryMapProxy.EntryButtonType.课外拓展)
                return SharjahEventProxy.ModuleType.分龄阅读;
            if (_buttonType == StoryMapProxy.EntryButtonType.精灵岛)
                return SharjahEventProxy.ModuleType.精灵岛;
            if (_buttonType == StoryMapProxy.EntryButtonType.汉字动画)
                return SharjahEventProxy.ModuleType.汉字动画;

            return SharjahEventProxy.ModuleType.汉字复习;
        }
    }
}
