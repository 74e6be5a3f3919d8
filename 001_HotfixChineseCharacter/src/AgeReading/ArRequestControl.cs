/*
 * Sends age-reading network requests through NetworkMessageProxy and passes the responses on to
 * caller callbacks only while this widget is alive. Each send method stores the caller's success
 * and failure callbacks in the same two fields, then hands the request to the proxy along with
 * GetDataSuccess, GetDataFail and the widget's Token. Because the fields are shared, a second
 * request started before the first answers replaces the callbacks. A reply to the first request is
 * then delivered to the newer callbacks. After disposal the callbacks are cleared, and any late
 * replies are dropped.
 */
using System;
using Babybus.Uno;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 届龄阅读相关接口请求
    /// </summary>
    public class ArRequestControl:BaseWidget
    {
        /// <summary>
        /// 成功回调
        /// </summary>
        private Action<BBJsonObject> _successCallback;
        
        /// <summary>
        /// 失败回调
        /// </summary>
        private Action<string, string> _failCallback;
        
        /// <summary>
        /// Routes to the same proxy method as SendAgeReadingMessage. The two differ only in the
        /// request type, which picks the proxy overload.
        /// </summary>
        public void StartLoadServe(GetAgeReadingRequest request, Action<BBJsonObject> successCallback,
            Action<string, string> failCallback)
        {
            _successCallback = successCallback;
            _failCallback = failCallback;
            AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME)
                .SendAgeReadingMessage(request, GetDataSuccess, GetDataFail, Token);
        }
        
        /// <summary>
        /// Same pattern as the other send methods. The request type selects which
        /// SendAgeReadingSearchMessage overload the proxy uses.
        /// </summary>
        public void SendAgeReadingSearchMessage(GetAgeReadingSearchMediaRequest request, Action<BBJsonObject> successCallback,
            Action<string, string> failCallback)
        {
            _successCallback = successCallback;
            _failCallback = failCallback;
            AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME)
                .SendAgeReadingSearchMessage(request, GetDataSuccess, GetDataFail, Token);
        }
        
        /// <summary>
        /// 获取二级页面文件
        /// </summary>
        /// <param name="request"></param>
        /// <param name="successCallback"></param>
        /// <param name="failCallback"></param>
        public void SendAgeReadingMessage(GetAgeReadingDetailRequest request, Action<BBJsonObject> successCallback,
            Action<string, string> failCallback)
        {
            _successCallback = successCallback;
            _failCallback = failCallback;
            AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME)
                .SendAgeReadingMessage(request, GetDataSuccess, GetDataFail, Token);
        }

        /// <summary>
        /// 获取三级页面文件
        /// </summary>
        /// <param name="request"></param>
        /// <param name="successCallback"></param>
        /// <param name="failCallback"></param>
        public void SendAgeReadingSearchMessage(GetAgeReadingSearchAudioRequest request,
            Action<BBJsonObject> successCallback,
            Action<string, string> failCallback)
        {
            _successCallback = successCallback;
            _failCallback = failCallback;
            AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME)
                .SendAgeReadingSearchMessage(request, GetDataSuccess, GetDataFail, Token);
        }

        /// <summary>
        /// 发送获取音视频信息请求(视频用)
        /// </summary>
        public void SendMediaMessage(GetAlbumMediaRequest request, Action<BBJsonObject> successCallback,
            Action<string, string> failCallback)
        {
            // Overwrites any callbacks still pending from an earlier request on this widget.
            _successCallback = successCallback;
            _failCallback = failCallback;
            AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME)
                .SendMediaMessage(request, GetDataSuccess, GetDataFail, Token);
        }
        
        /// <summary>
        /// 发送获取音视频信息请求(音频专辑播放用)
        /// </summary>
        public void SendAudioMessage(GetAlbumAudioRequest request, Action<BBJsonObject> successCallback,
            Action<string, string> failCallback)
        {
            _successCallback = successCallback;
            _failCallback = failCallback;
            AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME)
                .SendAudioMessage(request, GetDataSuccess, GetDataFail, Token);
        }
        
        /// <summary>
        /// 发送获取音视频信息请求(音频下载页播放用)
        /// </summary>
        public void SendAudioMessage(GetAudioDownRequest request, Action<BBJsonObject> successCallback,
            Action<string, string> failCallback)
        {
            _successCallback = successCallback;
            _failCallback = failCallback;
            AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME)
                .SendAudioMessage(request, GetDataSuccess, GetDataFail, Token);
        }

        /// <summary>
        /// 绘本详情
        /// </summary>
        public void SendPictureBookMessage(GetPictureBookDetailRequest request, Action<BBJsonObject> successCallback,
            Action<string, string> failCallback)
        {
            // 测试环境设置，检测下载专辑时是否存在忽略专辑ID的状态，如果有，将请求ID = -1
            if (Sys.Info.IsEditor || Sys.Info.IsDebugBuild)
            {
                // Only in the editor or debug builds, and only when the saved
                // SetIgnoreAlbumIDCheck flag is true, the request's albumID is changed to "-1"
                // before sending. Release builds always send the albumID unchanged.
                if (AppCore.DataSave.BoolValue["SetIgnoreAlbumIDCheck"])
                {
                    Log.Info("测试环境 忽视vip检测 传入albumID为空");
                    request.albumID = "-1";
                }
            }

            _successCallback = successCallback;
            _failCallback = failCallback;
            AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME)
                .SendPictureBookMessage(request, GetDataSuccess, GetDataFail, Token);
        }

        /// <summary>
        /// Clearing the callbacks drops the references to caller delegates. Replies that arrive
        /// later are also stopped by the IsDisposed checks in the handlers.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _successCallback = null;
            _failCallback = null;
        }

        private void GetDataSuccess(BBJsonObject jsonObject)
        {
            // A network reply can arrive after the widget is disposed. This check keeps caller
            // code from running against a destroyed UI.
            if (IsDisposed)
            {
                return;
            }
            _successCallback?.Invoke(jsonObject);
        }

        /// <summary>
        /// Failure reply handler. It forwards the error code and message unchanged to the stored
        /// failure callback.
        /// </summary>
        private void GetDataFail(string errorCode, string msg)
        {
            if (IsDisposed)
            {
                return;
            }
            _failCallback?.Invoke(errorCode, msg);
        }

        protected ArRequestControl(Transform transform) : base(transform){}
    }
}
