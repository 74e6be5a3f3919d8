/*
 * Coordinates picture-book downloads for the main panel using three lists: status overlays,
 * downloaders already started, and newly created downloaders that have not yet reached
 * StartCallback. StartDownload creates a downloader, links every registered overlay to it and
 * calls InitDownloadState. The downloader reports back through StartCallback and CompleteCallback.
 * StartCallback moves it from the new list to the front of the started list and runs it only when
 * nothing else is downloading. CompleteCallback clears that flag and calls InitDownloadState on
 * whichever downloader is first in the started list. A widget waiting for verification is parked
 * in _tempDownloadWidget until StartDownloadAfterVerification or RemoveTempDownloadWidget runs;
 * both clear the proxy's _isInNetCheckPanel flag.
 */
namespace Hotfix.ChineseCharacter.AgeReading
{
    using System;
    using System.Collections.Generic;
    using App.Main;
    using Cysharp.Threading.Tasks;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using XPI;

    public class ArMainPanelDownloadControl : BaseWidget
    {
        /// <summary>
        /// True from the moment StartCallback begins an asset download until CompleteCallback runs,
        /// so only one asset download runs at a time.
        /// </summary>
        private bool _isDownloading;

        /// <summary>
        /// The downloader currently held for verification; set by SetTempDownloadWidget and cleared
        /// by both verification outcomes.
        /// </summary>
        private ARMainPanelPicBookDownloadWidget _tempDownloadWidget;

        /// <summary>
        /// Every registered status overlay; each new downloader is linked to all of them.
        /// </summary>
        private List<ARMainPanelPicBookDownloadShowWidget> _allMainPanelDownloadShowWidgetLists =
            new List<ARMainPanelPicBookDownloadShowWidget>();

        /// <summary>
        /// Downloaders that have passed StartCallback, newest first; the one at index 0 is started
        /// next.
        /// </summary>
        private List<ARMainPanelPicBookDownloadWidget> _downloadingWidgetLists =
            new List<ARMainPanelPicBookDownloadWidget>();

        /// <summary>
        /// Downloaders created by StartDownload that are still loading their data.
        /// </summary>
        private List<ARMainPanelPicBookDownloadWidget> _tempDownloadingWidgetLists =
            new List<ARMainPanelPicBookDownloadWidget>();


