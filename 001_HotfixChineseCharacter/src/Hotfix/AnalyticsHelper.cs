/*
 * Turns device and download states into fixed text labels for analytics events.
 * GetReachableInfoString reads Unity's current internet reachability and gives one label for each
 * of the three NetworkReachability values. GetDownloadErrorTypeInfo gives one label for each
 * listed ErrorType member.
 */
using System;
using UnityEngine;
using static XPI.DL;

namespace Hotfix
{
    public static class AnalyticsHelper
    {
        public static string GetReachableInfoString()
        {
            switch (Application.internetReachability)
            {
                case NetworkReachability.NotReachable:
                    return "其他";

                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    return "流量";

                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    return "wifi";
            }

            // Reachability values outside the three cases fall through to here and give null.
            return default;
        }
        
        public static string GetDownloadErrorTypeInfo(ErrorType errorType)
        {
            switch (errorType)
            {
                case ErrorType.Cancel: return "主动或被动取消";
                case ErrorType.Timeout: return "请求超时";
                case ErrorType.Protocol: return "HTTP层面上的错误";
                case ErrorType.Network: return "设备网络有问题";
                case ErrorType.FileSystem: return "系统存储层面上的错误";
                case ErrorType.ValueMismatch: return "校验码验证不通过";
                case ErrorType.Internal: return "内部错误";
                case ErrorType.NotSupported: return "某个功能选项不被支持";
                default:
                    // Any ErrorType value not listed above throws instead of returning a label.
                    throw new ArgumentOutOfRangeException(nameof(errorType), errorType, null);
            }
        }
    }
}
