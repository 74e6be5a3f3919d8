/*
 * Runs one page of the sprite atlas. Every child except the last becomes an item widget, and the
 * last child hosts the download tip. Init marks which items are got and asks the segment proxies
 * whether the page's sprites need assets downloaded. StartDownload then either calls back at once
 * or, after a network check, downloads through GlobalEventProxy in preinstall mode or through
 * SegmentDownloadWidget otherwise. _isDownloading makes sure item buttons lock and the tip hides
 * only once per download. The remaining methods forward to the items by spriteId.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Download;
using XPI;
using UnityEngine;
using UnityEngine.UI;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandSpriteAtlasPageWidget : BaseWidget
    {
        public HlLandSpriteAtlasPageItemWidget[] items;

        /// <summary>
        /// Set by Init and cleared only by a successful OnDone; StartDownload and StopDownload both
        /// branch on it.
        /// </summary>
        private bool _isNeedUpdateAsset;

        private bool _isCurrentPage;
        public bool IsCurrentPage
        {
            get { return _isCurrentPage; }
        }

        private HlDownloadButtonTipWidget _downloadTip;
        /// <summary>
        /// Shared by OnStart, OnStartInWaiting and CloseDownloadTip, so whichever runs first locks
        /// or unlocks the items and the rest return.
        /// </summary>
        private bool _isDownloading;

        private string[] _segmentNames;

        // 网络状态
        private NetworkStatusProxy _networkStatusProxy;
        /// <summary>
        /// Captured when a download starts; OnChangeNetworkStatus compares against it and never
        /// updates it.
        /// </summary>
        private NetworkStatusProxy.NetworkStatus _lastConnectionState;

        private Action _hasDownloadCallBack;
        private SegmentDownloadWidget _downloadWidget; //普通下载

        protected HlLandSpriteAtlasPageWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            // Created once in Initialize, before Init, so NormalDownload can reuse it for every
            // attempt.
            _downloadWidget = this.AddWidget<SegmentDownloadWidget>(transform);//普通下载
        }
        public void Init(List<string> gotSpriteList, List<string> needPostsSpriteList)
        {
            int childCount = transform.childCount;
            // With 7 children, items holds 6 and child 6 is used for the tip.
            items = new HlLandSpriteAtlasPageItemWidget[childCount - 1];
            for (int i = 0; i < childCount - 1; i++)
            {
                items[i] = this.AddWidget<HlLandSpriteAtlasPageItemWidget>(transform.GetChild(i));
                items[i].InitItem();

                // Both lists are checked against the upper-cased id, so entries match only if they
                // are stored in upper case.
                items[i].HasGot = gotSpriteList.Contains(items[i].spriteId.ToUpper()) && !needPostsSpriteList.Contains(items[i].spriteId.ToUpper());
            }

            // SpriteSegmentNames，用于获取图集中的所有图片
            List<string> spriteList = new List<string>();
            for (int i = 0; i < items.Length; i++)
            {
                spriteList.Add(items[i].spriteId);
            }

            List<string> segmentNames = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy").GetSpriteSegmentNames(spriteList);
            _isNeedUpdateAsset = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy").CheckNeedUpdateSegmentAll(segmentNames, false);
            _segmentNames = segmentNames.ToArray();

            // 有需要下载的资源
            if (_isNeedUpdateAsset)
            {
                Log.Info(transform.name + "需要下载精灵资源");
                // The tip widget exists only when an update is needed, and only the download path
                // reaches it.
                _downloadTip = this.AddWidget<HlDownloadButtonTipWidget>(transform.GetChild(childCount - 1));
                return;
            }

            Log.Info(transform.name + "不需要下载精灵资源");
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            if (_segmentNames != null)
            {
                // _segmentNames is set only after Init has run.
                _downloadWidget?.ClearCallback();//普通下载
            }
        }

        public void SetClickCallback(Action<HlLandSpriteAtlasPageItemWidget> callback)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetClickCallback(callback);
            }
        }

        public void SetIsCurrentPage(bool isCurrentPage)
        {
            _isCurrentPage = isCurrentPage;
        }

        // 开始下载
        public void StartDownload(Action hasDownloadedCallback)
        {
            // Stored even when nothing is downloaded, because OnFinishDownAuto reads it later.
            _hasDownloadCallBack = hasDownloadedCallback;
            
            // 需要下载
            if (_isNeedUpdateAsset)
            {
                // 网络状态处理,当前无网络直接退出
                bool isNoNetwork = _networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected;
                if (isNoNetwork)
                {
                    // 显示toast
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100003", null));
                    // Returning before _isDownloading is set keeps the items clickable, and the
                    // next StartDownload checks again.
                    return;
                }

                _lastConnectionState = _networkStatusProxy.CurrentStatus;

                // 预装启动模式，自动下载+展示（等待下载）
                if (ChineseCharacterUtility.IsPreinstall())
                {
                    // Preinstall sets the flag without locking items or showing the tip, and hands
                    // OnDone, OnFinishDownAuto and StopDownload to the proxy.
                    _isDownloading = true;
                    AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy").DownloadSegment(_segmentNames, OnDone, OnFinishDownAuto, StopDownload);
                    return;
                }

                // 总包模式，手动下载+展示
                OnStartInWaiting();
                // OnStartInWaiting has already set _isDownloading, so a later OnStart from the
                // widget returns without calling ShowTip.
                NormalDownload();
            }
            else
            {
                hasDownloadedCallback?.Invoke();
            }
        }

        /// <summary>
        /// 点击后手动触发下载
        /// </summary>
        private void NormalDownload()
        {
            // Download progress is sent straight to the tip's SetFillValue.
            _downloadWidget.Init(_segmentNames, OnStart, _downloadTip.SetFillValue, OnDone, OnFinishDownAuto);
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment", _segmentNames);//通知ui控制器等待下载
        }

        private void OnStart()
        {
            // 开始下载
            if (_isDownloading)
            {
                return;
            }
            _isDownloading = true;

            // 子节点按钮变为不可点击
            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetCanClick(false);
            }

            _downloadTip.ShowTip();
        }

        private void OnStartInWaiting()
        {
            // 开始下载
            if (_isDownloading)
            {
                return;
            }
            _isDownloading = true;

            // 子节点按钮变为不可点击
            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetCanClick(false);
            }

            _downloadTip.ShowTipInWaiting();
        }

        private void OnDone(Exception exception)
        {
            if (exception == null)
            {
                Log.Info(transform.name + "相关精灵下载完成");
                // On failure the flag stays true, so the next StartDownload tries again; in both
                // cases the tip closes and the items unlock.
                _isNeedUpdateAsset = false;
            }
            else
            {
                Log.Info(string.Format("精灵下载失败++++{0}" ,exception.Data.Values), Color.red);
                AppCore.Facade.SendNotification("segmentdownloadmanagecmds_stop_tip_audio");
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", ChineseCharacterUtility.GetDownloadExTip(exception));
            }

            CloseDownloadTip();
        }

        /// <summary>
        /// 下载完成自动通知回调，继续展示
        /// </summary>
        private void OnFinishDownAuto()
        {
            // Closing the tip in OnDone does not continue the flow; only this callback runs what
            // StartDownload was given.
            _hasDownloadCallBack?.Invoke();
        }

        // 中途退出
        /// <summary>
        /// 精灵加载时点击退出
        /// </summary>
        public void StopDownload()
        {
            // 如果已经下载完，返回后重新进入跳过尝试下载
            if (!_isNeedUpdateAsset)
            {
                // After a finished download a stop does nothing, so the page skips downloading
                // next time.
                return;
            }

            CloseDownloadTip();
        }

        private void CloseDownloadTip()
        {
            if (!_isDownloading)
            {
                return;
            }

            _isDownloading = false;

            _downloadTip.HideTip();

            // 子节点按钮变为可点击
            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetCanClick(true);
            }
        }

        /// <summary>
        /// 网络状态变更（App触发）
        /// </summary>
        /// <param name="status"></param>
        public void OnChangeNetworkStatus(NetworkStatusProxy.NetworkStatus status)
        {
            // wifi变4g
            if (_lastConnectionState == NetworkStatusProxy.NetworkStatus.Wifi
                && status == NetworkStatusProxy.NetworkStatus.MobileNetwork)
            {
                StopDownload();
                return;
            }
        }

        /// <summary>
        /// 移动摆出的精灵到目标位置
        /// </summary>
        public void ShowItemMove(string spriteId, RectTransform moveImage, Action showEndCallback)
        {
            for (int i = 0; i < items.Length; i++)
            {
                // The match ignores case, and the first matching item takes the image.
                if (items[i].spriteId.ToUpper() == spriteId.ToUpper())
                {
                    items[i].MoveToTargetPos(moveImage, showEndCallback);
                    return;
                }
            }
        }

        public void UpdateCurrentItemState(string spriteId, HlLandSpriteAtlasOutlineWidget outlineWidget = null)
        {
            for (int i = 0; i < items.Length; i++)
            {
                // Every item checks the id; only a matching item uses outlineWidget.
                items[i].CheckIsSelectState(spriteId, outlineWidget);
            }
        }

        public Vector3 GetGuideSpritePos(string spriteId)
        {
            Vector3 pos = Vector3.zero;
            for (int i = 0; i < items.Length; i++)
            {
                // This match is case-sensitive and the last match wins; if nothing matches the
                // result is Vector3.zero. Every item is locked until CompleteGuideState.
                if (items[i].spriteId == spriteId)
                {
                    pos = items[i].transform.position;
                }
                items[i].SetCanClick(false);
            }
            return pos;
        }

        public void CompleteGuideState()
        {
            // Unlocks every item that GetGuideSpritePos locked.
            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetCanClick(true);
            }
        }
    }
}
