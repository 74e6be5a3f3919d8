/*
 * Holds the current network status, which the network block sets, and decides whether a resource
 * download may start. DownloadNetworkCheck applies its gates in a fixed order: connectivity,
 * sub-app data, free disk space, an already running download, then mobile-data confirmation. The
 * first gate that fails shows a tip, sends a toast or calls the verification callback, and returns
 * false. The other proxies it needs are looked up on first use and cached in fields.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 网络状态Proxy
    /// <para>作用：检测网络，提供获取网络状态的方法</para>
    /// </summary>
    public class NetworkStatusProxy : BaseProxy
    {
        public new const string NAME = "NetworkStatusProxy";

        /// <summary>
        /// Looked up only the first time a non-null package list is checked.
        /// </summary>
        private Download.SegmentDownloadProxy _segmentDownloadProxy;

        private StorageBabyInfoProxy _babyInfoProxy;

        private StroageKeyProxy _keyProxy;

        /// <summary>
        /// 当前网络状态
        /// </summary>
        public NetworkStatus CurrentStatus { get; private set; }

        /// <summary>
        /// realtimeSinceStartup of the last data-failure toast, so that toast appears at most once
        /// every 3 seconds. For example, after a toast at 10.0s, a failure at 12.5s shows nothing
        /// and one at 13.1s shows it again.
        /// </summary>
        private float _lastTipTime = 0;

        public NetworkStatusProxy() : base(NAME) { }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// 是否有网络
        /// </summary>
        public bool CheckNetworkConnected()
        {
            // All three sources must agree before the network counts as connected: the stored
            // status, Unity's reachability, and a non-zero NetworkInfo value.
            return CurrentStatus != NetworkStatus.Disconnected
                && UnityEngine.Application.internetReachability != NetworkReachability.NotReachable
                && (int)XPI.Sys.Info.NetworkInfo != 0;
        }

        public string GetNetworkState()
        {
            if(CheckNetworkConnected())
            {
                // Any connected status other than Wifi is reported with the mobile-data label.
                if(CurrentStatus == NetworkStatus.Wifi)
                    return "WiFi";
                return "流量";
            }
            return "无网络";
        }

        /// <summary>
        /// 设置网络状态
        /// </summary>
        /// <param name="status">网络状态</param>
        public void SetNetworkStatus(NetworkStatus status)
        {
            CurrentStatus = status;
        }

        /// <summary>
        /// 下载资源的网络检查
        /// </summary>
        public bool DownloadNetworkCheck(string[] packages, System.Action verificationCallback)
        {
            if(!CheckNetworkConnected())
            {
                SendNotification(AppCmd.SHOW_SIMPLE_TIP, SimpleTipType.无网络提示);
                return false;
            }

            if(!App.Main.SubAppDataService.Current.HasData)
            {
                if(Time.realtimeSinceStartup - _lastTipTime > 3)
                {
                    SendNotification(AppCmd.SHOW_TOAST, "课程资源数据获取失败，请稍后重试");
                    _lastTipTime = Time.realtimeSinceStartup;
                }

                var sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
                sharjahEventProxy?.SendMapState("没有获取到子包数据");
                return false;
            }

            if(XPI.Sys.Info.FreeDiskSpace <= 0)
            {
                SendNotification(AppCmd.SHOW_SIMPLE_TIP, SimpleTipType.设备空间不足);
                return false;
            }

            // A package set that is already downloading passes here, before the mobile-data check,
            // so an ongoing download is not stopped for confirmation.
            if (packages != null)
            {
                if (_segmentDownloadProxy == null)
                    _segmentDownloadProxy = AppCore.Facade.GetProxy<Download.SegmentDownloadProxy>(Download.SegmentDownloadProxy.NAME);
                if (_segmentDownloadProxy.IsDownloading(packages))
                    return true;
            }

            if(CurrentStatus == NetworkStatus.MobileNetwork)
            {
                if(_babyInfoProxy == null)
                    _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
                if(_keyProxy == null)
                    _keyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>(StroageKeyProxy.NAME);

                var now = ChineseCharacterUtility.GetCurrentDateString();
                // The callback only runs when flow verification is on and the stored date of the
                // last mobile-data tip differs from today's date string. The check returns false
                // either way, even if the callback is null.
                if(_babyInfoProxy.IsFlowVerify && now != _keyProxy.LastShowTipFlowViewDate)
                {
                    verificationCallback?.Invoke();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 网络状态
        /// </summary>
        public enum NetworkStatus
        {
            /// <summary>
            /// Disconnected is 0, the enum default, so CurrentStatus reads Disconnected until
            /// something sets it.
            /// </summary>
            Disconnected = 0,
            Wifi = 1,
            MobileNetwork = 2,
        }
    }
}
