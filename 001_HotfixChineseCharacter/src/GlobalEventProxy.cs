/*
 * Holds the callbacks for one pending segment download and one pending network-flow verification,
 * and passes requests to GlobalEventHandleBlock through notifications. DownloadSegment stores its
 * callbacks, replacing any earlier ones, and sends the check notice. The handle block later calls
 * DownloadSuccess, DownloadCancel or NetflowVerifySucess when the matching notice arrives.
 */
using PureMVC.Interfaces;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class GlobalEventProxy : BaseProxy
    {
        public new const string NAME = "GlobalEventProxy";

        /// <summary>
        /// Public GameObject that ChinesecharacterCheatBlock parents its download widget under; it
        /// must be set before that block registers.
        /// </summary>
        public GameObject dontDestoryObj;

        Action<Exception> _downloadFinishAction;
        Action _downloadSuccessAction;
        Action _downloadCancelAction;
        Action _verifySuccess;

        public GlobalEventProxy() : base(NAME)
        {

        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {

        }

        public void DownloadSegment(string[] segments, Action<Exception> finish, Action success = null, Action cancel = null)
        {
            _downloadSuccessAction = success;
            _downloadFinishAction = finish;
            _downloadCancelAction = cancel;
            SendNotification("globaleventhandlecmds_global_download_segment_check", segments);
        }
        
        /// <summary>
        /// Clears the finish and cancel callbacks, so with this overload a failure can only surface
        /// as a toast.
        /// </summary>
        public void DownloadSegment(string[] segments, Action success)
        {
            _downloadFinishAction = null;
            _downloadCancelAction = null;
            _downloadSuccessAction = success;
            SendNotification("globaleventhandlecmds_global_download_segment_check", segments);
        }
        public void DownloadCancel()
        {
            _downloadCancelAction?.Invoke();
        }

        public void DownloadSuccess(Exception ex)
        {
            // With no finish callback, a failure becomes a toast. Otherwise finish receives the
            // exception, or null on success. The success callback runs afterwards, and only when
            // ex is null. No callback is cleared here.
            if (_downloadFinishAction == null && ex != null)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", ChineseCharacterUtility.GetDownloadExTip(ex));
            }
            else
            {
                _downloadFinishAction?.Invoke(ex);
            }

            if (_downloadSuccessAction != null && ex == null)
            {
                _downloadSuccessAction();
            }
        }

        public void ShowNetflowVerify(long size, Action success)
        {
            _verifySuccess = success;
            AppCore.Facade.SendNotification("appcmd_open_download_verification", "globaleventhandlecmds_global_download_verification", size);
        }

        public void NetflowVerifySucess()
        {
            _verifySuccess?.Invoke();
            // Cleared after invoking so that a repeated verification notice does not run it again.
            _verifySuccess = null;
        }
    }
}
