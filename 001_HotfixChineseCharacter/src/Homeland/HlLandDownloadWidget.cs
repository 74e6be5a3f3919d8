/*
 * Handles on-demand resource downloads for buildings on the homeland main land. InitFinder gives
 * each building type its own tip widget. StartDownload either enters an already-downloaded
 * building or runs a network check that may first open a verification dialog.
 * StartDownloadCallback adds the building to _downloadingBuilding, where only the first entry
 * starts at once and later ones are set to waiting. The tip reports back through DownloadSuccess
 * or DownloadFail, which remove the building from the queue and keep HlMainLandProxy's downloading
 * list and verification flag in step with this widget's lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandDownloadWidget : BaseWidget
    {
        private HomelandProxy _homelandProxy;
        private Hotfix.ChineseCharacter.Download.SegmentDownloadProxy _segmentDownloadProxy;
        private NetworkStatusProxy _networkStatusProxy;
        
        /// <summary>
        /// Buildings in the order they were accepted for download. Its Count decides whether a new
        /// entry starts or waits, and entries leave it only through DownloadSuccess or
        /// DownloadFail.
        /// </summary>
        private List<HlBuildingType> _downloadingBuilding;
        /// <summary>
        /// Buildings held back by AddTempDownloading until StartDownadlingTempBuilding picks them
        /// up. While it is non-empty, finishing the last queued download never auto-enters a
        /// building.
        /// </summary>
        private List<HlBuildingType> _tempDownloadingBuilding;
        /// <summary>
        /// Filled in InitFinder for exactly five building types. StartDownload and the callbacks
        /// index it directly, so any other type makes the indexer throw.
        /// </summary>
        private Dictionary<HlBuildingType, HlLandDownloadTipWidget>  _downloadTipsDic;
      

        protected override void Initialize()
        {
            base.Initialize();
            // The proxies are looked up once here. The tip dictionary is created separately, in
            // InitFinder.
            _segmentDownloadProxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.Download.SegmentDownloadProxy>("SegmentDownloadProxy");
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _downloadingBuilding = new List<HlBuildingType>();
            _tempDownloadingBuilding = new List<HlBuildingType>();
           
        }
        public void StartDownload(HlBuildingType buildingType)
        {
            // Only a tip in the default state can start a check; a building already waiting or
            // downloading is ignored, so one tap never queues it twice.
            if (_downloadTipsDic[buildingType].DownLoadState != HlMainLandProxy.DownloadState.默认状态)
            {
                XPI.Log.Info($"{buildingType} 下载状态激活：{_downloadTipsDic[buildingType].DownLoadState} 跳出下载判断",Color.green);
                return;
            }
            SegmentProxy  _segmentProxy= AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            
            // A true result from the check below sends the building down the download path. False
            // treats it as complete and enters it straight away.
            List<string> _defaultSegment = _segmentProxy.GetTargetBuildingSegments(buildingType);
            if (_segmentDownloadProxy.CheckNeedUpdateSegmentAll(_defaultSegment, false))
            {
                string[] segArray = _defaultSegment.ToArray();
                // Gives the tip its segments plus the private DownloadSuccess and DownloadFail
                // handlers. Those handlers are how the tip later reports the outcome.
                _downloadTipsDic[buildingType].SetDownloadData(buildingType, segArray, DownloadSuccess , DownloadFail);
               
                
                string notification = "";
                string failNotification = "";
                // Chooses the localization keys for the verification dialog's success and failure
                // text. The default case covers 精灵之家 and any type not listed.
                switch (buildingType)
                {
                    case HlBuildingType.公园:
                        notification = "homelandmainlandcmds_complete_park_verification";
                        failNotification ="homelandmainlandcmds_fail_park_verification";
                        
                        break;
                    case HlBuildingType.挑战塔:
                        notification = "homelandmainlandcmds_complete_tower_verification";
                        failNotification = "homelandmainlandcmds_fail_tower_verification";
                        break;
                    case HlBuildingType.超市:
                        notification ="homelandmainlandcmds_complete_supermarket_verification";
                        failNotification ="homelandmainlandcmds_fail_supermarket_verification";
                        break;
                    case HlBuildingType.节日入口:
                        notification = "homelandmainlandcmds_complete_holiday_verification";
                        failNotification = "homelandmainlandcmds_fail_holiday_verification";
                        break;
                    default:
                        notification = "homelandmainlandcmds_complete_house_verification";
                        failNotification = "homelandmainlandcmds_fail_house_verification";
                        break;
                }
                
                
                // When the check returns true, the download is queued immediately. The lambda is
                // only handed to the check. If it runs, it raises isShowVerification and opens the
                // verification dialog with the chosen keys and the size returned by GetSegmentSize
                // for these segments.
                if (_networkStatusProxy.DownloadNetworkCheck(segArray, ()=>
                    {
                        AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").isShowVerification = true;
                        long segmentSize = _segmentDownloadProxy.GetSegmentSize(segArray);
                        AppCore.Facade.SendNotification("appcmd_open_download_verification",notification, segmentSize,failNotification);
                    }
                    ))
                {
                    StartDownloadCallback(buildingType);
                }
              
            }
            else
            {
                XPI.Log.Info($"{buildingType}已经下载完成  直接进入对应场景",Color.green);
                // The holiday entrance uses its own enter notification. DownloadSuccess makes the
                // same split.
                if (buildingType == HlBuildingType.节日入口)
                {
                    AppCore.Facade.SendNotification("homelandmainlandcmds_auto_enter_holiday_entrance", buildingType);
                }
                else
                {
                    AppCore.Facade.SendNotification("homelandmainlandcmds_auto_enter_building", buildingType);
                }
               
            }
        }

        /// <summary>
        /// Clears the verification flag, registers the building with HlMainLandProxy, then queues
        /// it locally. For example, tapping the park first gives Count 1 and the park starts.
        /// Tapping the tower next gives Count 2, so the download voice plays and the tower waits.
        /// </summary>
        public void StartDownloadCallback(HlBuildingType buildingType)
        {
            AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").isShowVerification = false;
            AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").AddDownloadingBuilding(buildingType);
            _downloadingBuilding.Add(buildingType);
            XPI.Log.Info($"{buildingType}需要下载 走流程判断是不是要等待",Color.green);
            if (_downloadingBuilding.Count >1)
            {
                ChineseCharacterUtility.PlayDownloadVoice();
                XPI.Log.Info("有建筑正在下载哈 进入队列 ",Color.red);
                _downloadTipsDic[buildingType].StarDownloadWaiting();
            }
            else
            {
                XPI.Log.Info("你是第一个 直接下载吧 ",Color.red);
                _downloadTipsDic[buildingType].StartDownload();
            }
        }

        public void AddTempDownloading(HlBuildingType buildingType)
        {
            XPI.Log.Info($"添加缓存建筑  {buildingType}",Color.green);
            _tempDownloadingBuilding.Add(buildingType);
        }
      
        /// <summary>
        /// Acts only on a building previously added by AddTempDownloading. It runs the normal
        /// StartDownload check, sends a reset for that building, and then drops it from the
        /// temporary list.
        /// </summary>
        public void StartDownadlingTempBuilding(HlBuildingType  buildingType)
        {
            XPI.Log.Info($"开始下载缓存建筑  {buildingType}",Color.green);
            if (_tempDownloadingBuilding.Contains(buildingType))
            {
                StartDownload(buildingType);
                AppCore.Facade.SendNotification("homelandmainlandcmds_reset_building", buildingType);
                _tempDownloadingBuilding.Remove(buildingType);
            }else
                XPI.Log.Error("StartDownadlingTempBuilding不包含建筑 很怪很怪 检查检查"+buildingType);
        }
        
        /// <summary>
        /// With a queue of [park, tower], the park finishing leaves Count 1. The park is then
        /// removed from HlMainLandProxy, and no scene change happens. When the tower finishes,
        /// Count is 0 and the outcome depends on the temporary list and IsCanAutoEnterBuilding.
        /// </summary>
        private void DownloadSuccess(HlBuildingType buildingType)
        {
            if (_downloadingBuilding.Contains(buildingType))
            {
                _downloadingBuilding.Remove(buildingType);
            }
            else
            {
                XPI.Log.Error("DownloadSuccess 未找到目标建筑 ：" + buildingType);
            }
         
            if (_downloadingBuilding.Count == 0)
            {
                // Buildings waiting in the temporary list take priority. Their presence suppresses
                // auto-enter for the building that just finished.
                if (_tempDownloadingBuilding.Count > 0)
                {
                    AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").RemoveDownloadBuilding(buildingType);
                    XPI.Log.Info($"{buildingType}是最后一个下载的对象 后续还有新解锁建筑_tempDownloadingBuilding等待下载 等等",Color.red);
                   return;
                }
                else if(AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").IsCanAutoEnterBuilding())
                {
                    XPI.Log.Info($"{buildingType}是最后一个下载的对象 直接自动进入吧！",Color.green);
                    
                    if (buildingType == HlBuildingType.节日入口)
                    {
                        AppCore.Facade.SendNotification("homelandmainlandcmds_auto_enter_holiday_entrance", buildingType);
                    }
                    else
                    {
                        AppCore.Facade.SendNotification("homelandmainlandcmds_auto_enter_building", buildingType);
                    }
                   
                    
                }else{
                    // Auto-enter is not allowed here, so the building is unregistered and reset
                    // instead. The holiday entrance is not sent the reset notification.
                    AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").RemoveDownloadBuilding(buildingType);
                    XPI.Log.Info($"{buildingType}是最后一个下载的对象 但是打开了图鉴或者打开了时长设置 不自动进入了",Color.red);
                    if (buildingType != HlBuildingType.节日入口)
                    {
                        AppCore.Facade.SendNotification("homelandmainlandcmds_reset_building", buildingType);
                    }
                   
                }
            }
            else
            {
                AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").RemoveDownloadBuilding(buildingType);
                XPI.Log.Info("接着下载后续队列建筑 "+_downloadingBuilding[0],Color.red);
            }
        }

        /// <summary>
        /// Only clears the verification flag. A building whose verification failed was never added
        /// to _downloadingBuilding or HlMainLandProxy, so nothing else needs undoing.
        /// </summary>
        public void FailVerification(HlBuildingType buildingType)
        {
            AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").isShowVerification = false;
        }

        
        /// <summary>
        /// Removes the failed building from both download lists and resets it so it can be tapped
        /// again. Nothing else in the queue is started from here.
        /// </summary>
        private void DownloadFail(HlBuildingType buildingType)
        {
            if (_downloadingBuilding.Contains(buildingType))
            {
                _downloadingBuilding.Remove(buildingType);
            }
            else
            {
                XPI.Log.Error("DownloadFail 未找到目标建筑 ：" + buildingType);
            }
       
            XPI.Log.Info("DownloadFail 下载失败咯  重置可点击状态"+buildingType,Color.red);
            AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").RemoveDownloadBuilding(buildingType);
            AppCore.Facade.SendNotification("homelandmainlandcmds_reset_building", buildingType);
        }

        protected HlLandDownloadWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Each tip is found as a named child of this widget's transform. Dictionary.Add throws if
        /// a building type is added twice.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _downloadTipsDic = new Dictionary<HlBuildingType, HlLandDownloadTipWidget>();
            _downloadTipsDic.Add(HlBuildingType.精灵之家, AddWidget<HlLandDownloadTipWidget>(FindObject("精灵之家下载", transform).transform));
            _downloadTipsDic.Add(HlBuildingType.挑战塔, AddWidget<HlLandDownloadTipWidget>(FindObject("挑战塔下载", transform).transform));
            _downloadTipsDic.Add(HlBuildingType.公园, AddWidget<HlLandDownloadTipWidget>(FindObject("公园下载", transform).transform));
            _downloadTipsDic.Add(HlBuildingType.超市, AddWidget<HlLandDownloadTipWidget>(FindObject("超市下载", transform).transform));
            _downloadTipsDic.Add(HlBuildingType.节日入口, AddWidget<HlLandDownloadTipWidget>(FindObject("节日入口下载", transform).transform));
        
          
        }
    }
}
