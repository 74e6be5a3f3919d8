// Stand-in for the platform's sub-app system: sub-apps and their downloadable segments come from the
// maker's servers, which are offline here, so nothing beyond the running app is installed and every
// download fails as offline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Babybus.Evo.SubAppSys
{
    public enum SubAppDownloadMode
    {
        Default,
        High,
        Background,
    }

    public enum SuperDownloadStrategy
    {
        Default,
        Async,
    }

    /// <summary>The local state of a sub-app's segments.</summary>
    public class SubAppManagementData
    {
        public class StructInfoData
        {
            /// <summary>Segments shipped inside the app: only the starting sprite's segment, since every new
            /// user owns that sprite (S00) before anything can be downloaded.</summary>
            public string[] embededSegments = { "s00.seg" };
        }

        internal SubAppManagementData(string subAppId)
        {
            CacheFolder = Path.Combine(EngineLoop.DataFolder, "SubApps", subAppId ?? "default");
        }

        public string CacheFolder { get; }

        /// <summary>Hashes of the downloaded segment files, by segment identifier; empty, nothing was downloaded.</summary>
        public Dictionary<string, string> IntegrityFileHashes { get; } = new Dictionary<string, string>();

        public StructInfoData StructInfo { get; } = new StructInfoData();

        /// <summary>True only for a segment shipped inside the app: no segment was downloaded.</summary>
        public bool CheckPlayable(string segment) => Array.IndexOf(StructInfo.embededSegments, SubAppManUtil.BuildSegmentIdentifier(segment)) >= 0;

        public bool[] CheckPlayable(IList<string> segments)
        {
            var result = new bool[segments?.Count ?? 0];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = CheckPlayable(segments[i]);
            }
            return result;
        }

        public bool CheckIsInstalled() => false;

        public bool CheckNeedsUpdate() => false;

        /// <summary>The local copy of a segment file, or null when there is none.</summary>
        public Task<string> GetBetterPerfFilePathAsync(string localPath, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            var path = Path.Combine(CacheFolder, localPath);
            return Task.FromResult(File.Exists(path) ? path : null);
        }
    }

    public static class SubAppMan
    {
        static readonly Dictionary<string, SubAppManagementData> _data = new Dictionary<string, SubAppManagementData>();

        public static SubAppManagementData GetData(string subAppId, bool create = false)
        {
            var key = subAppId ?? "";
            if (!_data.TryGetValue(key, out var data))
            {
                data = new SubAppManagementData(subAppId);
                _data[key] = data;
            }
            return data;
        }

        public static void Delete(string subAppId, string segment)
        {
            Debug.Log($"[SubAppMan] Delete {subAppId}/{segment}: nothing downloaded");
        }

        public static void Delete(string subAppId, IEnumerable<string> segments)
        {
            foreach (var segment in segments)
            {
                Delete(subAppId, segment);
            }
        }

        public static Task DeleteAllAsync()
        {
            Debug.Log("[SubAppMan] DeleteAll: nothing downloaded");
            return Task.CompletedTask;
        }
    }

    /// <summary>Names of the sub-app system's messages on the caster bus.</summary>
    public static class MessageNames
    {
        /// <summary>Asks to close the current sub-app; only the running app is here, so nothing listens for it.</summary>
        public const string Back = "Back";
    }

    public static class SubAppManUtil
    {
        public static string BuildSegmentIdentifier(string segment) => (segment ?? "").ToLowerInvariant() + ".seg";

        /// <summary>Where a sub-app's downloaded video would be kept.</summary>
        public static string GetVideoPath(string subAppId, string fileName, string language = null)
        {
            var folder = Path.Combine(SubAppMan.GetData(subAppId).CacheFolder, "videos");
            return Path.Combine(string.IsNullOrEmpty(language) ? folder : Path.Combine(folder, language), fileName);
        }
    }

    /// <summary>A sub-app's download as the sub-app system reports it.</summary>
    public interface ISubAppDownloadDetail
    {
        Exception Exception { get; }
        void SetCallbacks(Action<float> onProgress, Action<bool> onDone);
        void Stop();
    }

    public class SubAppEntryData
    {
        public string label;
        public string resKey;
    }

    public class SubAppLaunchArgs
    {
        public List<SubAppEntryData> Entries { get; } = new List<SubAppEntryData>();
        public string EntryResKey { get; set; }
    }

    public class SubAppVersionInfo
    {
        public override string ToString() => Application.version;
    }

    /// <summary>A sub-app; only the running one is installed here.</summary>
    public class SubApp
    {
        internal SubApp(string id)
        {
            Id = id;
        }

        internal string Id { get; }

        public SubAppLaunchArgs LaunchArgs { get; } = new SubAppLaunchArgs();

        public SubAppVersionInfo VersionInfo { get; } = new SubAppVersionInfo();

        public Task StartupAsync()
        {
            Debug.Log($"[SubAppSystem] cannot start sub-app {Id}: not installed (offline)");
            return Task.CompletedTask;
        }
    }

    public static class SubAppSystem
    {
        public static SubApp CurrentSubApp { get; } = new SubApp("main");

        public static class Manager
        {
            /// <summary>True only for a segment shipped inside the app; any other catalog was never downloaded.</summary>
            public static Task<bool> LoadSubCatalog(string subAppId, string segment, bool isRemote, CancellationToken ct = default)
            {
                if (SubAppMan.GetData(subAppId).CheckPlayable(segment))
                {
                    return Task.FromResult(true);
                }
                Debug.Log($"[SubAppSystem] LoadSubCatalog {subAppId}/{segment}: not downloaded");
                return Task.FromResult(false);
            }

            public static bool RemoveSubCatalog(string subAppId, string segment) => false;

            public static bool IsInstalled(string subAppId) => false;

            public static Task<bool> NeedsUpdate(string subAppId) => Task.FromResult(false);

            /// <summary>Starts a sub-app's download; offline, it fails at once.</summary>
            public static ISubAppDownloadDetail Download(string subAppId) => new FailedDownload(subAppId);
        }

        public static void Launch(string subAppId)
        {
            Debug.Log($"[SubAppSystem] cannot launch sub-app {subAppId}: not installed (offline)");
        }

        public static Task<SubApp> CreateAsync(string subAppId) => Task.FromResult(new SubApp(subAppId));

        sealed class FailedDownload : ISubAppDownloadDetail
        {
            public FailedDownload(string subAppId)
            {
                Exception = new XPI.DL.DownloadErrorException(XPI.DL.ErrorType.Network, "offline: cannot download sub-app " + subAppId);
            }

            public Exception Exception { get; }

            public void SetCallbacks(Action<float> onProgress, Action<bool> onDone)
            {
                onDone?.Invoke(false);
            }

            public void Stop()
            {
            }
        }
    }
}
