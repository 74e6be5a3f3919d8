/*
 * Runs the download of a set of named segments through a shared download proxy and reports start,
 * progress and finish to callbacks given to Init. Init checks the input and resets state, then
 * CheckStartDwonload reads the total size, queues the files, fires the start callback and begins a
 * polling loop. Every _refreshDuration seconds the loop either reports a rising fraction or, once
 * the proxy says the segments are done, asks whether they failed and finishes. Touch, mouse or TV
 * remote input seen after binding blocks the optional auto action that otherwise runs after a
 * successful finish.
 */
using System;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;
namespace Hotfix.ChineseCharacter
{
    public class SegmentDownloadWidget : BaseWidget
    {
        private SegmentDownloadProxy _downloadProxy;
        /// <summary>
        /// Looked up from the facade by name on first use and cached; Init treats a null result as
        /// nothing to download.
        /// </summary>
        public                 SegmentDownloadProxy DownloadProxy
        {
            get
            {
                if (_downloadProxy == null) _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
                return _downloadProxy;
            }
        }

        private string[] _segments;
        private       Action      _startDlAction;
        private       Action<float>       _downingAction;
        private       Action<Exception>   _finishDlAction;
        private       Action          _doneAutoActionAction;
        
        /// <summary>
        /// Total bytes from GetSegmentSize; zero switches the loop to counting finished segments
        /// instead of bytes.
        /// </summary>
        private long _allSize;
        /// <summary>
        /// Set by any user input while events are bound; it stops the auto action in
        /// FinishDownload.
        /// </summary>
        private bool _hasOtherFingerAction;
        /// <summary>
        /// Highest fraction reported so far, so reported progress never goes backwards.
        /// </summary>
        private float _currentProgress;
        
        private bool _isDone;
        private float _curValue ;
        private long  _curSize ;
        public bool IsDone
        {
            get { return _isDone; }
        }
        
        /// <summary>
        /// Read again on every loop pass, so a change through SetRefreshDuration takes effect at
        /// the next delay; 0.2 s gives five polls a second.
        /// </summary>
        private float _refreshDuration = 0.2f;
        
        private bool _isPause;

