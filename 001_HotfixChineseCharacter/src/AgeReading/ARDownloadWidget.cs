/*
 * Base widget for one downloadable age-reading item. It finds its progress mask, download button,
 * finished mark and tip text, and drives a shader-based progress fill, while subclasses supply the
 * actual work through RefreshItem, DownloadAssets, GetDownloadSize and CheckAssetsExist. A tap
 * enters OnClickDownload, which filters out a fetch in progress, no network, a failed fetch, rapid
 * repeats and a running download, then runs the download network check and either starts the
 * download or hands over ShowVerify. StartDownload swaps the button for the progress mask, fires
 * the start callback and calls DownloadAssets. Subclasses report progress through
 * UpdateDownloadPress and the result through DownloadComplete, and fetch errors go to GetDataFail,
 * which blocks downloading until the next tap clears the flag.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Device;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// AgeReadingCommon.下载物料
    /// 
    /// 会从服务器获取AR资源
    /// </summary>
    public class ARDownloadWidget : BaseWidget
    {
        /// <summary>
        /// 预制体
        /// </summary>
        public const string AB = "agereading.seg/prefab/download/ardownload.prefab";
        
        /// <summary>
        /// AR资源唯一ID
        /// </summary>
        public string MediaID => _mediaId;

        /// <summary>
        /// 是否下载过
        /// </summary>
        public bool IsDownload => _isDownload;

        /// <summary>
        /// Backing field for MediaID; nothing in this class assigns it.
        /// </summary>
        protected string _mediaId;

        /// <summary>
        /// 一级专辑ID
        /// </summary>
        protected string _albumID;

        /// <summary>
        /// AR代理
        /// </summary>
        protected AgeReadingProxy _ageReadingProxy;

        /// <summary>
        /// AR-Common代理
        /// </summary>
        protected AgeReadingCommonProxy _ageReadingCommonProxy;

        /// <param name="RecNetwork">网络请求代理</param>
        protected NetworkMessageProxy _networkMessageProxy;

        /// <summary>
        /// 网络状态代理
        /// </summary>
        protected NetworkStatusProxy _networkStatusProxy;

        /// <param name="IsDownload">是否下载过</param>
        protected bool _isDownload;

        /// <summary>
        /// 进度条遮罩
        /// </summary>
        protected Material _material;

        /// <summary>
        /// 是否需要VIP
        /// </summary>
        protected bool _isNeedVip;

        /// <summary>
        /// 是否获取失败
        /// </summary>
        protected bool _isGetDataFail;

        /// <summary>
        /// 最后一次点击时间
        /// </summary>
        protected float _lastTime = 0;

        /// <summary>
        /// 点击回调
        /// </summary>
        protected Action<ARDownloadWidget> _clickCallback;

        /// <summary>
        /// 正在拉取服务器数据
        /// </summary>
        protected bool _isGettingData = false;

        /// <summary>
        /// 开始下载回调
        /// </summary>
        protected Action<ARDownloadWidget> _startCallback;

        /// <summary>
        /// 下载结束回调
        /// </summary>
        protected Action<ARDownloadWidget, bool> _completeCallback;

        #region UI属性

        /// <summary>
        /// 下载遮罩
        /// </summary>
        public GameObject Progress { get; private set; }

        /// <summary>
        /// 下载遮罩
        /// </summary>
        public Image Progress_Image { get; private set; }

        /// <summary>
        /// 下载按钮
        /// </summary>
        public GameObject Download { get; private set; }

        /// <summary>
        /// 下载按钮
        /// </summary>
        public Button Download_Button { get; private set; }

        /// <summary>
        /// 下载按钮
        /// </summary>
        public Image Download_Image { get; private set; }

        /// <summary>
        /// 已下载
        /// </summary>
        public GameObject Finish { get; private set; }

        /// <summary>
        /// 已下载
        /// </summary>
        public Image Finish_Image { get; private set; }

        /// <summary>
        /// 提示文本
        /// </summary>
        public GameObject Tip { get; private set; }

        /// <summary>
        /// 提示文本
        /// </summary>
        public TMPro.TextMeshProUGUI Tip_TextMeshProUGUI { get; private set; }

        #endregion

        /// <summary>
        /// 按钮进度值
        /// </summary>
        protected float _press;

        /// <summary>
        /// 当前进度值
        /// </summary>
        protected float _currentPress = 2f;

        /// <summary>
        /// Notification name passed as the first argument of the verification notification in
        /// ShowVerify; it is protected and not readonly, so a subclass can replace it.
        /// </summary>
        protected string _verificationSuccessCmd = "agereadingcmds_download_item_netflow_verify";

        /// <summary>
        /// Protected, so only subclasses create this widget.
        /// </summary>
        protected ARDownloadWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            // Child objects are found by exact name, and the GetComponent calls that follow assume
            // each child exists.
            base.InitFinder();
            Progress = BaseView.FindObject("下载遮罩", transform);
            Progress_Image = Progress.GetComponent<Image>();
            Download = BaseView.FindObject("下载按钮", transform);
            Download_Button = Download.GetComponent<Button>();
            // The download button and its image start disabled; nothing in this class enables them
            // again.
            Download_Button.enabled = false;
            Download_Image = Download.GetComponent<Image>();
            Download_Image.enabled = false;
            Finish = BaseView.FindObject("下载完成", transform);
            Finish_Image = Finish.GetComponent<Image>();
            Tip = BaseView.FindObject("Tip", transform);
            Tip_TextMeshProUGUI = Tip.GetComponent<TMPro.TextMeshProUGUI>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Proxies are looked up by name from the facade; OnClickDownload uses
            // _networkStatusProxy without a null check, so Initialize must have run before any
            // tap.
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            _ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            // Every download widget is pinned to the same anchored offset of (0, 20) inside its
            // parent.
            gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20);
        }

        /// <summary>
        /// 设置回调
        /// </summary>
        /// <param name="startCallback">开始下载回调</param>
        /// <param name="completeCallback">下载结束回调</param>
        public void SetCallback(Action<ARDownloadWidget> startCallback, Action<ARDownloadWidget, bool> completeCallback)
        {
            // Each call replaces both callbacks; passing null silences that event.
            _startCallback = startCallback;
            _completeCallback = completeCallback;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Dropping the reference makes ResetProgressState and SetPress return early after
            // disposal.
            _material = null;
            Download_Button?.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// 设置下载状态
        /// </summary>
        /// <param name="isDownload"></param>
        public void SetState(bool isDownload)
        {
            // The button shows only when not yet downloaded, and the progress mask is hidden in
            // both cases.
            Download.SetActive(!isDownload);
            Progress.SetActive(false);
        }

        public void Refresh()
        {
            // 已下载，不刷新
            if (_isDownload)
            {
                return;
            }

            RefreshItem();
        }

        /// <summary>
        /// 加载材质球
        /// </summary>
        /// <param name="matName"></param>
        protected async void InitMaterial(string matName)
        {
            // The material loads only once per widget; matName only names the copy, while the
            // asset path is fixed.
            if (_material == null)
            {
                var (isCanceled, matRes) = await AppCore.Res.LoadAsync<Material>("_com#storymap/material/下载遮罩.mat", Token)
                    .AsUniTask().SuppressCancellationThrow();
                // The widget can be disposed or the Token cancelled while the load is awaited, so
                // both are checked before touching the UI; SuppressCancellationThrow turns
                // cancellation into a flag instead of an exception.
                if (!IsDisposed && !isCanceled && matRes?.Result != null)
                {
                    // A new Material is made from the loaded one, so each widget animates its own
                    // _FillAmount without changing the shared asset.
                    _material = new Material(matRes.Result);
                    _material.name = matName;
                    Progress_Image.material = _material;
                    // 1.2 is the same starting fill that ResetProgressState restores.
                    _material.SetFloat("_FillAmount", 1.2f);
                    _material.SetFloat("WaveSpeed", 50f);
                    _material.SetFloat("WaveHeight", 0.1f);
                    _material.SetFloat("WaveRange", 5.39f);
                }
            }
        }

        protected void UpdateDownloadPress(float value)
        {
            if (IsDisposed)
            {
                return;
            }

            // Progress is inverted into a fill value: a value of 0.3 gives 0.7, and a value of
            // -0.5 gives 1.5, which is capped to 1.
            _press = 1 - value;
            if (_press > 1)
            {
                _press = 1;
            }

            if (_press < -0.1f)
            {
                _press = 0.1f;
            }

            // 0.1 is the tween duration in seconds.
            SetPress(0.1f);
        }

        /// <summary>
        /// 重置进度条状态
        /// 由于下载通道是公用的，App在界面切换过程不会停止下载，但通道在AR Common重置的过程中无响应，
        /// 因此可能会出现ARDownloadWidget对象Dispose后仍在处理事件
        /// 这种情况下需要重置进度条状态
        /// </summary>
        public void ResetProgressState()
        {
            if (_material == null)
            {
                return;
            }

            // _currentPress goes back to 2 so the next SetPress accepts any fill value; DOKill
            // stops a running tween before the fill is restored.
            _press = 0;
            _currentPress = 2f;
            _material.DOKill();
            _material.SetFloat("_FillAmount", 1.2f);
        }

        private void SetPress(float time)
        {
            // The fill only moves downward: with _currentPress at 0.7, a new _press of 0.8 is
            // ignored, while 0.6 tweens on.
            if (_press >= _currentPress)
            {
                return;
            }

            // _currentPress is updated even before the material has loaded, so later progress is
            // still compared against it.
            _currentPress = _press;
            if (_material == null)
            {
                return;
            }

            _material.DOKill();
            // SetLink ties the tween to the widget's GameObject, so it is killed when that object
            // is destroyed.
            _material.DOFloat(_currentPress, "_FillAmount", time).SetLink(gameObject);
        }

        /// <summary>
        /// 点击下载按钮
        /// </summary>
        public virtual void OnClickDownload()
        {
            // Guards run in a fixed order: data fetch in progress, then no connection, then an
            // earlier failed fetch, and only then the tap debounce.
            if (_isGettingData)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "正在获取数据中...");
                return;
            }

            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                AppCore.Facade.SendNotification("agereadingcmds_stop_audio");
                AppCore.UI.Show(Hotfix.ChineseCharacter.Main.UIs.WndNetwork);
                return;
            }

            // After a failed fetch the tap only shows a toast and calls ReTryGetData; it does not
            // start a download.
            if (_isGetDataFail)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "获取数据失败，请检查网络...");
                ReTryGetData();
                return;
            }

            // Taps less than 0.5 s apart are dropped; realtimeSinceStartup is not affected by
            // Time.timeScale, and _lastTime is only set by taps that get past the guards above.
            if (Time.realtimeSinceStartup - _lastTime < 0.5f)
            {
                return;
            }

            _lastTime = Time.realtimeSinceStartup;
            // A visible progress mask means a download is already running or waiting, so the tap
            // is ignored.
            if (Progress != null && Progress.activeSelf)
            {
                return;
            }

            // The click callback fires before the network check, even if the download then waits
            // for verification.
            _clickCallback?.Invoke(this);

            // 下载前验证
            if(_networkStatusProxy.DownloadNetworkCheck(null, ShowVerify))
            {
                StartDownload();
            }
        }

        /// <summary>
        /// 展示验证
        /// </summary>
        protected virtual void ShowVerify()
        {
            // Sends the success command name and GetDownloadSize to the verification dialog; the
            // base size is 1.
            AppCore.Facade.SendNotification("appcmd_open_download_verification", _verificationSuccessCmd, GetDownloadSize());
        }

        /// <summary>
        /// 等待下载
        /// </summary>
        public void WaitingDownload()
        {
            // Shows the waiting state without starting a download or firing any callbacks.
            Download.SetActive(false);
            Progress.SetActive(true);
        }

        /// <summary>
        /// 开始下载
        /// </summary>
        public virtual void StartDownload()
        {
            // _currentPress is reset to 2 so the first progress value of the new download is
            // accepted by SetPress.
            _currentPress = 2f;
            Download.SetActive(false);
            Progress.SetActive(true);
            _startCallback?.Invoke(this);

            DownloadAssets();
        }

        protected virtual void ReTryGetData()
        {
            // The base version only clears the failure flag and hides the tip; subclasses override
            // it to fetch again.
            _isGetDataFail = false;
            if (Tip != null)
            {
                Tip.SetActive(false);
            }
        }

        /// <summary>
        /// 获取下载内容大小
        /// </summary>
        /// <returns></returns>
        protected virtual long GetDownloadSize()
        {
            // Placeholder size that subclasses override with the real byte count.
            return 1;
        }

        /// <summary>
        /// 刷新Item状态
        /// 具体看看子类
        /// </summary>
        protected virtual void RefreshItem()
        {
        }

        /// <summary>
        /// 检查资源是否已下载
        /// </summary>
        protected virtual void CheckAssetsExist()
        {
        }

        /// <summary>
        /// 开始下载资源
        /// </summary>
        protected virtual void DownloadAssets()
        {
        }

        /// <summary>
        /// 下载资源结束回调处理
        /// </summary>
        /// <param name="isSuc"></param>
        /// <param name="msg"></param>
        /// <param name="exceptMsg"></param>
        protected virtual void DownloadComplete(bool isSuc, string msg, string exceptMsg)
        {
            // A result can arrive after this widget is disposed, because the shared download
            // channel keeps running; such results are ignored.
            if (IsDisposed)
            {
                return;
            }

            if (isSuc)
            {
                // Success hides the download button, while failure shows it again and shows msg as
                // a toast; in both cases the progress mask is hidden.
                _isDownload = true;
                SetState(_isDownload);
            }
            else
            {
                _isDownload = false;
                SetState(_isDownload);
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", msg);
            }

            // The completion callback runs after the UI state has already been switched.
            _completeCallback?.Invoke(this, isSuc);
        }

        protected void GetDataFail(string code, string message)
        {
            // Both flags are set before the Tip check, so downloads stay blocked even when there
            // is no tip to show.
            _isGettingData = false;
            _isGetDataFail = true;
            if (Tip == null)
            {
                return;
            }

            // The tip text comes from message first, then code, then a default text: an empty
            // message with code "404" shows "404".
            var str = "";
            if (!message.IsNullOrEmpty())
            {
                str = message;
            }
            else if(!code.IsNullOrEmpty())
            {
                str = code;
            }
            else
            {
                str = "未获取到资源";
            }
            Tip_TextMeshProUGUI.text = str;
            Tip.SetActive(true);
        }
    }
}
