// Stand-in for the platform's system info (XPI.Sys): plain values of an offline Android release build.
// The free disk space is that of the engine's data folder.
using System;
using System.IO;
using UnityEngine;

namespace XPI
{
    public static partial class Sys
    {
        public enum NetworkInfoValue
        {
            /// <summary>No network.</summary>
            None,
            Disconnected,
            NOTLINE,
            NotReachable,
            Unknown,
        }

        public static class Info
        {
            public static class ChannelInfo
            {
                public static bool IsForeignChannel => false;

                public static bool IsMainlandChannelOversea => false;
            }

            public static bool IsEditor => false;

            public static bool IsPreviewMode => false;

            public static bool IsDebugBuild => false;

            public static bool IsAndroidPlatform => true;

            public static bool IsIOSPlatform => false;

            /// <summary>The distribution channel's code; there is none here.</summary>
            public static string Channel => "";

            /// <summary>The app's language code; "zh" unless the host sets another.</summary>
            public static string Language { get; set; } = "zh";

            public static NetworkInfoValue NetworkInfo => NetworkInfoValue.None;

            /// <summary>Free space of the drive holding the data folder, in MB.</summary>
            public static long FreeDiskSpace
            {
                get
                {
                    try
                    {
                        var root = Path.GetPathRoot(Path.GetFullPath(EngineLoop.DataFolder));
                        return new DriveInfo(root).AvailableFreeSpace / (1024 * 1024);
                    }
                    catch (Exception e) when (e is IOException || e is ArgumentException || e is UnauthorizedAccessException)
                    {
                        return 0;
                    }
                }
            }

            public static bool HasFreeDiskSpace => FreeDiskSpace > 0;
        }
    }
}
