/*
 * Shows one video's download state. InitOther takes media info from this instance, the shared
 * cache keyed by media id, or a media request. CheckOtherResources then asks the proxy whether the
 * first URL, checked against the file's MD5, is already cached, and sets the state. DownloadAssets
 * downloads that same first URL through the proxy and reports through the base class's progress
 * and completion handlers.
 */
using Babybus.Uno;
using UnityEngine;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ARVideoDownloadWidget : ARDownloadWidget
    {
        private MediaInfoData _infoData;

        protected ARVideoDownloadWidget(Transform transform) : base(transform)
        {
        }

        public void InitOther(string mediaId, bool isNeedVip, System.Action<ARDownloadWidget> clickAction)
        {
            _isNeedVip = isNeedVip;
            _mediaId = mediaId;
            _clickCallback = clickAction;
            if (_infoData == null)
            {
                _infoData = _ageReadingCommonProxy.GetMediaInfoData(_mediaId);
            }

            if (_infoData == null)
            {
                _isGettingData = true;
                GetMediaUrl(_mediaId);
                return;
            }

            CheckOtherResources();
        }

        private void CheckOtherResources()
        {
            if (IsDisposed)
            {
                return;
            }

            // Only the first URL is ever used; a missing or empty list leaves the state unchanged.
            if (_infoData == null || _infoData.urlList == null || _infoData.urlList.Length == 0)
            {
                return;
            }

            _isDownload = _ageReadingProxy.CheckServerVideoCache(_infoData.urlList[0], _infoData.fileMD5);
            if (!_isDownload)
            {
                // The not-downloaded state uses a material keyed by media id.
                InitMaterial(_mediaId);
            }

            SetState(_isDownload);
        }

        protected override void RefreshItem()
        {
            if (_isGetDataFail)
            {
                // A failed fetch is retried only while the network is connected; otherwise the
                // refresh does nothing.
                if (_networkStatusProxy.CheckNetworkConnected())
                {
                    ReTryGetData();
                }
            }
            else
            {
                CheckOtherResources();
            }
        }

        protected override void ReTryGetData()
        {
            base.ReTryGetData();
            _isGettingData = true;
            GetMediaUrl(_mediaId);
        }

        private void GetMediaUrl(string mediaID)
        {
            MediaRequest request = new MediaRequest();
            request.mediaID = mediaID;
            request.retry = "1";
            request.level = "0";
            request.standardTypes = "0";
            _networkMessageProxy.SendMediaMessage(request, GetMediaInfoSuccess, GetMediaInfoFail);
        }

        private void GetMediaInfoFail(string code, string msg)
        {
            if (IsDisposed)
            {
                return;
            }

            XPI.Log.Error("获取视频报错：" + code + " " + msg);
            GetDataFail(code, msg);
        }

        private void GetMediaInfoSuccess(BBJsonObject data)
        {
            if (IsDisposed)
            {
                return;
            }

            _infoData = new MediaInfoData(data);
            // An empty URL list is treated as a failed fetch with code "996", so the widget takes
            // the fetch-failure path.
            if (_infoData.urlList == null || _infoData.urlList.Length == 0)
            {
                GetMediaInfoFail("996", "获取到的数据是空的");
                return;
            }

            // The reply is cached only after it has been validated.
            _ageReadingCommonProxy.SetMediaInfo(_mediaId, _infoData);
            CheckOtherResources();
            _isGettingData = false;
        }

        protected override void CheckAssetsExist()
        {
            base.CheckAssetsExist();
            CheckOtherResources();
        }

        protected override void DownloadAssets()
        {
            base.DownloadAssets();
            if (_infoData?.urlList == null || _infoData.urlList.Length == 0)
            {
                XPI.Log.Info("视频数据未获取到 不去下载");
                return;
            }

            _ageReadingProxy.DownloadServerVideo(_infoData.urlList[0], _infoData.fileMD5, UpdateDownloadPress,
                DownloadComplete);
        }

        protected override long GetDownloadSize()
        {
            // Returns 1 when no media info has been loaded.
            return _infoData?.fileLength ?? 1;
        }
    }
}
