/*
 * Shows one picture book's download state on its own, with no linked mirror widgets. InitPicBook
 * stores the ids, the VIP flag and the click callback, then takes book detail from this instance,
 * the shared "albumId-mediaId" cache or the server. Once the detail holds audio info, a book list
 * and play data, CheckAudioResources builds a DownloadPicBookTool once and shows whether the book
 * is downloaded. DownloadAssets gives the tool the base class's progress and completion handlers.
 */
using Babybus.Uno;
using UnityEngine;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ARPicBookDownloadWidget : ARDownloadWidget
    {
        private AgeReadingProxy.ModeFrom _modeFrom;
        private PictureBookDetailServerResult _bookDetail;
        private bool _isInit;
        private DownloadPicBookTool _downloadPicBookTool;

        protected ARPicBookDownloadWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Resets to not downloaded, with a material keyed by mode and media id. No detail is
        /// loaded here, so this state stays until the detail is checked.
        /// </summary>
        public void SetPrepareDownloadState(ReadHistoryData data, AgeReadingProxy.ModeFrom mFrom)
        {
            _mediaId = data.compositionId;
            _albumID = data.albumId;
            _modeFrom = mFrom;
            _isDownload = false;
            InitMaterial(string.Format("{0}_{1}", _modeFrom, _mediaId));
            SetState(_isDownload);
            gameObject.SetActive(true);
        }

        public void InitPicBook(string mediaId, string albumID, bool isNeedVip, System.Action<ARDownloadWidget> clickAction)
        {
            _isNeedVip = isNeedVip;
            _mediaId = mediaId;
            _albumID = albumID;
            _clickCallback = clickAction;
            if (_bookDetail == null)
            {
                _bookDetail = _ageReadingCommonProxy.GetPicBookDetailData(_albumID + "-" + _mediaId);
            }

            // Reached when neither this instance nor the cache has detail; the reply handler
            // finishes the check.
            if (_bookDetail == null)
            {
                _isGettingData = true;
                GetBookDetail(_mediaId);
                return;
            }

            CheckAudioResources();
        }

        protected override void RefreshItem()
        {
            if (_isGetDataFail)
            {
                ReTryGetData();
            }
            else
            {
                CheckAudioResources();
            }
        }

        protected override void ReTryGetData()
        {
            base.ReTryGetData();
            _isGettingData = true;
            GetBookDetail(_mediaId);
        }

        protected override void CheckAssetsExist()
        {
            base.CheckAssetsExist();
            CheckAudioResources();
        }

        private void CheckAudioResources()
        {
            if (IsDisposed)
            {
                return;
            }

            // If any of the three parts is missing, nothing changes and the tool stays unbuilt.
            if (_bookDetail?.audioInfo == null || _bookDetail.bookList == null || _bookDetail.playDataInfo == null)
            {
                XPI.Log.Info("没有下载地址 "+ _mediaId);
                return;
            }

            Init();
            _isDownload = _downloadPicBookTool.GetIsDownload();
            if (!_isDownload)
            {
                // The not-downloaded case uses a material keyed by the media id alone, unlike the
                // mode-and-id key in SetPrepareDownloadState.
                InitMaterial(_mediaId);
            }
            SetState(_isDownload);
        }

        private void Init()
        {
            if (_isInit)
            {
                return;
            }

            _isInit = true;
            _downloadPicBookTool = AddWidget<DownloadPicBookTool>(transform);
            _downloadPicBookTool.Init(_bookDetail, _albumID, _mediaId);
        }

        private void GetBookDetail(string audioID)
        {
            var request = new GetPictureBookDetailRequest()
            {
                audioID = audioID,
                albumID = _albumID
            };
            _networkMessageProxy.SendPictureBookMessage(request, GetBookDetailSuccess, GetBookDetailFail);
        }

        private void GetBookDetailFail(string code, string msg)
        {
            if (IsDisposed)
            {
                return;
            }

            XPI.Log.Error("获取绘本报错：" + code + " " + msg);
            GetDataFail(code, msg);
        }

        private void GetBookDetailSuccess(BBJsonObject data)
        {
            if (IsDisposed)
            {
                return;
            }

            _bookDetail = new PictureBookDetailServerResult(data);
            _ageReadingCommonProxy.SetPicBookDetail(_albumID + "-" + _mediaId, _bookDetail);
            // The shared cache is written before the check, and _isGettingData is cleared only
            // after it.
            CheckAudioResources();
            _isGettingData = false;
        }

        protected override void DownloadAssets()
        {
            base.DownloadAssets();
            // Missing detail means no download starts and no completion is reported.
            if (_bookDetail?.audioInfo == null || _bookDetail.bookList == null || _bookDetail.playDataInfo == null)
            {
                XPI.Log.Info("绘本数据未获取到 不去下载");
                return;
            }

            _downloadPicBookTool.Download(null, UpdateDownloadPress, DownloadComplete);
        }

        protected override long GetDownloadSize()
        {
            // The estimate is the play-data size plus 200 KiB for each book-list entry plus the
            // tool's segment size. For example, fileSize 1,000,000 and 3 entries give 1,000,000 +
            // 614,400 = 1,614,400 before segments. The tool is read unconditionally, so
            // CheckAudioResources must have built it.
            long size = 0;

            if (_bookDetail?.playDataInfo != null)
            {
                size += _bookDetail.playDataInfo.fileSize;
            }

            if (_bookDetail?.bookList != null)
            {
                size += _bookDetail.bookList.Length * 200 * 1024;
            }

            size += _downloadPicBookTool.GetSegmentsSize();

            return size;
        }
    }
}
