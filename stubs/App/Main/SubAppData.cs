// Stand-in for the shell's sub-app data service: the data comes from the maker's server, which is offline here.
using System;

namespace App.Main
{
    /// <summary>The server's description of a sub-app's downloadable segments.</summary>
    public static class BundleSubAppDataModel
    {
        public class ResourceModel
        {
            public string SegmentName;
            public long FileSize;
        }

        public class SubAppModel
        {
            public ResourceModel[] SegmentResources;
        }
    }

    public class SubAppDataService
    {
        public static SubAppDataService Current { get; } = new SubAppDataService();

        /// <summary>False: the request to the server never succeeds offline.</summary>
        public bool HasData { get; private set; }

        public BundleSubAppDataModel.SubAppModel GetData(string subAppID)
        {
            UnityEngine.Debug.Log($"[SubAppDataService] GetData({subAppID}): no data (offline)");
            return null;
        }

        public static void StartService()
        {
            UnityEngine.Debug.Log($"[SubAppDataService] StartService for {SubAppDataHelper.CustomAppId ?? "(default app id)"}: offline, no data");
        }

        public static void DeleteCache()
        {
            UnityEngine.Debug.Log("[SubAppDataService] DeleteCache: nothing cached");
        }
    }

    public static class SubAppDataHelper
    {
        internal static string CustomAppId { get; private set; }

        public static void SetCustomAppId(string appId)
        {
            CustomAppId = appId;
        }
    }

    /// <summary>Why a segment download failed.</summary>
    public class SubAppSuperDownloadException : Exception
    {
        public enum ErrorType
        {
            NetworkError,
            NetWeek,
            ServerError,
            DiskSpace,
            DownloadFailAfterCheck,
        }

        public SubAppSuperDownloadException(ErrorType type) : base("segment download failed: " + type)
        {
            Type = type;
        }

        public ErrorType Type { get; }
    }
}
