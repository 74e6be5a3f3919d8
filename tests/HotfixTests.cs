using System;
using System.IO;
using Hotfix;
using Hotfix.ChineseCharacter;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The hot-fix domain started once for this test process, as the platform starts it once a
    /// session (its task loop does not start again after a teardown).
    /// </summary>
    static class Domain
    {
        static bool _started;

        public static void Start()
        {
            // Each test may run on another thread: the program's awaits resume on the frame loop.
            EngineLoop.InstallSynchronizationContext();
            if (_started)
            {
                return;
            }
            _started = true;
            EngineLoop.DataFolder = Path.Combine(Path.GetTempPath(), "hotfix-tests-" + Guid.NewGuid().ToString("N"));
            Host.Program.Setup();
            Host.Program.StartDaemon();
            Host.Program.StartHotfix("chinesecharacter", null);
            Open("trainmodule.seg/trainmodule.unity");
        }

        /// <summary>Opens the scene and runs frames until its views are up.</summary>
        public static void Open(string key)
        {
            Assert.True(Host.Program.OpenScene(key), key);
            Host.Program.RunFrames(30);
        }

        /// <summary>Runs the action and a few frames, and answers what the program logged meanwhile.</summary>
        public static string Logged(Action action, int frames = 15)
        {
            var before = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
                Host.Program.RunFrames(frames);
            }
            finally
            {
                Console.SetOut(before);
            }
            return log.ToString();
        }
    }

    public class HotfixTests
    {
        [Fact]
        public void StartRegistersEverySceneAndRuns()
        {
            Domain.Start();
            Assert.Equal(HotfixStatus.Running, HotfixStartup.Status);
            foreach (var key in AppScenes.All.Keys)
            {
                Assert.True(ILRuntime.Redstone.ILRSSceneLauncher.Has(key), key);
            }
            foreach (var key in AppScenes.Manual.Keys)
            {
                Assert.True(ILRuntime.Redstone.ILRSSceneLauncher.Has(key), key);
            }
            Assert.NotNull(AppCore.Facade);
        }

        [Fact]
        public void CheckRedirectEntryAnswersNullWithoutARedirect()
        {
            Domain.Start();
            var redirect = Host.Program.Await(HotfixStartup.CheckRedirectEntry("welcome/welcome.unity"));
            Assert.Null(redirect);
        }

        public static TheoryData<string, object[], string> GlobalCommands => new TheoryData<string, object[], string>
        {
            { "appcmd_open_parent_center", new object[0], "UI_Wnd_ParentCenterView" },
            { "appcmd_open_verification", new object[] { "awardwallcmds_head_click_change_baby" }, "UI_Wnd_VerificationView" },
            { "appcmd_reopen_verification", new object[] { "awardwallcmds_head_click_change_baby" }, "UI_Wnd_VerificationView" },
            { "appcmd_open_change_verify_password", new object[] { Hotfix.ChineseCharacter.ParentCenter.ChangePasswordWindowType.修改密码, "appcmd_reopen_download_verification", "appcmd_change_verify_password_fail" }, "UI_Wnd_ChangeVerifyPasswordView" },
            { "appcmd_save_verify_password", new object[] { "1234" }, "protocol util/showToast" },
            { "appcmd_open_download_verification", new object[] { "storymapcmds_course_plan_verify", 1024L }, "UI_Wnd_DownloadVcView" },
            { "appcmd_reopen_download_verification", new object[] { "storymapcmds_course_plan_verify", 1024L }, "UI_Wnd_DownloadVcView" },
            { "appcmd_open_waiting_ui", new object[0], "UI_Wnd_NativeWaitingView" },
            { "appcmd_open_login", new object[] { LoginSource.家长中心账户中心.ToString() }, "UI_Wnd_NativeWaitingView" },
            { "appcmd_corvert_old_version_data", new object[0], "游客转换拆字表版本数据" },
            { "appcmd_show_message_tip", new object[] { "", "tip", "", true, "ok", 42f }, "UI_Wnd_MessageTipView" },
            { "appcmd_show_multi_choice_message_tip", new object[] { "", "tip" }, "UI_Wnd_MessageTipMultiChoiceTypeView" },
            { "appcmd_open_vip_window", new object[] { MemberSource.VIP中心 }, "UI_Wnd_VipWindowView" },
            { "appcmd_show_simple_tip", new object[] { SimpleTipType.无网络提示 }, "UI_Wnd_SimpleTipView" },
            { "appcmd_skip_show_toast", new object[] { "toast" }, "protocol util/showToast" },
            { "appcmd_send_active_scene", new object[] { ActiveSceneType.学习阶段 }, "ActivateView 学习阶段" },
            { "appcmd_open_link", new object[] { LoginSource.续费, "babybus://renew" }, "protocol babybus://renew" },
            { "appcmd_show_download_fail_tip", new object[0], "下载失败" },
            { "appcmd_tv_not_support_tip", new object[0], "UI_Wnd_TvQrCodeViewView" },
            { "appcmd_open_enable_full_mode", new object[0], "UI_Wnd_EnableFullModeView" },
            { "appcmd_show_simple_toast", new object[] { "toast" }, "UI_Wnd_SimpleToastView" },
        };

        /// <summary>The commands that lead to the story map: the map scene opens (its path is
        /// authored in the engine scene, so the map's own checkpoints are not checked).</summary>
        [Theory]
        [InlineData("appcmd_open_map", new object[0])]
        [InlineData("appcmd_load_map", new object[] { 1 })]
        [InlineData("appcmd_unlock_map_loading", new object[] { 1 })]
        [InlineData("appcmd_open_character_using", new object[] { 1 })]
        public void MapCommandOpensTheStoryMap(string notification, object[] args)
        {
            Domain.Start();
            Domain.Open("trainmodule.seg/trainmodule.unity");
            var log = Domain.Logged(() => AppCore.Facade.SendNotification(notification, args), 60);
            Assert.Contains("to storymap01/storymap01.unity", log);
            Assert.Equal("StoryMap01", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        /// <summary>The lesson's game (开礼物1) is a segment that nothing has downloaded here, so the
        /// exercise falls back to the story map.</summary>
        [Fact]
        public void OpenExerciseWithoutItsSegmentFallsBackToTheMap()
        {
            Domain.Start();
            Domain.Open("trainmodule.seg/trainmodule.unity");
            var log = Domain.Logged(() => AppCore.Facade.SendNotification("appcmd_open_exercise", 1), 60);
            Assert.Contains("dev加载新字巩固:开礼物1", log);
            Assert.Contains("新字巩固加载失败", log);
            Assert.Equal("StoryMap01", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        /// <summary>Each global command, sent as its button sends it, opens its window or does its
        /// work (effect: what it shows or asks of the platform).</summary>
        [Theory]
        [MemberData(nameof(GlobalCommands))]
        public void GlobalCommandRuns(string notification, object[] args, string effect)
        {
            Domain.Start();
            Assert.True(AppCore.Facade.HasCommand(notification));
            var uncaught = Host.Program.CountUncaught();
            var log = Domain.Logged(() => AppCore.Facade.SendNotification(notification, args));
            Assert.Equal(uncaught, Host.Program.CountUncaught());
            Assert.DoesNotContain("[Exception]", log);
            Assert.Contains(effect, log);
        }
    }
}
