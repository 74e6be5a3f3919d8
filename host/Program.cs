// The host's part, as the absent engine player and platform do it: it drives the stand-in engine's
// frame loop, starts the daemon and the hot-fix assemblies by name, opens a scene by its key through
// the platform's scene switch, clicks objects, and tears the hot-fix domain down.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Babybus.Uno;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public const float FrameTime = 1f / 30f;
        public const string DefaultScene = "welcome/welcome.unity";
        const string Usage = "usage: Host [scene-key] [--frames N] [--click FRAME:PATH]... [--tree] [--sub-app ID]\n" +
            "            [--option KEY=JSON]... [--data DIR] [--resources DIR] [--no-hotfix] [--loading [--video]]";

        public static int Main(string[] args)
        {
            var frames = 90;
            var loading = false;
            var video = false;
            var tree = false;
            var hotfix = true;
            var opened = true;
            string scene = null;
            var subAppId = "chinesecharacter";
            var options = new Dictionary<string, BBJsonObject>();
            var clicks = new List<(int frame, string path)>();
            for (var i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--frames":
                        frames = int.Parse(args[++i]);
                        break;
                    case "--click":
                        var click = args[++i].Split(':', 2);
                        clicks.Add((int.Parse(click[0]), click[1]));
                        break;
                    case "--tree":
                        tree = true;
                        break;
                    case "--sub-app":
                        subAppId = args[++i];
                        break;
                    case "--option":
                        var option = args[++i].Split('=', 2);
                        options[option[0]] = BBJson.Deserialize(option[1]);
                        break;
                    case "--data":
                        EngineLoop.DataFolder = Path.GetFullPath(args[++i]);
                        break;
                    case "--resources":
                        EngineLoop.ResourceFolder = Path.GetFullPath(args[++i]);
                        break;
                    case "--no-hotfix":
                        hotfix = false;
                        break;
                    case "--loading":
                        loading = true;
                        break;
                    case "--video":
                        video = true;
                        break;
                    default:
                        if (args[i].StartsWith("--") || scene != null)
                        {
                            Console.Error.WriteLine($"unknown option {args[i]}\n{Usage}");
                            return 2;
                        }
                        scene = args[i];
                        break;
                }
            }

            Setup();
            StartDaemon();
            if (loading)
            {
                PlayLoading(frames, video, tree);
            }
            else if (hotfix)
            {
                StartHotfix(subAppId, options);
                opened = OpenScene(scene ?? DefaultScene);
                RunFrames(frames, clicks);
                if (tree)
                {
                    Console.Out.Write(EngineLoop.DumpTree());
                }
                StopHotfix();
            }
            else
            {
                RunFrames(frames, clicks);
            }
            var uncaught = CountUncaught();
            if (uncaught > 0 || !opened)
            {
                Console.Error.WriteLine($"{uncaught} exception(s) from the program's code" + (opened ? "" : "; the scene did not open"));
                return 1;
            }
            return 0;
        }

        /// <summary>The engine's main thread and the folders the stand-ins read: resources ship with the
        /// hot-fix code (001_HotfixChineseCharacter/assets, above the program or the working folder) unless a folder is given.</summary>
        public static void Setup()
        {
            EngineLoop.InstallSynchronizationContext();
            if (string.IsNullOrEmpty(EngineLoop.ResourceFolder))
            {
                foreach (var start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
                {
                    for (var dir = new DirectoryInfo(start); dir != null && string.IsNullOrEmpty(EngineLoop.ResourceFolder); dir = dir.Parent)
                    {
                        var assets = Path.Combine(dir.FullName, "001_HotfixChineseCharacter", "assets");
                        if (Directory.Exists(assets))
                        {
                            EngineLoop.ResourceFolder = assets;
                        }
                    }
                }
            }
        }

        /// <summary>Invokes the daemon assembly's private DaemonStartup.Run by name, as the platform does.</summary>
        public static void StartDaemon()
        {
            Invoke(Type.GetType("DaemonStartup, Daemon", true), "Run");
        }

        sealed class DomainShell : Babybus.Evo.ScriptEngine.IDomainShell
        {
        }

        /// <summary>Hands the domain its shell and caster channel, as the platform does, then calls
        /// HotfixStartup.Run(subAppID, launchOptions).</summary>
        public static void StartHotfix(string subAppId, IDictionary<string, BBJsonObject> launchOptions)
        {
            var tunnel = typeof(ILRuntime.Redstone.ILRSTunnel);
            tunnel.GetProperty("Domain").SetValue(null, new DomainShell());
            tunnel.GetProperty("Caster").SetValue(null, XPI.Cast.Get(subAppId, true));
            EngineLoop.Safe(() => HotfixStartup.Run(subAppId, launchOptions));
        }

        /// <summary>Opens a scene by its key as the platform's scene switch does, after asking
        /// HotfixStartup.CheckRedirectEntry whether the program redirects it.</summary>
        public static bool OpenScene(string key)
        {
            var redirect = Await(HotfixStartup.CheckRedirectEntry(key));
            var from = XPI.Scene.LoadFrom.Bundle;
            var tag = XPI.Scene.Tag.None;
            if (redirect != null)
            {
                key = (string)redirect[0];
                from = (XPI.Scene.LoadFrom)redirect[1];
                tag = redirect.Length > 2 ? (XPI.Scene.Tag)redirect[2] : tag;
            }
            Debug.Log($"[Host] open scene {key}");
            return Await(XPI.Scene.DirectSwitch(key, from, tag));
        }

        /// <summary>Runs frames, clicking the object at each given path at its frame.</summary>
        public static void RunFrames(int frames, IList<(int frame, string path)> clicks = null)
        {
            for (var i = 0; i < frames; i++)
            {
                foreach (var (frame, path) in clicks ?? Array.Empty<(int, string)>())
                {
                    if (frame == i)
                    {
                        Click(path);
                    }
                }
                EngineLoop.Step(FrameTime);
            }
        }

        /// <summary>Clicks the active object at the path ("Root/Child/Button"), as a finger tap does.</summary>
        public static bool Click(string path)
        {
            var target = GameObject.Find(path);
            Debug.Log($"[Host] click {path}" + (target ? "" : ": no such active object"));
            if (target)
            {
                EngineLoop.Click(target);
            }
            return target;
        }

        /// <summary>Broadcasts SubAppSystem.PrepareUnload on the domain's channel, then calls HotfixStartup.Cleanup().</summary>
        public static void StopHotfix()
        {
            ILRuntime.Redstone.ILRSTunnel.Caster.Send("SubAppSystem.PrepareUnload");
            EngineLoop.Step(FrameTime);
            EngineLoop.Safe(HotfixStartup.Cleanup);
            EngineLoop.Step(FrameTime);
        }

        /// <summary>The exceptions from the program's code that reached the engine, once the faults of
        /// tasks that nothing awaited have been collected and reported.</summary>
        public static int CountUncaught()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            return EngineLoop.UncaughtExceptions.Count;
        }

        static object Invoke(Type type, string method, params object[] args)
        {
            var call = type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
            try
            {
                return call.Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                EngineLoop.ReportException(e.InnerException);
                return null;
            }
        }

        /// <summary>Runs the cross-loading screen through its four phases, as the platform's scene
        /// switch does, with the frames split between the loading and the target scene.</summary>
        public static void PlayLoading(int frames, bool subpackageHasVideo, bool printTree)
        {
            XPI.TempData.SetBool("subpackageHasVideo", subpackageHasVideo, true);
            var animation = new CrossLoading.LoadingAnimation();
            Await(animation.CurrentToLoadingPhase());
            Await(animation.LoadingPhaseComplete());
            EngineLoop.Run(frames / 2, FrameTime);
            if (printTree)
            {
                Console.Out.Write(EngineLoop.DumpTree());
            }
            Await(animation.LoadingToTargetPhase());
            Await(animation.TargetPhaseComplete());
            if (subpackageHasVideo)
            {
                EngineLoop.Run(frames / 4, FrameTime);
                Debug.Log("[Host] broadcast video_start_play");
                XPI.Cast.Default.Send("video_start_play");
            }
            EngineLoop.Run(frames - frames / 2, FrameTime);
        }

        /// <summary>Runs frames until the task is done, then passes on its exception, if any.</summary>
        public static void Await(Task task, int maxFrames = 10000)
        {
            for (var i = 0; i < maxFrames && !task.IsCompleted; i++)
            {
                EngineLoop.Step(FrameTime);
            }
            try
            {
                task.GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                EngineLoop.ReportException(e);
            }
        }

        public static T Await<T>(Task<T> task, int maxFrames = 10000)
        {
            Await((Task)task, maxFrames);
            return task.IsCompletedSuccessfully ? task.Result : default;
        }
    }
}
