/*
 * Runs a chain of popup checks when the big map opens and handles the download of extra map UI
 * segments. After fetching its proxies, OnRegistered starts the chain. The chain either honours a
 * forced "去学习" entry or goes through these steps in order: renewal popup, old-word review, offline
 * tip, special push and map activity. Each step that fails its conditions calls the next one, and
 * a step that shows something ends with FreeControl and StartGenerateGuide. The segment check
 * notices share _segment and _successCmd, which decide what is downloaded and which notification
 * is sent once the segments are present.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using PureMVC.Interfaces;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 大地图的弹窗界面
    /// </summary>
    public class StoryMapPopupBlock : BlockMediator
    {
        public const string NAME = "StoryMapPopupBlock";

        /// <summary>
        /// 地图界面
        /// </summary>
        private StoryMapBaseSceneView _view;
        private GameProxy _gameProxy;
        private StoryMapProxy _mapProxy;
        private StoryMapGuideProxy _mapGuideProxy;
        private StroageKeyProxy _keyProxy;
        private StorageAccountDataProxy _accountDataProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private SegmentDownloadProxy _downloadProxy;
        private GlobalEventProxy _globalEventProxy;
        private SegmentProxy _segmentProxy;
        /// <summary>
        /// Never reset in this code, so POPUP_CHECK_FINISH goes out at most once per mediator
        /// instance, even if both a chain step and an OPEN_RENEW_UI notice reach
        /// StartGenerateGuide.
        /// </summary>
        private bool _isStartGuide = false;//防止多次调用
        /// <summary>
        /// Shared by ShowSpecialPush and WaitUiLoaded: whichever sets it true first continues the
        /// chain, and the other then does nothing.
        /// </summary>
        private bool _isLoaded = false;

        /// <summary>
        /// Notification name taken from args[0] of a check notice; it is sent once when the
        /// segments are available, then cleared.
        /// </summary>
        private string _successCmd;

        /// <summary>
        /// Segment names for the current check; HandleNotices sets it before CheckMapUIAdditioin,
        /// and NetFlowVerification and DownloadAddtion read it, so a later DOWNLOAD notice
        /// downloads whatever the last check set.
        /// </summary>
        private string[] _segment;

        public StoryMapPopupBlock() : base(NAME) { }

        /// <summary>
        /// Returns null: the block brings no proxies of its own and fetches the shared ones from
        /// the facade in OnRegistered.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            List<string> mList = new List<string>();
            mList.Add(StoryMapPopupCmds.OPEN_SET);
            mList.Add(StoryMapPopupCmds.OPEN_RENEW_UI);
            mList.Add(StoryMapPopupCmds.CHECK_MAP_UI_ADDITION);
            mList.Add(StoryMapPopupCmds.CHECK_MAP_UI_HEADICON);
            mList.Add(StoryMapPopupCmds.DOWNLOAD_MAP_UI_ADDITION);
            mList.Add(StoryMapPopupCmds.DOWNLOAD_MAP_UI_ADDITION_FINISH);
            return mList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case StoryMapPopupCmds.OPEN_SET:
                    OpenSettingView();
                    break;
                case StoryMapPopupCmds.OPEN_RENEW_UI:
                    LoadRenewVipPop();
                    break;
                case StoryMapPopupCmds.CHECK_MAP_UI_ADDITION:
                    // The map UI addition segments come from SegmentProxy, while the head-icon
                    // check below uses a single fixed segment.
                    _segment = _segmentProxy.GetMapUIAdditionSegments().ToArray();
                    CheckMapUIAdditioin(args);
                    break;
                case StoryMapPopupCmds.CHECK_MAP_UI_HEADICON:
                    _segment = new string[] { "parentcenter" };
                    CheckMapUIAdditioin(args);
                    break;
                // This is also the command that NetFlowVerification passes to the download
                // verification dialog, so confirming there comes back here and downloads _segment.
                case StoryMapPopupCmds.DOWNLOAD_MAP_UI_ADDITION:
                    DownloadAddtion();
                    break;
                case StoryMapPopupCmds.DOWNLOAD_MAP_UI_ADDITION_FINISH:
                    DownloadAddtionSuccess();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // The cast uses "as", so _view is null if ViewComponent is of another type, and
            // FreeControl would then fail.
            _view = ViewComponent as StoryMapBaseSceneView;
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            _mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>(nameof(StoryMapProxy));
            _mapGuideProxy = AppCore.Facade.GetProxy<StoryMapGuideProxy>(nameof(StoryMapGuideProxy));
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(nameof(SegmentDownloadProxy));
            _globalEventProxy = AppCore.Facade.GetProxy<GlobalEventProxy>(nameof(GlobalEventProxy));
            _keyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>(nameof(StroageKeyProxy));
            _accountDataProxy = AppCore.Facade.GetProxy<StorageAccountDataProxy>(nameof(StorageAccountDataProxy));
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(nameof(NetworkStatusProxy));
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy));
            // Called last, because every step of the popup chain reads the proxies fetched above.
            CheckForceEnterMapType();
        }

        protected override void OnRemoved()
        {
        
        }

        /// <summary>
        /// Ends a chain step: frees the map camera, then sends ENTER_MAP and OPEN_CONTROL in that
        /// order.
        /// </summary>
        private void FreeControl()
        {
            _view.MapCamera_Widget.FreeCamera();
            SendNotification(StoryMapCmds.ENTER_MAP);
            SendNotification(StoryMapCmds.OPEN_CONTROL);
        }

        /// <summary>
        /// Waits 500 ms before sending POPUP_CHECK_FINISH and drops the send if the mediator was
        /// destroyed during the wait.
        /// </summary>
        private async void StartGenerateGuide()
        {
            if(_isStartGuide) return;
            _isStartGuide = true;
            await UniTask.Delay(500);
            if (Destroyed) return;
            SendNotification(StoryMapCmds.POPUP_CHECK_FINISH);
        }

        //检查是否强制进入地图做的特殊处理
        private void CheckForceEnterMapType()
        {
            // The forced-learning flag is consumed here and set back to None, so the next map
            // entry takes the normal popup chain; this branch skips every popup.
            if (_gameProxy.MapEnterType == MapForceEnterType.去学习)
            {
                _gameProxy.SetMapForceEnterType(MapForceEnterType.None);
                FreeControl();
                SendNotification(StoryMapCmds.AUTO_TRIGGER_CHECKPOINT);//直接进入学习
            }
            else
            {
                //每次启动游戏后第一次进入地图，重置音频引擎
                if (!XPI.TempData.GetBool("Map_Reset_Audio", false))
                {
                    XPI.TempData.SetBool("Map_Reset_Audio", true, false);
                    XPI.Log.Info("首次进入地图，调用音频引擎重置方法");
                    AudioSettings.Reset(AudioSettings.GetConfiguration());
                }
                // Start of the normal popup chain; every step below either shows its popup or
                // passes on to the next step.
                ShowRenewVipPop();
            }
        }

        /// <summary>
        /// Shows the renewal popup only when the user is logged in, the addition segments are
        /// present, MapRenewalPop is on and it has not been shown today. It then shows for a
        /// non-VIP whose membership or product VIP has expired, or for a VIP with 1 to 7 days left.
        /// Every other case goes to ShowOldDailyPop.
        /// </summary>
        private void ShowRenewVipPop()
        {

            if (!_gameProxy.IsLoginAccount()|| CheckHasMapUIAddition() == false)
            {
                ShowOldDailyPop();
            }
            else
            {
                var config = _gameProxy.GetAppConfig();
                if (config.MapRenewalPop == false)
                {
                    ShowOldDailyPop();
                    return;
                }
                //当天弹过续费弹窗就不会再弹了
                var date = ChineseCharacterUtility.GetCurrentDateString();
                // The key is checked with Has before reading, so a first-ever entry with no stored
                // date does not read a missing value.
                if (AppCore.DataSave.Has(_keyProxy.lastShowRenewVipTime) &&
                    AppCore.DataSave.StringValue[_keyProxy.lastShowRenewVipTime].Equals(date))
                {
                    ShowOldDailyPop();
                }
                else
                {
                    if (_accountDataProxy.IsVip() == false)
                    {
                        //会员是否已经过期
                        if (_accountDataProxy.IsVipExpiry() || _accountDataProxy.ProductVipExpiry())
                        {
                            LoadRenewVipPop();
                        }
                        else
                        {
                            ShowOldDailyPop();
                        }
                        
                    }
                    else
                    {
                        var vipDate = _accountDataProxy.GetVipDate();
                        // For example, vipDate 3 shows the renewal popup, while 0 or 8 falls
                        // through to the old-word review.
                        if (vipDate > 7 || vipDate <= 0)
                        {
                            ShowOldDailyPop();
                        }
                        else
                        {
                            LoadRenewVipPop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Also reached through the OPEN_RENEW_UI notice. Today's date is stored only after
        /// ShowAsync completes, which makes ShowRenewVipPop skip the popup for the rest of the day.
        /// </summary>
        private async void LoadRenewVipPop()
        {
            if (_mapProxy.IsOpenAnyUI() == false)
            {
                //等待ui准备完成 
                SendNotification("appcmd_open_waiting_ui");
                SendNotification("appcmd_count_waiting_ui", "展示续费弹窗");//统计UI出现
                
                FreeControl();
                await AppCore.UI.ShowAsync(Main.UIs.WndRenewVip, StoryMapCmds.OPEN_MEMBER_CENTER);
                AppCore.DataSave.StringValue[_keyProxy.lastShowRenewVipTime] = ChineseCharacterUtility.GetCurrentDateString();
                StartGenerateGuide();
            }
            else
            {
                // In this branch no guide is started, so POPUP_CHECK_FINISH is not sent from here.
                FreeControl();//别的UI未关闭，直接关闭控制
            }
        }

        /// <summary>
        /// The review applies only when the addition segments are present, the parent centre allows
        /// review, the baby centre flag is not closed and DrawReviewWords finds at least one word.
        /// Once it applies, control is freed and the guide starts even if another UI blocked the
        /// window. Otherwise the chain moves on to ShowOfflinePop.
        /// </summary>
        private async void ShowOldDailyPop()
        {
            if (CheckHasMapUIAddition())
            {
                StorageExtensionDataProxy exProxy = AppCore.Facade.GetProxy<StorageExtensionDataProxy>(nameof(StorageExtensionDataProxy));
                StorageBabyInfoProxy baby_proxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(nameof(StorageBabyInfoProxy));

                bool ApplyOldWordTest = true;
                //家长中心关闭旧字复习
                if (!baby_proxy.LearningHasReview)
                {
                    XPI.Log.Info("dev 家长中心关闭旧字复习",Color.red);
                    ApplyOldWordTest = false;
                    // Stored daily old-word data is deleted when review is turned off, and again
                    // below when there are no words to review.
                    exProxy.DeleteDailyOldWordData();
                }
                else
                {
                    //宝贝中心标识为关闭
                    if (exProxy.DailyOldWordData.isClose == true)
                    {
                        ApplyOldWordTest = false;
                    }
                    else//若宝贝中心标识为开启
                    {
                        //判断是否存在复习字
                        exProxy.DrawReviewWords();
                        if (exProxy.reviewWords.Count == 0)
                        {
                            XPI.Log.Info("dev 没有复习的字退出", Color.red);
                            ApplyOldWordTest = false;
                            exProxy.DeleteDailyOldWordData();
                        }
                    }
                }
                if (ApplyOldWordTest == true)
                {
                    if (_mapProxy.IsOpenAnyUI() == false)
                    {
                        //播前复习界面
                        await AppCore.UI.ShowAsync(UIs.WndOldDataPanel);
                     }
                    FreeControl();
                    StartGenerateGuide();//复习一旦进入，直接后续引导
                }
                else
                {
                    ShowOfflinePop();
                }
            }
            else
            {
                ShowOfflinePop();
            }
        }

        /// <summary>
        /// On the first entry, for a logged-in baby with no network, shows the offline tip if no
        /// other UI is open, then ends the chain; otherwise it goes on to the special push.
        /// </summary>
        private void ShowOfflinePop()
        {
            if (_mapProxy.isFirstEnter && _gameProxy.IsLoginBaby() &&
                !_networkStatusProxy.CheckNetworkConnected())
            {
                if (!_mapProxy.IsOpenAnyUI())
                {
                    SendNotification("appcmd_offline_tip");
                }
                FreeControl();
                StartGenerateGuide();
            }
            else
            {
                ShowSpecialPush();
            }
        }

        private void OpenSettingView()
        {
            ChineseCharacterUtility.OpenSettings();
        }

        //显示推送
        private async void ShowSpecialPush()
        {
            if (CheckHasMapUIAddition() && _networkStatusProxy.CheckNetworkConnected())
            {
                if (!_mapProxy.isFirstEnter || AppCore.Facade.GetProxy<StorageCommonDataProxy>(nameof(StorageCommonDataProxy)).CurrentLessonId >= 4)
                {
                    if (!_mapProxy.IsOpenAnyUI() && !_gameProxy.hasShowSpecialPush)
                    {
                        var pushConfig = GetPushData();
                        if (pushConfig != null && pushConfig.CheckDisplaySwitch() &&
                            _keyProxy.CheckActivityValid("sp", "push", pushConfig.Totaldisplay, pushConfig.Dailydisplay))
                        {
                            SendNotification("appcmd_open_waiting_ui");
                            SendNotification("appcmd_count_waiting_ui", "展示地图推送弹窗");//统计UI出现
                            _isLoaded = false;
                            // Started without await, so the 3 second timeout runs alongside
                            // ShowAsync.
                            WaitUiLoaded();
                            try
                            {
                                await AppCore.UI.ShowAsync(UIs.WndSpecialuserPush, pushConfig);
                            }
                            catch (Exception exception)
                            {
                                // A failed ShowAsync is only logged, and the chain then continues
                                // below as if the window had loaded.
                                XPI.Log.Info(exception.Message);
                            }

                            // If the timeout already fired, it has closed the window and called
                            // ShowMapActivity, so this branch skips the steps to avoid running
                            // them twice.
                            if (!_isLoaded)
                            {
                                _isLoaded = true;
                                FreeControl();
                                StartGenerateGuide();
                            }
                        }
                        else
                        {
                            ShowMapActivity();
                        } 
                    }
                    else
                    {
                        ShowMapActivity();
                    }
                }
                else
                {
                    ShowMapActivity();
                }
            }
            else
            {
                ShowMapActivity();
            }
        }

        /*
         * 推送超时机制，超过3秒后不再等待ui加载
         */
        private async void WaitUiLoaded()
        {
            // SuppressCancellationThrow yields true when Token is cancelled, which ends the wait
            // without closing anything.
            bool result =  await UniTask.DelaySeconds(3, cancellationToken: Token).SuppressCancellationThrow();
            if (Destroyed || result) return;
            if (_isLoaded) return;
            _isLoaded = true;
            // On timeout, closes the push window and the waiting UI and moves the chain on to the
            // map activity.
            AppCore.UI.Close(UIs.WndSpecialuserPush);
            SendNotification("appcmd_close_waiting_ui");
            ShowMapActivity();
        }

        /// <summary>
        /// Picks the first config with SupportDevice 1 on low-performance devices, or 2 otherwise,
        /// and falls back to the first with 0. For example, with the list [0, 2] a high-performance
        /// device gets the 2 entry and a low one gets the 0 entry. It returns null when nothing
        /// matches or the list is empty.
        /// </summary>
        private SpecialPushConfig GetPushData()
        {
            List<SpecialPushConfig> dataList = GetPushDataList();
            if (dataList == null || dataList.Count == 0)
            {
                return null;
            }
        
            if (XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.Low)
            {
                for (int i = 0; i < dataList.Count; i++)
                {
                    if (dataList[i].SupportDevice == 1)
                    {
                        return dataList[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < dataList.Count; i++)
                {
                    if (dataList[i].SupportDevice == 2)
                    {
                        return dataList[i];
                    }
                }
            }
        
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].SupportDevice == 0)
                {
                    return dataList[i];
                }
            }
            return null;
        }
        
        /// <summary>
        /// Reads the global "specialuserPush" config, which in the editor comes from
        /// ConfigPageDataProxy instead. Each list entry's "data" string is parsed into a
        /// SpecialPushConfig, and entries without "data" are skipped. A non-list config or a thrown
        /// exception gives null.
        /// </summary>
        private List<SpecialPushConfig> GetPushDataList()
        {
            Babybus.Uno.BBJsonObject config = AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy)).GetGlobalConfigList("specialuserPush");
            if (Application.isEditor)
            {
                config = AppCore.Facade.GetProxy<ConfigPageDataProxy>(nameof(ConfigPageDataProxy)).GetGlobalConfigList("specialuserPush");
            }

            try
            {
                if (config != null)
                {
                    if (!config.IsDictionary && !config.IsList)
                    {
                        // A config that is neither dictionary nor list is taken as a JSON string
                        // and parsed again.
                        config = Babybus.Uno.BBJson.Deserialize(config.AsString());
                    }

                    if (config != null && config.IsList)
                    {
                        var list = config.AsList();
                        List<SpecialPushConfig> dataList = new List<SpecialPushConfig>();
                        for (int i = 0; i < list.Count; i++)
                        {
                            var dict = list[i].AsDictionary();
                            // A single entry that is not a dictionary discards the whole list.
                            if (dict == null)
                            {
                                return null;
                            }
                        
                            if (dict.ContainsKey("data"))
                            {
                                SpecialPushConfig data = new SpecialPushConfig(Babybus.Uno.BBJson.Deserialize(dict["data"].AsString()));
                                dataList.Add(data);
                            }
                        }

                        return dataList;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            return null;
        }

        //展示地图活动
        private void ShowMapActivity()
        {
            // In the guide states 引导第一课, 引导第二课 and 引导去精灵岛 this method does nothing, so neither
            // FreeControl nor StartGenerateGuide runs here.
            if((_mapGuideProxy.GuideState == StoryMapGuideProxy.GuideType.引导第一课 || _mapGuideProxy.GuideState == StoryMapGuideProxy.GuideType.引导第二课|| _mapGuideProxy.GuideState == StoryMapGuideProxy.GuideType.引导去精灵岛) == false)
            {
                if (_mapProxy.IsOpenAnyUI() == false)
                {
                    SendNotification(StoryMapCmds.SHOW_MAP_ACTIVITY);
                }
                FreeControl();
                StartGenerateGuide();
            }
            else
            {
                //引导开启的活动不能强制关闭
            }
           
        }


        /// <summary>
        /// True when the download proxy reports that none of the map UI addition segments need
        /// updating.
        /// </summary>
        private bool CheckHasMapUIAddition()
        {
            return !_downloadProxy.CheckNeedUpdateSegmentAll(_segmentProxy.GetMapUIAdditionSegments(), false);
        }
        
        /// <summary>
        /// Stores args[0] as the command to send on success. With no segments it succeeds at once.
        /// When DownloadNetworkCheck returns true the download starts directly; NetFlowVerification
        /// is handed over as its callback.
        /// </summary>
        private void CheckMapUIAdditioin(object[] args)
        {
            _successCmd = "";
            if (args != null && args.Length > 0)
            {
                _successCmd = args[0].ToString();
            }

            if (_segment == null || _segment.Length == 0)
            {
                DownloadAddtionSuccess();
                return;
            }
            
            if (_networkStatusProxy.DownloadNetworkCheck(_segment, NetFlowVerification))
            {
                DownloadAddtion();
            }
        }

        private void NetFlowVerification()
        {
            // Sends the total size of _segment with DOWNLOAD_MAP_UI_ADDITION, so the verification
            // dialog can send that notice back to start the download.
            long size = _downloadProxy.GetSegmentSize(_segment);
            AppCore.Facade.SendNotification("appcmd_open_download_verification", StoryMapPopupCmds.DOWNLOAD_MAP_UI_ADDITION, size);
        }

        private void DownloadAddtion()
        {
            // DownloadAddtionSuccess is the completion callback, which sends the stored command.
            _globalEventProxy.DownloadSegment(_segment, DownloadAddtionSuccess);
        }
        
        private void DownloadAddtionSuccess()
        {
            if (!string.IsNullOrEmpty(_successCmd))
            {
                SendNotification(_successCmd);
            }

            // Cleared after sending, so a second completion, such as a
            // DOWNLOAD_MAP_UI_ADDITION_FINISH notice, sends nothing.
            _successCmd = "";
        }
    }
}
