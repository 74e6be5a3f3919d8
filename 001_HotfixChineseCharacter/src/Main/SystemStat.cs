using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Main.Systems
{
    /// <summary>
    /// On-screen system stats for debug builds on a device: once opened, the frame rate and the
    /// managed memory of the last second are printed over the screen every second.
    /// </summary>
    public static class SystemStat
    {
        public static bool IsOpen { get; private set; }

        /// <summary>
        /// Opening again while open changes nothing.
        /// </summary>
        public static void Open()
        {
            if (IsOpen)
            {
                return;
            }
            IsOpen = true;
            Loop().Forget();
        }

        private static async UniTaskVoid Loop()
        {
            while (IsOpen)
            {
                int frames = Time.frameCount;
                float start = Time.realtimeSinceStartup;
                await UniTask.Delay(1000, true);
                float seconds = Time.realtimeSinceStartup - start;
                float fps = seconds > 0 ? (Time.frameCount - frames) / seconds : 0;
                Log.PrintScreen(new Log.PrintScreenOptions
                {
                    content = $"FPS {fps:F0}  Mem {GC.GetTotalMemory(false) / (1024 * 1024)}MB",
                    timeout = 1f,
                    type = Log.PrintScreenType.Normal,
                });
            }
        }
    }
}
