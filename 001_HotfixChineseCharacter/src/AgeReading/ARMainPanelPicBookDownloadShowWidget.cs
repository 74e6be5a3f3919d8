/*
 * Mirrors one picture-book download on a secondary slot: it holds a media id, album id, source
 * mode and age, and shows the fetch, waiting, progress and done states. InitData sets the ids and
 * mode. SetPrepareDownloadState or LoadBookDetailData must run next, because both look up the
 * loading object that the fetch-state methods toggle. SetPrepareDownloadState registers the widget
 * with the proxy's DownloadControl, and ARMainPanelPicBookDownloadWidget drives its state through
 * UpdateLinkShowWidget and its broadcast loops. Book detail is read from and written to the common
 * proxy's cache under "albumId-mediaId", which the other picture-book widgets share.
 */
using System;
using Babybus.Uno;
using UnityEngine;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ARMainPanelPicBookDownloadShowWidget : ARDownloadWidget
    {
        private AgeReadingProxy.AgeType _ageType;
        private AgeReadingProxy.ModeFrom _modeFrom;
        private Action _removeShowCallback;
        private GameObject _loadingObj;
        private PictureBookDetailServerResult _bookDetail;
        private Action<bool> _getDataEndCallback;

        /// <summary>
        /// True when the other widget has the same mode and the same media id, and the age passes
        /// IsSameAge. ARMainPanelPicBookDownloadWidget.RemoveLinkShowWidget uses this to find the
        /// entry to drop.
        /// </summary>
        public bool CheckIsTheSame(ARMainPanelPicBookDownloadShowWidget showWidget, AgeReadingProxy.AgeType ageType)
        {
            if (showWidget.GetModeFrom() == _modeFrom && showWidget.GetAudioId() == _mediaId && IsSameAge(ageType))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Age only matters for the four listed modes; any other mode matches every age. For a
        /// listed mode, the given age must equal the age stored by SetPrepareDownloadState.
        /// </summary>
        private bool IsSameAge(AgeReadingProxy.AgeType ageType)
        {
            if (_modeFrom != AgeReadingProxy.ModeFrom.首页单项 &&
                _modeFrom != AgeReadingProxy.ModeFrom.首页推荐 &&
                _modeFrom != AgeReadingProxy.ModeFrom.首页历史记录 &&
                _modeFrom != AgeReadingProxy.ModeFrom.首页推荐小图)
            {
                return true;
            }

            if (ageType == _ageType)
                return true;

            return false;
        }

        protected ARMainPanelPicBookDownloadShowWidget(Transform transform) : base(transform)
        {
        }

        public void SetCompleteDownload()
        {
            // Marks the download done and hides both the download button and the progress bar
            // directly, without going through SetState.
            _isDownload = true;
            Download.SetActive(false);
            Progress.SetActive(false);
        }

        public bool GetIsDownload()
        {
            return _isDownload;
        }

        public AgeReadingProxy.ModeFrom GetModeFrom()
        {
            return _modeFrom;
        }

        public string GetAudioId()
        {
            return _mediaId;
        }

        public void InitData(ReadHistoryData data, AgeReadingProxy.ModeFrom mFrom)
        {
            _mediaId = data.compositionId;
            _albumID = data.albumId;
            _modeFrom = mFrom;
        }

        public void SetPrepareDownloadState(Action removeCallback, AgeReadingProxy.AgeType ageType)
        {
            _ageType = ageType;
            _removeShowCallback = removeCallback;
            _isDownload = false;
            // The material key joins the mode and the media id with an underscore, so the same
            // book shown from two modes gets two different keys.
            InitMaterial(string.Format("{0}_{1}", _modeFrom, _mediaId));
            _loadingObj = BaseView.FindObject("下载遮罩/加载", transform);
            SetState(_isDownload);
            // Registers with the shared DownloadControl under this age. RemoveShowWidget later
            // runs the removal callback stored above.
            AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy").DownloadControl.AddPicBookDownloadShow(this, ageType);
            gameObject.SetActive(true);
        }

        public void LoadBookDetailData(Action<bool> getDataEndCallback)
        {
            _getDataEndCallback = getDataEndCallback;
            InitMaterial(string.Format("{0}_{1}", _modeFrom, _mediaId));
            _loadingObj = BaseView.FindObject("下载遮罩/加载", transform);
            gameObject.SetActive(true);
            // Detail comes from this instance first, then from the shared cache (album 7 and media
            // 42 give the key "7-42"). A request is sent only when both are empty, and the
            // callback then fires from the reply handlers instead of here.
            if (_bookDetail == null)
            {
                _bookDetail = _ageReadingCommonProxy.GetPicBookDetailData(_albumID + "-" + _mediaId);
                if (_bookDetail == null)
                {
                    GetBookDetail();
                    return;
                }
            }

            _getDataEndCallback?.Invoke(true);
        }

        private void GetBookDetail()
        {
            var request = new GetPictureBookDetailRequest()
            {
                audioID = _mediaId,
                albumID = _albumID
            };
            SetGetDataState();
            _networkMessageProxy.SendPictureBookMessage(request, GetBookDetailSuccess, GetBookDetailFail);
        }

        private void GetBookDetailFail(string code, string msg)
        {
            // The reply can arrive after the widget is disposed; in that case nothing is touched.
            if (IsDisposed)
            {
                return;
            }

            XPI.Log.Error("show 获取绘本报错：" + code + " " + msg);
            GetDataFail(code, msg);
            // Routes the fetch failure through the download-failure path, so the slot shows its
            // fail state.
            DownloadCompleteCallback(false, "show  绘本数据GetBookDetailFail 不去下载", "");
            ExitGetDataState(false);
            // The callback receives true on this path, the same as on success.
            _getDataEndCallback?.Invoke(true);
        }

        private void GetBookDetailSuccess(BBJsonObject data)
        {
            if (IsDisposed)
            {
                return;
            }

            XPI.Log.Info("show  GetBookDetailSuccess 获取数据成功");
            _bookDetail = new PictureBookDetailServerResult(data);
            _ageReadingCommonProxy.SetPicBookDetail(_albumID + "-" + _mediaId, _bookDetail);
            _isGettingData = false;
            ExitGetDataState(false);
            _getDataEndCallback?.Invoke(true);
        }

        public void SetGetDataState()
        {
            Progress.SetActive(true);
            // _loadingObj is assigned only by SetPrepareDownloadState or LoadBookDetailData, so
            // one of them must have run first.
            _loadingObj.SetActive(true);
        }

        public void ExitGetDataState(bool isNeedDownload)
        {
            _loadingObj.SetActive(false);
            Progress.SetActive(false);
        }

        public void SetWaitingDownloadState()
        {
            Download.SetActive(false);
            Progress.SetActive(true);
        }

        public void UpdateDownloadPressCallback(float t)
        {
            UpdateDownloadPress(t);
        }

        /// <summary>
        /// The main widget calls this for each linked show widget. Success marks the book
        /// downloaded; failure resets the progress display.
        /// </summary>
        public void DownloadCompleteCallback(bool isSuc, string msg, string exceptMsg)
        {
            if (IsDisposed)
            {
                return;
            }

            if (isSuc)
            {
                _isDownload = true;
                SetState(_isDownload);
            }
            else
            {
                SetDownloadFailState();
            }
        }

        private void SetDownloadFailState()
        {
            _isDownload = false;
            SetState(_isDownload);
            // Resets the progress fields, and sets the shader's _FillAmount to 1.2 only when a
            // material exists.
            _currentPress = 2;
            _press = 0;
            if (_material != null)
            {
                _material.SetFloat("_FillAmount", 1.2f);
            }
        }

        public void RemoveShowWidget()
        {
            _removeShowCallback?.Invoke();
        }
    }
}
