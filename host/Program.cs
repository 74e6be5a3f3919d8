// The host's part, as the absent engine player and platform do it: it drives the stand-in engine's
// frame loop, starts the daemon assembly by name and plays the cross-loading screen.
using System;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public const float FrameTime = 1f / 30f;

        public static int Main(string[] args)
        {
            var frames = 90;
            var loading = false;
            var video = false;
            var tree = false;
            for (var i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--frames":
                        frames = int.Parse(args[++i]);
                        break;
                    case "--loading":
                        loading = true;
                        break;
                    case "--video":
                        video = true;
                        break;
                    case "--tree":
                        tree = true;
                        break;
                    default:
                        Console.Error.WriteLine($"unknown option {args[i]}\n" +
                            "usage: Host [--loading [--video]] [--frames N] [--tree]");
                        return 2;
                }
            }

            StartDaemon();
            if (loading)
            {
                PlayLoading(frames, video, tree);
            }
            else
            {
                EngineLoop.Run(frames, FrameTime);
            }
            if (EngineLoop.UncaughtExceptions.Count > 0)
            {
                Console.Error.WriteLine($"{EngineLoop.UncaughtExceptions.Count} exception(s) from the program's code");
                return 1;
            }
            return 0;
        }

        /// <summary>Invokes the daemon assembly's private DaemonStartup.Run by name, as the platform does.</summary>
        public static void StartDaemon()
        {
            var startup = Type.GetType("DaemonStartup, Daemon", true);
            var run = startup.GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
            try
            {
                run.Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                EngineLoop.ReportException(e.InnerException);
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
    }
}