        protected ArMainPanelDownloadControl(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// The caller must pass a non-null widget, which is shown in its waiting state at once.
        /// </summary>
        public void SetTempDownloadWidget(ARMainPanelPicBookDownloadWidget temp)
        {
            _tempDownloadWidget = temp;
            _tempDownloadWidget.StartDownloadWaitingCallback();
        }

        /// <summary>
        /// Handles a failed or cancelled verification: restores the widget's original state, then
        /// disposes the new-list downloaders with the same audio id. It does nothing, including
        /// leaving the proxy flag set, when no widget is held.
        /// </summary>
        public void RemoveTempDownloadWidget()
        {
            if (_tempDownloadWidget == null)
                return;
            _tempDownloadWidget.StartOriDownloadStateCallback();
            var tempAudioId = _tempDownloadWidget.GetAudioId();
            _tempDownloadWidget = null;

            for (int i = 0; i < _tempDownloadingWidgetLists.Count; i++)
            {
                if (_tempDownloadingWidgetLists[i].GetAudioId() == tempAudioId)
                {
                    var tempWidget = _tempDownloadingWidgetLists[i];
                    _tempDownloadingWidgetLists.RemoveAt(i);
                    tempWidget.Dispose();
                }
            }

            //验证不通过推出下载 更改标记
            AgeReadingProxy ageProxy =
                AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            ageProxy._isInNetCheckPanel = false;
        }

        /// <summary>
        /// Returns true and changes nothing if an overlay that CheckIsTheSame treats as equal for
        /// this age type is already registered. Otherwise it registers the overlay, links it to
        /// every downloader in both lists, and returns false.
        /// </summary>
        public bool AddPicBookDownloadShow(ARMainPanelPicBookDownloadShowWidget downloadShowWidget,
            AgeReadingProxy.AgeType ageType)
        {


            for (int i = 0; i < _allMainPanelDownloadShowWidgetLists.Count; i++)
            {
                if (_allMainPanelDownloadShowWidgetLists[i].CheckIsTheSame(downloadShowWidget, ageType))
                {
                    Log.Info($"{downloadShowWidget.GetModeFrom()}::{downloadShowWidget.GetAudioId()} 已经存在 跳出");
                    return true;
                }
            }

            _allMainPanelDownloadShowWidgetLists.Add(downloadShowWidget);

            for (int i = 0; i < _downloadingWidgetLists.Count; i++)
            {
                _downloadingWidgetLists[i].UpdateLinkShowWidget(downloadShowWidget);
            }

            for (int i = 0; i < _tempDownloadingWidgetLists.Count; i++)
            {
                _tempDownloadingWidgetLists[i].UpdateLinkShowWidget(downloadShowWidget);
            }

            return false;
        }

        /// <summary>
        /// Removes only the first matching overlay, then unlinks it from the first downloader with
        /// the same audio id in each list.
        /// </summary>
        public void
            RemovePicBookDownloadShow(ARMainPanelPicBookDownloadShowWidget downloadShowWidget,
                AgeReadingProxy.AgeType ageType)
        {
            for (int i = 0; i < _allMainPanelDownloadShowWidgetLists.Count; i++)
            {
                if (_allMainPanelDownloadShowWidgetLists[i].CheckIsTheSame(downloadShowWidget, ageType))
                {
                    _allMainPanelDownloadShowWidgetLists.RemoveAt(i);
                    break;
                }
            }

            for (int i = 0; i < _downloadingWidgetLists.Count; i++)
            {
                if (_downloadingWidgetLists[i].GetAudioId() == downloadShowWidget.GetAudioId())
                {
                    _downloadingWidgetLists[i]
                        .RemoveLinkShowWidget(downloadShowWidget, ageType);
                    break;
                }
            }

            for (int i = 0; i < _tempDownloadingWidgetLists.Count; i++)
            {
                if (_tempDownloadingWidgetLists[i].GetAudioId() ==
                    downloadShowWidget.GetAudioId())
                {
                    _tempDownloadingWidgetLists[i]
                        .RemoveLinkShowWidget(downloadShowWidget, ageType);
                    break;
                }
            }
        }

        /// <summary>
        /// Strips the automatic end callback from every downloader in both lists except the one
        /// whose audio id equals ignoreId.
        /// </summary>
        public void RemoveAllDownloadAutoEndCallback(string ignoreId = "")
        {
            for (int i = 0; i < _downloadingWidgetLists.Count; i++)
            {
                if (_downloadingWidgetLists[i].GetAudioId() != ignoreId)
                {
                    _downloadingWidgetLists[i].RemoveDownloadEndAutoCallback();
                }
            }

            for (int i = 0; i < _tempDownloadingWidgetLists.Count; i++)
            {
                if (_tempDownloadingWidgetLists[i].GetAudioId() != ignoreId)
                {
                    _tempDownloadingWidgetLists[i].RemoveDownloadEndAutoCallback();
                }
            }
        }


        /// <summary>
        /// A request already started or still loading plays the "_com/audio/voice/vhzty00003.ogg"
        /// voice and returns without creating a second downloader.
        /// </summary>
        public void StartDownload(ReadHistoryData readHistoryData, Action loadDataEndCallback,
            Action autoDownloadEndCallback)
        {
            //检测是否在下载队列
            for (int i = 0; i < _downloadingWidgetLists.Count; i++)
            {
                if (_downloadingWidgetLists[i].CheckIsSameId(readHistoryData.compositionId))
                {
                    Log.Info($"StartDownload 已在下载队列 跳出");
                    //音效 _com/audio/voice/vhzty00003.ogg
                    Audio.Voice.Play("_com/audio/voice/vhzty00003.ogg");
                    return;
                }
            }

            //检测是否过加载完成数据 已加入缓存的对象列表
            for (int i = 0; i < _tempDownloadingWidgetLists.Count; i++)
            {
                if (_tempDownloadingWidgetLists[i].GetAudioId() == readHistoryData.compositionId)
                {
                    Log.Info(
                        $"StartDownload {readHistoryData.title}:{readHistoryData.compositionId} 已经在缓存 _tempDownloadingWidgetLists 跳出");
                    Audio.Voice.Play("_com/audio/voice/vhzty00003.ogg");
                    return;
                }
            }

            //生成载体
            var obj = new GameObject();
            obj.name = readHistoryData.title + ":" + readHistoryData.compositionId;
            obj.transform.SetParent(transform);
            var arMainPanelPicBookDownloadWidget = AddWidget<ARMainPanelPicBookDownloadWidget>(obj.transform);
            arMainPanelPicBookDownloadWidget.SetCallback(StartCallback, CompleteCallback);
            arMainPanelPicBookDownloadWidget.SetDownloadCallback(loadDataEndCallback, autoDownloadEndCallback);
            arMainPanelPicBookDownloadWidget.InitNormalData(readHistoryData);
            // Added to the new list before InitDownloadState, so a repeat request made while data
            // is still loading is rejected by the second check above.
            _tempDownloadingWidgetLists.Add(arMainPanelPicBookDownloadWidget);
            for (int i = 0; i < _allMainPanelDownloadShowWidgetLists.Count; i++)
            {
                arMainPanelPicBookDownloadWidget.UpdateLinkShowWidget(_allMainPanelDownloadShowWidgetLists[i]);
            }
            //load平台数据 
            arMainPanelPicBookDownloadWidget.InitDownloadState();
        }

        /// <summary>
        /// Requires _tempDownloadWidget to be set by SetTempDownloadWidget; the held widget is
        /// released after it is told to proceed.
        /// </summary>
        public void StartDownloadAfterVerification()
        {
            _tempDownloadWidget.StartDownloadAfterVerification();
            _tempDownloadWidget = null;

            //开始下载 更改按钮触发控制变量
            AgeReadingProxy ageProxy =
                AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            ageProxy._isInNetCheckPanel = false;
        }

        private void StartCallback(ARDownloadWidget arDownloadWidget)
        {
            // Assumes that every callback comes from an ARMainPanelPicBookDownloadWidget, since
            // only those are given this callback.
            var tempArDownloadWidget = (ARMainPanelPicBookDownloadWidget)arDownloadWidget;

            bool isInDownloadList = false;

            for (int i = 0; i < _downloadingWidgetLists.Count; i++)
            {
                if (_downloadingWidgetLists[i].CheckIsSameId(tempArDownloadWidget.GetAudioId()))
                {
                    Log.Info($"StartCallback 已在下载队列 跳出");
                    isInDownloadList = true;
                    break;
                }
            }

            if (isInDownloadList == false)
            {
                // Insertion at the front means newer downloaders run first: with A downloading and
                // B then C arriving, the list is [C, B, A], and once A completes, C starts before
                // B.
                _downloadingWidgetLists.Insert(0, tempArDownloadWidget);
            }

            for (int i = 0; i < _tempDownloadingWidgetLists.Count; i++)
            {
                if (_tempDownloadingWidgetLists[i].GetAudioId() ==
                    tempArDownloadWidget.GetAudioId())
                {
                    _tempDownloadingWidgetLists.RemoveAt(i);
                    break;
                }
            }

            // A second downloader arriving while one is active only shows its waiting state;
            // CompleteCallback later starts it.
            if (_isDownloading)
            {
                Log.Info($"当前正在下载 进入等待状态");
                tempArDownloadWidget.StartDownloadWaitingCallback();
            }
            else
            {
                _isDownloading = true;
                Log.Info(
                    $"{tempArDownloadWidget.GetReadHistoryData().title}::{tempArDownloadWidget.MediaID} 开始进入下载流程");
                tempArDownloadWidget.StartDownloadAsset();
            }
        }

        private void CompleteCallback(ARDownloadWidget arDownloadWidget, bool isSuccess)
        {
            // Cleared first so that the next downloader reaching StartCallback can begin its
            // download.
            _isDownloading = false;

            var tempArDownloadWidget = (ARMainPanelPicBookDownloadWidget)arDownloadWidget;

            if (isSuccess)
            {
                Log.Info(
                    $"{tempArDownloadWidget.GetReadHistoryData().title}::{tempArDownloadWidget.GetReadHistoryData().compositionId}下载成功,储存数据");
                for (int i = 0; i < _downloadingWidgetLists.Count; i++)
                {
                    if (_downloadingWidgetLists[i].GetAudioId() ==
                        tempArDownloadWidget.GetAudioId())
                    {
                        _downloadingWidgetLists.RemoveAt(i);
                        Log.Info($"移除下载队列");
                        break;
                    }
                }

                // Matching overlays are collected first and removed afterwards, so the scan of the
                // overlay list is not disturbed by removals.
                List<ARMainPanelPicBookDownloadShowWidget> tempList =
                    new List<ARMainPanelPicBookDownloadShowWidget>();
                for (int i = 0; i < _allMainPanelDownloadShowWidgetLists.Count; i++)
                {
                    if (_allMainPanelDownloadShowWidgetLists[i].GetAudioId() ==
                        tempArDownloadWidget.GetAudioId())
                    {
                        tempList.Add(_allMainPanelDownloadShowWidgetLists[i]);
                    }
                }

                for (int i = 0; i < tempList.Count; i++)
                {
                    _allMainPanelDownloadShowWidgetLists.Remove(tempList[i]);
                    tempList[i].RemoveShowWidget();
                    Log.Info($"销毁下载表现遮罩预制体");
                }

                // Starts the first remaining downloader; only when none remain does the finished
                // downloader run its automatic end callback.
                if (_downloadingWidgetLists.Count > 0)
                {
                    Log.Info(
                        $"{tempArDownloadWidget.GetReadHistoryData().title}::{tempArDownloadWidget.GetReadHistoryData().compositionId} 排队 下一个");
                    _downloadingWidgetLists[0].InitDownloadState();
                }
                else
                {
                    Log.Info($"队列没有了 下载结束 检测是否有自动进入的注册回调 有则进入");
                    tempArDownloadWidget.DownloadEndAutoCallback();
                }
                var proxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
                // Records the finished audio id in the download history under the 绘本 module type.
                proxy.ageReadingCommonProxy.UpdateDownloadHistory(AgeReadingProxy.PlayModuleType.绘本, tempArDownloadWidget.GetAudioId()); 

                tempArDownloadWidget.Dispose();
                Log.Info($"销毁下载控制器");
            }
            else
            {
                // On failure the overlays stay registered, and the downloader is disposed before
                // the next queued one is started.
                Log.Info(
                    $"{tempArDownloadWidget.GetReadHistoryData().title}::{tempArDownloadWidget.GetReadHistoryData().compositionId}下载失败 重置为未下载状态");
                for (int i = 0; i < _downloadingWidgetLists.Count; i++)
                {
                    if (_downloadingWidgetLists[i].GetAudioId() ==
                        tempArDownloadWidget.GetAudioId())
                    {
                        _downloadingWidgetLists.RemoveAt(i);
                        Log.Info($"移除下载队列");
                        break;
                    }
                }

                tempArDownloadWidget.Dispose();
                Log.Info($"销毁下载控制器");

                if (_downloadingWidgetLists.Count > 0)
                {
                    Log.Info(
                        $"{tempArDownloadWidget.GetReadHistoryData().title}::{tempArDownloadWidget.GetReadHistoryData().compositionId} 排队 下一个");
                    _downloadingWidgetLists[0].InitDownloadState();
                }
                else
                {
                    Log.Info($"队列没有了 下载结束");
                }
            }
        }
    }
}
