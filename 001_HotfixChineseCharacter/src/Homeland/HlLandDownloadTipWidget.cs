/*
 * Shows a download badge for one building and reports the outcome with that building's type.
 * SetDownloadData supplies the segments and callbacks and must come before StartDownload or
 * StarDownloadWaiting. On a preinstall build, the download is handed to GlobalEventProxy with
 * OnFinishDownload and CancelDownload as results. Otherwise a single SegmentDownloadWidget is
 * attached and a notification requests the segments, with OnDownloading switching waiting to
 * downloading and driving the progress bar's shader value. DownLoadState exposes the current phase
 * to callers.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandDownloadTipWidget : BaseWidget
    {
        private SegmentDownloadWidget _downloadWidget;
        private HlMainLandProxy.DownloadState _downloadState;
        public HlMainLandProxy.DownloadState DownLoadState => _downloadState;
        private HlBuildingType _building;
        private string[] _segments;
     
        private GameObject _waitingIcon;
        private GameObject _downloadIcon;
        private SpriteRenderer _spriteRenderer;
        private MaterialPropertyBlock _propertyBlock;
        private float _deltaValue;
        /// <summary>
        /// Shader "_length" values for a full and an empty bar; InitFinder stores full minus empty,
        /// -2.54, in _deltaValue.
        /// </summary>
        private float _fullValue = -1.27f;
        private float _emptyValue = 1.27f;

        private System.Action<HlBuildingType> _downloadSuccessCallback;
        private System.Action<HlBuildingType> _downloadFailCallback;

        public void SetDownloadData(HlBuildingType buildingType, string[] segments, System.Action<HlBuildingType> successCallback, System.Action<HlBuildingType> failCallback)
        {
            _building = buildingType;
            _segments = segments;
            _downloadSuccessCallback = successCallback;
            _downloadFailCallback = failCallback;
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            // Callbacks are cleared only when download data was assigned.
            if (_segments != null)
            {
                _downloadWidget?.ClearCallback();
            }
        }

        public void StartDownload()
        {
            if (ChineseCharacterUtility.IsPreinstall())
            {
                // This path leaves the icons and _downloadState unchanged; success is reported
                // through OnFinishDownload and cancellation through CancelDownload.
                AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy").DownloadSegment(_segments, OnFinishDownload, null,
                    CancelDownload);
            }
            else
            {
                NormalStartDownload();
            }
        }

        private void CancelDownload()
        {
            // A cancel returns the badge to the default state and reports it as a failure.
            _downloadState = HlMainLandProxy.DownloadState.默认状态;
            _downloadFailCallback?.Invoke(_building);
        }

        private void NormalStartDownload()
        {
            _downloadState = HlMainLandProxy.DownloadState.正在下载;
            _downloadIcon.SetActive(true);
            _waitingIcon.SetActive(false);
            SetDownloadState();
        }

        public void StarDownloadWaiting()
        {
            _downloadState = HlMainLandProxy.DownloadState.等待下载;
            _downloadIcon.SetActive(false);
            _waitingIcon.SetActive(true);
            SetDownloadState();
        }

        private void SetDownloadState()
        {
            // The download widget is created once and reused; Init re-registers its callbacks on
            // every call.
            if (_downloadWidget == null)
            {
                _downloadWidget = this.AddWidget<SegmentDownloadWidget>(transform);
            }

            _downloadWidget.Init(_segments, null, OnDownloading, OnFinishDownload,null);
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment_with_tip", _segments, false);
        }

        private void OnDownloading(float t)
        {
            // A waiting badge switches to the progress icon on its first progress report.
            if (_downloadState == HlMainLandProxy.DownloadState.等待下载)
            {
                _downloadState = HlMainLandProxy.DownloadState.正在下载;
                _downloadIcon.SetActive(true);
                _waitingIcon.SetActive(false);
            }

            // Maps progress t into the shader range: t 0 gives 1.27, t 0.5 gives 1.27 + 0.5 ×
            // -2.54 = 0, t 1 gives -1.27.
            _propertyBlock.SetFloat("_length", _emptyValue + t * _deltaValue);
            _spriteRenderer.SetPropertyBlock(_propertyBlock);
        }

        private void OnFinishDownload(System.Exception exception)
        {
            _downloadIcon.SetActive(false);
            _waitingIcon.SetActive(false);

            if (exception == null)
            {
                // The success callback runs before the state becomes 下载完成, so a callback reading
                // DownLoadState still sees the previous phase; the failure branch has the same
                // order.
                DownloadSuccess();
                _downloadState = HlMainLandProxy.DownloadState.下载完成;
            }
            else
            {
                DownloadFail(exception);
                _downloadState = HlMainLandProxy.DownloadState.默认状态;
            }
        }

        private void DownloadSuccess()
        {
            _downloadSuccessCallback?.Invoke(_building);
        }

        private void DownloadFail(System.Exception exception)
        {
            // The toast text is built from the exception before the failure callback runs.
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", ChineseCharacterUtility.GetDownloadExTip(exception));
            _downloadFailCallback?.Invoke(_building);
        }

        protected HlLandDownloadTipWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _waitingIcon = FindObject("等待下载", transform);
            _downloadIcon = FindObject("下载进度条底板", transform);
            _deltaValue = _fullValue - _emptyValue;
            _propertyBlock = new MaterialPropertyBlock();
            _spriteRenderer = FindObject("下载进度条底板/下载进度条", transform).GetComponent<SpriteRenderer>();
            // The existing block is read first so values already on the renderer are kept, then
            // the bar starts empty.
            _spriteRenderer.GetPropertyBlock(_propertyBlock);
            _propertyBlock.SetFloat("_length", _emptyValue);
            _spriteRenderer.SetPropertyBlock(_propertyBlock);
        }
    }
}
