// Stand-in for the engine's UnityWebRequest: the device is offline, so every request fails at once with a connection error and no data.
using System;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4,
        }

        readonly string _url;

        internal UnityWebRequest(string url, DownloadHandler downloadHandler)
        {
            _url = url;
            this.downloadHandler = downloadHandler;
        }

        public DownloadHandler downloadHandler { get; }
        /// <summary>
        /// The timeout is kept but never used, unlike Unity, which aborts a request that runs past
        /// it.
        /// </summary>
        public int timeout { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public bool isDone => result != Result.InProgress;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, new DownloadHandler());

        /// <summary>Logs the request; it fails as offline before the operation is returned.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Debug.Log($"[UnityWebRequest] GET {_url}: offline");
            Fail();
            return new UnityWebRequestAsyncOperation(this);
        }

        public void Abort() => Fail();

        /// <summary>
        /// Nothing is released here, unlike Unity, where Dispose frees the request's native
        /// resources.
        /// </summary>
        public void Dispose()
        {
        }

        void Fail()
        {
            if (!isDone)
            {
                result = Result.ConnectionError;
                error = "offline";
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }
    }

    /// <summary>Receives nothing: a failed request has no data.</summary>
    public class DownloadHandler
    {
        public byte[] data => Array.Empty<byte>();
        public string text => "";
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest(uri, new DownloadHandlerAudioClip());
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        public bool streamAudio { get; set; }

        /// <summary>The clip a request received: none, as every request fails here.</summary>
        public static AudioClip GetContent(UnityWebRequest www) => null;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, new DownloadHandlerTexture());
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri, new DownloadHandlerAssetBundle());
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        public AssetBundle assetBundle => null;
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture => null;
    }
}