        protected SegmentDownloadWidget(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// On null, empty or unavailable input only the finish callback runs, with an exception,
        /// and no state is touched.
        /// </summary>
        public void Init(string[] segs, Action startCallback, Action<float> downloadingCallback, Action<Exception> finishCallback, Action autoActionCallback = null)
        {
            if (segs == null || segs.Length == 0 || DownloadProxy == null)
            {
                finishCallback?.Invoke(new Exception("无下载内容"));
                return;
            }

            _segments = segs;

            _startDlAction = startCallback;
            _downingAction = downloadingCallback;
            _finishDlAction = finishCallback;
            _doneAutoActionAction = autoActionCallback;
            
            _currentProgress = 0;
            _curValue = 0;
            _curSize = 0;
            _isDone = false;
            // Progress fields are reset before starting so a reused widget begins again at zero.
            CheckStartDwonload();
        }
        public void SetRefreshDuration(float duration)
        {
            _refreshDuration = duration;
        }
        private void CheckStartDwonload()
        {
            _allSize = DownloadProxy.GetSegmentSize(_segments);

            DownloadProxy.UpdateDownloadFiles(_segments);

            // The loop is async void and returns at its first await, so the events are rebound
            // right after; removing before binding keeps a second Init from registering handlers
            // twice.
            StartDownload();
            UpdateCheck();
            RemoveEvent();
            BindEvent();
        }
        private async void UpdateCheck()
        {
            // A cancelled Token makes the delay return true, so the loop ends quietly without
            // calling FinishDownload.
            while (!IsDisposed && !await UniTask.DelaySeconds(_refreshDuration, cancellationToken: Token).SuppressCancellationThrow())
            {
                var isSuccess = DownloadProxy.CheckAssetsIsDownloadDone(_segments);
                if (!isSuccess)
                {
                    // With no known size the fraction is a segment count, e.g. 3 of 4 done gives
                    // 0.75; a full count while not yet done is held at 0.95 so the check below
                    // does not treat it as an error.
                    if (_allSize ==0)
                    {
                        // 极快资源无法定义文件size，直接定义为完成下载进度为0.95f
                        _curValue =  _downloadProxy.GetDownloadedCount(_segments)* 1.0f / _segments.Length;
                        if (_curValue >=1)
                            _curValue = 0.95f;
                    }
                    else
                    {
                        _curSize  = DownloadProxy.GetDownloadedSize(_segments);
                        // For example 512 of 2048 bytes gives 0.25.
                        _curValue = _curSize * 1.0f / _allSize;
                        //异常下载情况
                        if ( _curSize ==0&& !_downloadProxy.CheckAssetsIsDownloading(_segments) && _segments.Length>1&&DownloadProxy.CheckAssetsNotInNeedDownload(_segments)) 
                        {
                            XPI.Log.Info("下载异常，下载进度为0，但是资源不在需要下载列表中");
                            FinishDownload(new Exception("资源下载异常"));
                            break;
                        }
                    }
                    // A byte fraction of 1 or more while the proxy still reports not done ends the
                    // download with an error.
                    if (_curValue >= 1)
                    {
                        XPI.Log.Info("下载异常，下载进度大于1");
                        FinishDownload(new Exception("资源下载异常"));
                        break;
                    }

                    if (float.IsNaN(_curValue))
                    {
                        // Zero is then ignored by Downloading, since it never exceeds the stored
                        // progress.
                        _curValue = 0;
                    }

                    Downloading(_curValue);
                    continue;
                }

                var (result, ex) = DownloadProxy.CheckAssetsIsDownloadFail(_segments);
                // The exception is passed only when the failure check returns true; otherwise null
                // signals success.
                FinishDownload(result ? ex : null);
                break;
            }
        }

        /// <summary>
        /// Only the callbacks are dropped; the polling loop keeps running until done or disposed.
        /// </summary>
        public void ClearCallback()
        {
            _startDlAction = null;
            _downingAction = null;
            _finishDlAction = null;
            _doneAutoActionAction = null;
        }
       

        private void StartDownload()
        {
            if (IsDisposed) return;

            _startDlAction?.Invoke();
        }

        private void Downloading(float value)
        {
            if (IsDisposed) return;

            if (value <= _currentProgress)
                return;

            _currentProgress = value;

            _downingAction?.Invoke(_currentProgress);
        }

        /// <summary>
        /// Input handlers go first so no later input can change the flag; IsDone becomes true only
        /// after the callbacks, so it is still false inside them.
        /// </summary>
        private void FinishDownload(Exception ex)
        {
            if (IsDisposed) return;
            RemoveEvent();
            _finishDlAction?.Invoke(ex);
            if (ex == null && !_hasOtherFingerAction)
                _doneAutoActionAction?.Invoke();

            _isDone = true;
        }
        /// <summary>
        /// After disposal IsDisposed makes the loop exit and turns every callback path into a
        /// no-op.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            RemoveEvent();
            if (gameObject != null) gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }
        
        private void BindEvent()
        {
            gameObject.HandleUpdateEvent(CheckOtherFingerAction);
            if (ChineseCharacterUtility.IsTV()) Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", PressButton);
        }
        
        private void RemoveEvent()
        {
            if (gameObject != null)
            {
                gameObject.UnHandleUpdateEvent(CheckOtherFingerAction);
            }

            if (ChineseCharacterUtility.IsTV()) Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", PressButton);
        }

        private void CheckOtherFingerAction()
        {
            // A held or new mouse press, or a first touch that began, moved or is stationary, all
            // count; handlers are removed after the first hit.
            if ((Input.GetMouseButtonDown(0) ||Input.GetMouseButton(0)|| (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved||Input.GetTouch(0).phase == TouchPhase.Stationary))))
            {
                _hasOtherFingerAction = true;
                RemoveEvent();
            }
        }
        private void PressButton(object o)
        {
            Babybus.Evo.RemoteControl.RemoteControlButton context = (Babybus.Evo.RemoteControl.RemoteControlButton)o;
            // Any defined remote button counts; unlike touch input the handlers stay bound.
            if (Enum.IsDefined(typeof(Babybus.Evo.RemoteControl.RemoteControlButton), (int)context))
                _hasOtherFingerAction = true;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Registered once here and removed in OnDispose, separately from the per-download
            // events.
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);

        }

        private void OnApplicationPause(object obj)
        {
            var isPause = (bool)obj;
            _isPause = isPause;
        }
    }
}
