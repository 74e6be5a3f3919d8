/*
 * Front end for a cover video. It forwards each call to either the AVPro widget or the Video
 * Player widget, chosen by _isAV. Both kinds of child widget are created only in OpenMedia, at
 * fixed child paths. All other methods use the child without a null check, so OpenMedia must run
 * first.
 */
using ILRuntime.Redstone;
using UnityEngine;
using System;
using RenderHeads.Media.AVProVideo;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentPlayControlWidget : BaseWidget
    {
        /// <summary>
        /// Picks the backend for every call: true means AVPro, false means Video Player.
        /// </summary>
        private bool _isAV;
        private ArMainContentPlayAVProWidget _playAvProWidget;
        private ArMainContentPlayVideoWidget _playVideoWidget;

        /// <summary>
        /// Adds the widget for the chosen backend at its child path and passes the open request to
        /// it. Only the Video Player path receives the md5 value.
        /// </summary>
        public void OpenMedia(string coverDynamicImg, string md5, int height, Action startPlayCallback,
            Action failCallback,
            bool isLocal = false)
        {
            if (_isAV)
            {
                _playAvProWidget =
                    this.AddWidget<ArMainContentPlayAVProWidget>(BaseView.FindObject("Mask/普通图/AVPro Video",
                        transform).transform);
                _playAvProWidget.OpenMedia(coverDynamicImg, height, startPlayCallback, failCallback, isLocal);
                return;
            }

            _playVideoWidget =
                this.AddWidget<ArMainContentPlayVideoWidget>(BaseView.FindObject("Mask/普通图/Video Player",
                    transform).transform);
            _playVideoWidget.OpenMedia(coverDynamicImg, md5, height, startPlayCallback, failCallback, isLocal);
        }

        /// <summary>
        /// Stops the chosen child's playback and its poll, if any, without hiding it.
        /// </summary>
        public void ForceStopPlayVideo()
        {
            if (_isAV)
            {
                _playAvProWidget.ForceStopPlayVideo();
                return;
            }

            _playVideoWidget.ForceStopPlayVideo();
        }

        /// <summary>
        /// Forwards the forced-pause wait check. On AVPro, the 21st check during a forced pause
        /// resumes playback.
        /// </summary>
        public bool IsWaitForcePause()
        {
            if (_isAV)
            {
                return _playAvProWidget.IsWaitForcePause();
            }

            return _playVideoWidget.IsWaitForcePause();
        }

        public bool IsPlaying()
        {
            if (_isAV)
            {
                return _playAvProWidget.IsPlaying();
            }

            return _playVideoWidget.IsPlaying();
        }

        public void ForcePause()
        {
            if (_isAV)
            {
                _playAvProWidget.ForcePause();
                return;
            }

            _playVideoWidget.ForcePause();
        }

        public void ContinuePlay()
        {
            if (_isAV)
            {
                _playAvProWidget.ContinuePlay();
                return;
            }

            _playVideoWidget.ContinuePlay();
        }

        public void Pause()
        {
            if (_isAV)
            {
                _playAvProWidget.Pause();
                return;
            }

            _playVideoWidget.Pause();
        }

        /// <summary>
        /// Stops playback, then deactivates the child's GameObject. On the AVPro path, the next
        /// OpenMedia activates it again.
        /// </summary>
        public void StopAndHide()
        {
            if (_isAV)
            {
                _playAvProWidget.ForceStopPlayVideo();
                _playAvProWidget.gameObject.SetActive(false);
                return;
            }

            _playVideoWidget.ForceStopPlayVideo();
            _playVideoWidget.gameObject.SetActive(false);
        }

        /// <summary>
        /// Pause and resume for hiding and showing, forwarded without changing the child's pause
        /// flags on the AVPro path.
        /// </summary>
        public void PauseInHide()
        {
            if (_isAV)
            {
                _playAvProWidget.PauseInHide();
                return;
            }

            _playVideoWidget.PauseInHide();
        }

        public void ContinueInShow()
        {
            if (_isAV)
            {
                _playAvProWidget.ContinueInShow();
                return;
            }

            _playVideoWidget.ContinueInShow();
        }

        /// <summary>
        /// Only the Video Player child is asked to release assets. On the AVPro path this does
        /// nothing.
        /// </summary>
        public void ReleaseAssets()
        {
            if (_isAV == false)
            {
                _playVideoWidget.ReleaseAssets();
            }
        }
        
        protected ArMainContentPlayControlWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
