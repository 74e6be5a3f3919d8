/*
 * Builds a debug cheat panel when the mediator is registered, putting buttons and text fields into
 * two cheat groups. Their callbacks flip persisted flags in AppCore.DataSave, change
 * Time.timeScale, probe disk space and audio state, log device and account info, and edit lesson,
 * wrong-word and sprite data. OnRegistered fetches the common-data and global-event proxies and
 * creates the SegmentDownloadWidget, and most handlers depend on these. The text fields only write
 * into _lessonId and _wrongWord, and the matching buttons read those fields later. The sprite and
 * test-segment downloads share the one widget: each calls Init with its own completion callback
 * and then sends the segment download notification.
 */
using Cysharp.Threading.Tasks;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using XPI;
using static XPI.Cheat;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.StoryMap;
using Babybus.Uno;
using UnityEngine;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter
{
    public class ChinesecharacterCheatBlock : BlockMediator
    {
        /// <summary>
        /// Mediator name handed to the base constructor.
        /// </summary>
        public const string NAME = "TestSpriteBattleBlock";

        private StorageCommonDataProxy _commonDataProxy;
        private GlobalEventProxy _globalEventProxy;
        private SegmentDownloadWidget _downloadWidget;

        /// <summary>
        /// Lesson number typed into the lesson field. OnRegistered seeds it to 1, and a non-numeric
        /// entry makes int.TryParse set it to 0.
        /// </summary>
        private int _lessonId;
        /// <summary>
        /// Text typed into the wrong-word field. It stays null until the field's callback first
        /// runs, and AddWrongWord reads it only when its button is pressed.
        /// </summary>
        private string _wrongWord;
        private string _verifyPassword;
        private string _shareBlockGuid;

        private int _rate = 16;

        public ChinesecharacterCheatBlock() : base(NAME, null)
        {

        }

        /// <summary>
        /// Returns null because this block listens to no notifications, so HandleNotices is left
        /// empty.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
            
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        protected override void OnRegistered()
        {
            ICheatGroup groupMain = XPI.Cheat.GetGroup("主测试组");
            groupMain.AddCheat(Entry.Button("设置VIP", SetVip));
            groupMain.AddCheat(Entry.Button("分龄环境", SetNetworkState));
            groupMain.AddCheat(Entry.Button("分龄阅读vip检测", SetIgnoreVipCheck));
            groupMain.AddCheat(Entry.Button("剩余空间", CharacterVideo));

            // The TestLoadCatalog toggle is added only when running in the editor, so on devices
            // this panel offers no way to flip it.
            if (XPI.Sys.Info.IsEditor)
            {
                groupMain.AddCheat(Entry.Button("忽略catalog", StartCaster));
            }
            
            groupMain.AddCheat(Entry.Button("休息测试", RestTest));

            groupMain.AddCheat(Entry.Button("返回地图", OpenMap));

            // Seeded before the field is built so the field starts with the text "1". The callback
            // then keeps _lessonId in step with whatever is typed.
            _lessonId = 1;
            groupMain.AddCheat(Entry.StringField("课程号输入", _lessonId.ToString(), (lesson) => { int.TryParse(lesson, out _lessonId); }));
            groupMain.AddCheat(Entry.Button("解锁课程", ShowCheatView));
            groupMain.AddCheat(Entry.StringField("输入错字", _wrongWord, (word) => { _wrongWord = word; }));
            groupMain.AddCheat(Entry.Button("添加错字", AddWrongWord));
            groupMain.AddCheat(Entry.Button("解锁精灵", UnlockAllSprite));
            
            groupMain.AddCheat(Entry.Button("下载Ztest资源", DownloadZtest));
            groupMain.AddCheat(Entry.Button("进入Ztest场景", EnterZtest));


            groupMain.AddCheat(Entry.Button("宝宝信息", DebugBabyInfo));


            // Each speed button passes a fixed factor to SetTimeScale, and the pause entry passes
            // 0.
            groupMain.AddCheat(Entry.Button("3倍速", () =>
            {
                SetTimeScale(3);
            }));
            groupMain.AddCheat(Entry.Button("2倍速", () =>
            {
                SetTimeScale(2);
            }));
            groupMain.AddCheat(Entry.Button("1倍速", () =>
            {
                SetTimeScale(1);
            }));
            groupMain.AddCheat(Entry.Button("暂停", () =>
            {
                SetTimeScale(0);
            }));
            groupMain.AddCheat(Entry.Button("登录", OpenLogin));
            groupMain.AddCheat(Entry.Button("音频引擎信息", PrintAudioSettings));
            groupMain.AddCheat(Entry.Button("强制激活音频", ResetAudioSettings));
            groupMain.AddCheat(Entry.Button("允许多指", () => { XPI.Log.Info("作弊开启多指", Color.green); Input.multiTouchEnabled = true; }));
            groupMain.AddCheat(Entry.Button("禁止多指", () => { XPI.Log.Info("作弊禁止多指", Color.green); Input.multiTouchEnabled = false; }));

            ICheatGroup groupDialog = XPI.Cheat.GetGroup("弹窗测试");
            groupDialog.AddCheat(Entry.Button("vip-跳字", () => { AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.识字表_跳字); }));
            groupDialog.AddCheat(Entry.Button("分享奖励测试", () => { AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.Main.UIs.WndShareResult, 2, null).AsVoid(); }));
            groupDialog.AddCheat(Entry.Button("显示续费弹窗", ShowRenewVIP));
            groupDialog.AddCheat(Entry.Button("显示首充弹窗", () => { AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.Main.UIs.WndSuperVip, "storymapcmds_open_member_center"); }));

            groupMain.AddCheat(Entry.Button("展示首课奖状", (() => 
            {
                // The StoryMapProxy lookup happens when the button is clicked, not at
                // registration. Award index 0 and the proxy's PlayerInfoWidget are sent with the
                // notice.
                SendNotification("awardencouragementcmds_show_award_encouragement", 0, AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy").PlayerInfoWidget);
            })));

            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _globalEventProxy = AppCore.Facade.GetProxy<GlobalEventProxy>(GlobalEventProxy.NAME);

            // Parents the widget under GlobalEventProxy.dontDestoryObj. That GameObject must
            // already be set when this block registers, or the .transform access throws.
            _downloadWidget = AddWidget<SegmentDownloadWidget>(_globalEventProxy.dontDestoryObj.transform);
        }

        /// <summary>
        /// Samples AudioSettings.dspTime, waits 500 ms and logs the change. A difference near 0.5
        /// shows the audio clock advancing, and one near 0 shows it standing still. It also logs
        /// the mobile output-started and mute states.
        /// </summary>
        private async void PrintAudioSettings()
        {
            var t = AudioSettings.dspTime;
            await UniTask.Delay(500);
            XPI.Log.Info("dspTime: " + AudioSettings.dspTime + " 0.5秒变化: " + (AudioSettings.dspTime - t));
            XPI.Log.Info("audioOutputStarted: " + AudioSettings.Mobile.audioOutputStarted);
            
            XPI.Log.Info("muteState: " + AudioSettings.Mobile.muteState);
        }

        private void ResetAudioSettings()
        {
            // Reinitialises the audio system with the configuration it already has.
            var config = AudioSettings.GetConfiguration();
            AudioSettings.Reset(config);
            XPI.Log.Info("重置音频引擎");
        }

        void RestTest()
        {
            // Sets the baby's Duration to 1 and CustomRestDuration to 10, then has GameProxy
            // rebuild its rest time from these values with false as the argument.
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            var babyInfo = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            babyInfo.Duration = 1;
            babyInfo.CustomRestDuration = 10;
            gameProxy.InitRestTime(false);
        }

        void SetNetworkState()
        {
            // Inverts the persisted NetWorkState flag. The log shows true as the production line
            // and false as the test line.
            var state = !AppCore.DataSave.BoolValue["NetWorkState"];
            AppCore.DataSave.BoolValue["NetWorkState"] = state;
            XPI.Log.Info($"bblog 当前分龄阅读环境：{(state ? "正式线" : "测试线")}", Color.red);
        }

        void SetIgnoreVipCheck()
        {
            // Inverts the SetIgnoreAlbumIDCheck flag, which is logged as whether the VIP backend
            // check is ignored.
            var state = !AppCore.DataSave.BoolValue["SetIgnoreAlbumIDCheck"];
            AppCore.DataSave.BoolValue["SetIgnoreAlbumIDCheck"] = state;
            XPI.Log.Info($"bblog 当前分龄阅读 是否忽视vip后台检测：{(state ? "忽视" : "不忽视")}", Color.red);
        }

        void CharacterVideo()
        {
            // Wraps three disk-space probes in their own named Stopwatch using blocks: ten
            // protocol calls via RunTens, one read of XPI.Sys.Info.FreeDiskSpace, and ten
            // physical-size calls via RunTens2.
            using (Stopwatch w = new Stopwatch("检测10次磁盘空间"))
            {
                RunTens();
            }
            using (Stopwatch w = new Stopwatch("检测1次磁盘空间2"))
            {
                long free2 = XPI.Sys.Info.FreeDiskSpace;
                XPI.Log.Info("bblog 磁盘空间2：" + free2.ToString());
            }
            using (Stopwatch w = new Stopwatch("检测10次磁盘空间3"))
            {
                RunTens2();
            }
        }

        /// <summary>
        /// Calls GetDiskSpace ten times but logs only the last result.
        /// </summary>
        void RunTens()
        {
            int free = 0;
            for (int i = 0; i < 10; i++)
            {
                free = GetDiskSpace();
            }
            XPI.Log.Info("bblog 磁盘空间：" + free.ToString());
        }
        
        /// <summary>
        /// Converts the byte count returned by the native route into units of 1,000,000 bytes. For
        /// example, a reply of "2500000000" gives 2500. An unparsable reply is taken as
        /// 10,000,000,000 bytes, giving 10000, and a failed call returns 10000 directly.
        /// </summary>
        int GetDiskSpace() {
            var (success, data) = XPI.Request.OpenProtocol("util/getSDAvailableSizeByte", null);
            if(success) {
                XPI.Log.Info("util/getSDAvailableSizeByt: " + data.AsString());
                if(!long.TryParse(data.AsString(), out var space)) {
                    space = 10000000000;//默认十G, 只有解析失败时才会返回 
                }
                // The division is done in long before the int cast, and Mathf.Max turns any
                // negative result into 0.
                return Mathf.Max(0, (int)(space / 1000000));
            }
            return 10000;//默认十G
        }
        
        void RunTens2()
        {
            int free = 0;
            for (int i = 0; i < 10; i++)
            {
                free = GetPhysicalDiskSpace();
            }
            XPI.Log.Info("bblog 磁盘空间3：" + free.ToString());
        }

        /// <summary>
        /// Uses the same conversion and fallbacks as GetDiskSpace, but for the physical-size route.
        /// A failed call also logs an error before returning 10000.
        /// </summary>
        int GetPhysicalDiskSpace() {
            var (success, data) = XPI.Request.OpenProtocol("util/getSDPhysicalAvailableSizeByte", null);
            if(success) {
                XPI.Log.Info("util/getSDPhysicalAvailableSizeByte: " + data.AsString());
                if(!long.TryParse(data.AsString(), out var space)) {
                    space = 10000000000;//默认十G, 只有解析失败时才会返回 
                }
                return Mathf.Max(0, (int)(space / 1000000));
            } else
            {
                XPI.Log.Error("路由获取失败：getSDPhysicalAvailableSizeByte");
            }

            return 10000;//默认十G
        }

        void StartCaster()
        {
            // Inverts the persisted TestLoadCatalog flag and logs the new value.
            var state = !AppCore.DataSave.BoolValue["TestLoadCatalog"];
            AppCore.DataSave.BoolValue["TestLoadCatalog"] = state;
            XPI.Log.Info("bblog 主工程资源是否加载catalog：" + state, Color.red);
        }

        void SetVip()
        {
            // Inverts the persisted TestVip flag, which is logged as whether VIP status is forced.
            var state = !AppCore.DataSave.BoolValue["TestVip"];
            AppCore.DataSave.BoolValue["TestVip"] = state;
            XPI.Log.Info("bblog 是否强制vip状态：" + state, Color.red);
        }

        void DebugBabyInfo()
        {
            XPI.Log.Info("bblog 当前课程号：" + _commonDataProxy.CurrentLessonId.ToString());
            
            // An empty or missing HomelandSaltId in PlayerPrefs makes the method fall back to
            // asking the native side for the salt.
            string salt = UnityEngine.PlayerPrefs.GetString("HomelandSaltId", "");
             if(string.IsNullOrEmpty(salt))
             {
                 GetSaltId();
             }
             else
             {
                 XPI.Log.Info("salt: " + salt, Color.green);
             }

            var babyInfo = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            XPI.Log.Info("bblog 账号是否登录：" + gameProxy.IsLoginAccount() + " -宝宝是否登录 " + gameProxy.IsLoginBaby());
            XPI.Log.Info("bblog 宝宝信息：" + BBJson.Serialize(babyInfo));
            PrintSupportedFormat();
        }

        /// <summary>
        /// Asks the native base/getSharedPreferences route for the value under the key "mango".
        /// Only a successful call logs anything, and the try/catch keeps a throwing AsString from
        /// escaping the button handler.
        /// </summary>
        void GetSaltId()
        {
            var data = new Dictionary<string, string>() { { "key", "mango" } };
            var (success, value) = XPI.Request.OpenProtocol("base/getSharedPreferences", data);
            if (success)
            {
                try
                {
                    XPI.Log.Info("salt: " + value.AsString(),Color.green);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }

        void PrintSupportedFormat()
        {
            var proxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            bool supportWhite = proxy.CameraCanOpen();
            XPI.Log.Info("相机是否可以打开：" + supportWhite);
            XPI.Log.Info("开始输出哪些格式可用");
            var support = SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBInt);
            XPI.Log.Info("格式：RenderTextureFormat.ARGBInt - " + support, support ? Color.green : Color.red);
            support = SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBFloat);
            XPI.Log.Info("格式：RenderTextureFormat.ARGBFloat - " + support, support ? Color.green : Color.red);
            XPI.Log.Info("检测完成");

            string str = SystemInfo.graphicsDeviceName;
            XPI.Log.Info("bblog 系统:-" + str);
            // systemMemorySize is reported in MB, so dividing by 1024 gives whole GB, truncated.
            // For example, 3800 gives 3.
            long memoryGB = SystemInfo.systemMemorySize / 1024;
            XPI.Log.Info("内存大小：" + SystemInfo.systemMemorySize + " --- " + memoryGB);
        }

        /// <summary>
        /// Adds the upper-cased ID of every SpriteData row to the stored sprite list and saves once
        /// after the loop. It then downloads the segments for all stored sprites.
        /// </summary>
        void UnlockAllSprite()
        {
            IReadOnlyList<SpriteData> spriteDatas = Finder.All<SpriteData>();
            for (int i = 0; i < spriteDatas.Count; i++)
            {
                _commonDataProxy.AddSprite(spriteDatas[i].ID.ToUpper());
            }
            _commonDataProxy.Save();
            DownloadAllSprite();
        }
        
        public void EnterZtest()
        {
            var segment = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            string[] assets = new List<string>() { "ztest", "homelandswimminggame" }.ToArray();
            // Loads the ztest scene from the Main project together with the ztest and
            // homelandswimminggame segments. Both outcomes are only logged.
            segment.LoadScene("ztest.seg/ztest.unity", assets, ProjectID.Main, successAction: () =>
            {
                XPI.Log.Info("ztest场景加载成功");

            }, failAction: () =>
            {
                XPI.Log.Info("ztest加载失败");
            });
        }

        private void DownloadZtest()
        {
            string[] segments = new List<string>() { "ztest", "homelandswimminggame" }.ToArray();
            // The widget gets the same two segment names and DownloadAgeReadingComplete before the
            // download notification is sent.
            _downloadWidget.Init(segments, null, null, DownloadAgeReadingComplete);

            SendNotification("segmentdownloadmanagecmds_download_segment", segments);
        }

        /// <summary>
        /// Receives null on success and the failure otherwise, and only logs the outcome.
        /// </summary>
        void DownloadAgeReadingComplete(Exception exception)
        {
            if (exception == null)
            {
                XPI.Log.Info(" ========   分龄阅读下载完成   ==========",Color.red);
            }
            else
            {
                XPI.Log.Error(" ========  分龄阅读失败   ==========");
            }
        }

        void DownloadAllSprite()
        {
            // Maps every stored sprite to its segment name through SegmentProxy, then downloads
            // those segments through the shared widget.
            var segments = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy").GetSpriteSegmentNames(_commonDataProxy.GetAllSprite());
            _downloadWidget.Init(segments.ToArray(), null, null, DownloadComplete);

            SendNotification("segmentdownloadmanagecmds_download_segment", segments.ToArray());
        }

        void DownloadComplete(Exception exception)
        {
            if (exception == null)
            {
                XPI.Log.Info(" ========   精灵下载完成   ==========", Color.red);
            }
            else
            {
                XPI.Log.Error(" ========   精灵下载失败   ==========");
            }
        }

        void SetTimeScale(float scale)
        {
            Time.timeScale = scale;
            XPI.Log.Info(string.Format("作弊修改游戏速度{0}", scale),Color.blue);
            // Besides setting Time.timeScale, broadcasts the new scale so other listeners can
            // react to the change.
            SendNotification("appcmd_cheat_change_time_scale", new object[] { scale });
        }

        void OpenMap()
        {
            SendNotification("appcmd_open_map");
        }

        void ShowCheatView()
        {
            GameProxy proxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // When the typed lesson is lower than the current one, a logged-in baby is refused and
            // nothing changes. Otherwise currentLessonID is written directly, bypassing
            // SetLessonId, then saved, and the map reopens. For example, with current lesson 5,
            // input 3 and no baby logged in, the current lesson becomes 3.
            if (_commonDataProxy.CurrentLessonId > _lessonId)
            {
                if (proxy.IsLoginBaby())
                {
                    XPI.Log.Info("小于当前课程", Color.red);
                    return;
                }
                else
                {
                    _commonDataProxy.CommonData.currentLessonID = _lessonId;
                    _commonDataProxy.Save();
                    SendNotification("appcmd_open_map");
                    return;
                }
            }
            // Equal or higher lessons go through SetLessonId, followed by a request to send game
            // data and a return to the map.
            _commonDataProxy.SetLessonId(_lessonId);
            SendNotification("nativeloginmanagercmds_check_send_game_data");
            SendNotification("appcmd_open_map");
        }

        void AddWrongWord()
        {
            var commondataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            var learningDataProxy = AppCore.Facade.GetProxy<StorageLearningDataProxy>("StorageLearningDataProxy");
            // Only characters already learned can be recorded as wrong. Any other input shows a
            // toast and leaves the learning data untouched.
            if (!commondataProxy.IsLearnedWord(_wrongWord))
            {
                SendNotification("appcmd_skip_show_toast", _wrongWord + " 不在已学字里面");
                return;
            }
            learningDataProxy.SetCourseWrongWord(_wrongWord);
        }

        void OpenLogin()
        {
            // Opens the login flow, passing the parent-center account source as a string.
            SendNotification("appcmd_open_login", LoginSource.家长中心账户中心.ToString());
        }

        void InitShare(ShareType type)
        {
            SendNotification("shareinformationcmds_init_share", type);
        }

        void Share(LoginSource source)
        {
            SendNotification("shareinformationcmds_share_information", source);
        }

        void ShowRenewVIP()
        {
            AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.Main.UIs.WndRenewVip, "storymapcmds_open_member_center");
        }
    }
}
