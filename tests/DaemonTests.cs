/*
 * Tests the daemon's channel start and the cross-scene loading view by driving the engine loop by
 * hand: Host.Program.Await runs phase tasks to completion and EngineLoop steps frames. The tests
 * share global engine state, so test parallelisation is turned off for the assembly.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class DaemonTests
    {
        [Fact]
        public void DaemonStartOpensTheDaemonChannelOnce()
        {
            Host.Program.StartDaemon();
            var caster = Daemon.DGlobal.Caster;
            Assert.Equal("Daemon", caster.Name);
            Assert.Same(XPI.Cast.Get("Daemon", false), caster);

            // A second Init must keep the channel the start already opened, not replace it.
            Daemon.DGlobal.Init();
            Assert.Same(caster, Daemon.DGlobal.Caster);
        }

        static GameObject ShowLoading(CrossLoading.LoadingAnimation animation)
        {
            Host.Program.Await(animation.CurrentToLoadingPhase());
            Host.Program.Await(animation.LoadingPhaseComplete());
            // Find returns the first object with this name, so each test destroys its view before
            // ending.
            return GameObject.Find("__Loading__(Clone)");
        }

        [Fact]
        public void LoadingViewShowsDayOrNightAndSpinsItsCentre()
        {
            var view = ShowLoading(new CrossLoading.LoadingAnimation());
            var panel = view.transform.GetChild(0);
            var hour = DateTime.Now.Hour;
            // Example: at hour 5 or 18 isDay is false and the night nodes must be active; at hour
            // 6 or 17 the day nodes are.
            var isDay = hour >= 6 && hour < 18;
            foreach (var path in new[] { "白天", "中心节点/巴士车节点/白天阴影", "中心节点/奇奇节点/白天阴影" })
            {
                Assert.Equal(isDay, panel.Find(path).gameObject.activeSelf);
            }
            foreach (var path in new[] { "夜晚", "中心节点/巴士车节点/夜晚阴影", "中心节点/奇奇节点/夜晚阴影" })
            {
                Assert.Equal(!isDay, panel.Find(path).gameObject.activeSelf);
            }

            var centre = panel.Find("中心节点");
            var before = centre.rotation;
            EngineLoop.Run(9, Host.Program.FrameTime);
            // Nine frames at the program's frame time must turn the centre by 30 degrees, give or
            // take one.
            Assert.Equal(30f, Quaternion.Angle(before, centre.rotation), 1);
            UnityEngine.Object.Destroy(view);
            // Destroy takes effect at the end of the frame, so one step is needed before the view
            // is really gone.
            EngineLoop.Step();
        }

        [Fact]
        public void TargetPhaseCompleteClosesTheLoadingView()
        {
            XPI.TempData.SetBool("subpackageHasVideo", false, true);
            var animation = new CrossLoading.LoadingAnimation();
            var view = ShowLoading(animation);
            Host.Program.Await(animation.LoadingToTargetPhase());
            Host.Program.Await(animation.TargetPhaseComplete());
            EngineLoop.Step();
            // A destroyed engine object compares as false, which is how the closed view is
            // detected.
            Assert.False(view);
        }

        [Fact]
        public void WithAVideoTheFirstVideoStartClosesTheView()
        {
            XPI.TempData.SetBool("subpackageHasVideo", true, true);
            var animation = new CrossLoading.LoadingAnimation();
            var view = ShowLoading(animation);
            Host.Program.Await(animation.LoadingToTargetPhase());
            Host.Program.Await(animation.TargetPhaseComplete());
            EngineLoop.Step();
            Assert.True(view);

            XPI.Cast.Default.Send("video_start_play");
            EngineLoop.Step();
            Assert.False(view);

            // A view that has only reached the loading phase must stay open when a later video
            // start arrives.
            var next = ShowLoading(new CrossLoading.LoadingAnimation());
            XPI.Cast.Default.Send("video_start_play");
            EngineLoop.Step();
            Assert.True(next);
            UnityEngine.Object.Destroy(next);
            EngineLoop.Step();
        }
    }
}
