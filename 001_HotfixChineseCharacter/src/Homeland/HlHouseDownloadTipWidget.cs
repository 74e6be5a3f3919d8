/*
 * Runs a download of building segments and reports the outcome for one building. SetDownloadData
 * has to be called first to supply the building, segment list and callbacks. StartDownload then
 * takes one of two paths. In preinstall mode it goes through GlobalEventProxy. Otherwise it shows
 * a progress widget and drives the segment download widget with a notification. Both paths end in
 * OnFinishDownload, where a null exception means success. A failure shows a toast before calling
 * the fail callback, and a cancel calls the fail callback with no toast.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseDownloadTipWidget : BaseWidget
    {
        private HlBuildingType _building;
        private string[] _segments;
        private Action<HlBuildingType> _downloadSuccessCallback;
        private Action<HlBuildingType> _downloadFailCallback;
        private HlHouseProgressWidget _progressWidget;
        private SegmentDownloadWidget _downloadWidget;

        protected HlHouseDownloadTipWidget(Transform transform) : base(transform)
        {
        }
        
        #region 生命周期
        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _progressWidget = AddWidget<HlHouseProgressWidget>(transform);
            _downloadWidget = AddWidget<SegmentDownloadWidget>(transform);
        }
        
        public void SetDownloadData(HlBuildingType buildingType,string[] segments,Action<HlBuildingType> successCallback,Action<HlBuildingType> failCallback)
        {
            _building = buildingType;
            _segments = segments;
            _downloadSuccessCallback = successCallback;
            _downloadFailCallback = failCallback;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // A null _segments means SetDownloadData never ran, so there are no download callbacks
            // to clear.
            if (_segments == null) return;
            _downloadWidget.ClearCallback();
        }
        #endregion
        
        public void StartDownload() 
        {
            ChineseCharacterUtility.PlayDownloadVoice();
            // The preinstall path never shows the progress widget, but OnFinishDownload still
            // hides it.
            if (ChineseCharacterUtility.IsPreinstall())
            {
                // Passes OnFinishDownload as the completion callback and CancelDownload as the
                // cancel callback, so a cancel reaches the fail callback without a toast.
                AppCore.Facade.GetProxy<GlobalEventProxy>().DownloadSegment(_segments
                    , OnFinishDownload, null, CancelDownload);
            }
            else
            {
                NormalStartDownload();
            }
        }

        private void CancelDownload()
        {
            _downloadFailCallback?.Invoke(_building);
        }
        
        private void NormalStartDownload() 
        {
            SetDownloadState();
        }
 
        private void SetDownloadState() 
        {
            _progressWidget.Show();
            // Hooks up progress and completion before sending the download notification, so no
            // updates are lost.
            _downloadWidget.Init(_segments,null,OnDownloading,OnFinishDownload,null);
            // The payload is the segment array plus false, packed into an object array.
            AppCore.Facade.SendNotification(SegmentDownloadManageCmds.DOWNLOAD_SEGMENT_WITH_TIP,new object[]{_segments,false});
        }
        
        public void OnDownloading(float t)
        {
            _progressWidget.UpdateProgress(t);
        }
        
        private void OnFinishDownload(Exception exception)
        {
            _progressWidget.Hide();
            // A null exception means the download succeeded. Any other exception is shown to the
            // player and then reported as a failure.
            if (exception == null)
            {
                DownloadSuccess();
            }
            else
            {
                DownloadFail(exception); 
            }
        }

        private void DownloadSuccess()
        {
            _downloadSuccessCallback?.Invoke(_building);
        }

        private void DownloadFail(Exception exception)
        {
            AppCore.Facade.SendNotification(AppCmd.SHOW_TOAST,ChineseCharacterUtility.GetDownloadExTip(exception));
            _downloadFailCallback?.Invoke(_building);
        }
    }
}
