/*
 * Sends a media item to an external screen. ToScreen uses a cached cast URL for the mediaID or
 * requests one, caches the first returned URL, and passes it to the native caster. _isGetMediaInfo
 * acts as a busy flag: new calls get a toast until it clears, and every path in the shown code
 * clears it on failure, empty result, throttled cast or started cast. On iOS, a cast within half a
 * second of the previous one is dropped.
 */
using Babybus.Uno;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ToScreenWidget : BaseWidget
    {
        private NetworkMessageProxy _networkMessageProxy;

        private AgeReadingCommonProxy _ageReadingCommonProxy;

        private NativeProtocolProxy _protocolProxy;

        private string _mediaID;

        /// <summary>
        /// Set in ToScreen and cleared on every outcome of the request and cast; while true,
        /// ToScreen only shows a toast.
        /// </summary>
        private bool _isGetMediaInfo;

        /// <summary>
        /// realtimeSinceStartup of the last cast sent to the caster.
        /// </summary>
        private float _lastEnterTimer;
        
        protected ToScreenWidget(Transform trans) : base(trans)
        {
            this._networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            
            this._ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
            
            this._protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
        }

        public void ToScreen(string mediaID)
        {
            if (this._isGetMediaInfo)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "正在获取媒体数据请稍候...");
                return;
            }
            
            this._mediaID = mediaID;
            
            this._isGetMediaInfo = true;
            
            string url = this._ageReadingCommonProxy.GetToScreenUrl(mediaID);
            if (string.IsNullOrEmpty(url))
            {
                this.GetMediaUrl(mediaID);
            }
            else
            {
                this.StartScreen(url);
            }
        }

        private void GetMediaUrl(string mediaID)
        {
            GetScreenUrlRequest request = new GetScreenUrlRequest();
            request.mediaID = mediaID;
            request.standardTypes = "1";
            this._networkMessageProxy.SendMediaMessage(request, this.GetMediaInfoSuccess,this.GetMediaInfoFail);
        }

        private void GetMediaInfoFail(string code,string msg)
        {
            if (this.IsDisposed)
            {
                return;
            }
            this._isGetMediaInfo = false;
            Log.Error("获取投屏视频报错："+code+" "+msg);
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", msg+" : "+code);
        }
        
        /// <summary>
        /// Only the first URL is used and cached; an empty list or empty first entry ends with a
        /// toast.
        /// </summary>
        private void GetMediaInfoSuccess(BBJsonObject data)
        {
            if (this.IsDisposed)
            {
                return;
            }
            GetScreenUrlResult screenUrlData = new GetScreenUrlResult(data);
            if (screenUrlData.urlList == null || screenUrlData.urlList.Length == 0)
            {
                this._isGetMediaInfo = false;
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "投屏失败，未获取到视频信息");
                return;
            }
            string url = screenUrlData.urlList[0];
            if (string.IsNullOrEmpty(url))
            {
                this._isGetMediaInfo = false;
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "投屏失败，未获取到视频链接");
                return;
            }
            this._ageReadingCommonProxy.SetToScreenUrl(this._mediaID,url);
            this.StartScreen(url);
        }

        private void StartScreen(string url)
        {
            Log.Info("投屏："+url);
            if (Sys.Info.IsIOSPlatform)
            {
                // If the last cast was at 10.2 s and this one comes at 10.5 s, the 0.3 s gap is
                // under 0.5, so it is dropped; the timestamp is not updated on a dropped cast.
                if (Time.realtimeSinceStartup - this._lastEnterTimer < 0.5f)
                {
                    this._isGetMediaInfo = false;
                    Log.Info("快速点击限制投屏");
                    return;
                }
            }
            // Recorded on all platforms, though only iOS reads it.
            this._lastEnterTimer = Time.realtimeSinceStartup;
            this._protocolProxy.StartCaster(url);
            this._isGetMediaInfo = false;
        }
    }
}
