// Stand-in for the platform's segment downloader: the servers are offline here, so every download
// ends at once with a network error.
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Uno;
using UnityEngine;

namespace Babybus.Evo.SubAppSys.SuperDownload
{
    public class DownloadOptions
    {
        internal string SubAppId { get; private set; }
        public string[] Segments { get; private set; }
        internal SubAppDownloadMode Mode { get; private set; }
        public SuperDownloadStrategy DownloadStrategy { get; set; }

        public static DownloadOptions ForSegments(string subAppId, string segment) => ForSegments(subAppId, new[] { segment });

        public static DownloadOptions ForSegments(string subAppId, string[] segments, SubAppDownloadMode mode = SubAppDownloadMode.Default, string tag = null)
        {
            return new DownloadOptions { SubAppId = subAppId, Segments = segments ?? new string[0], Mode = mode };
        }

        public static DownloadOptions ForSubApp(string subAppId) => new DownloadOptions { SubAppId = subAppId, Segments = new string[0] };
    }

    /// <summary>One download: its progress, options and, when it failed, the exception.</summary>
    public interface IDownloadEntry
    {
        DownloadOptions Options { get; }
        float Progress { get; }
        Exception Exception { get; }
        IDownloadEntry SetRefObject(IDestroyable refObject);
        IDownloadEntry SetCallbackProgress(Action<IDownloadEntry> onProgress);
        IDownloadEntry SetCallbackDone(Action<IDownloadEntry> onDone);
    }

    public interface ISubAppSuperDownloadProvider
    {
        IDownloadEntry AddDownload(DownloadOptions options, bool isPriority = false);
        void CancelAll();
    }

    public class SubAppSuperDownloadMan : ISubAppSuperDownloadProvider
    {
        readonly List<Entry> _entries = new List<Entry>();

        public static SubAppSuperDownloadMan Current { get; } = new SubAppSuperDownloadMan();

        public int ConcurrentDownloadNumber { get; set; } = 3;

        /// <summary>Queues the download; it fails with a network error on the next frame (offline).</summary>
        public IDownloadEntry AddDownload(DownloadOptions options, bool isPriority = false)
        {
            Debug.Log($"[SuperDownload] {options.SubAppId} [{string.Join(", ", options.Segments)}]: offline, the download fails");
            var entry = new Entry(options);
            _entries.Add(entry);
            void Finish()
            {
                EngineLoop.Update -= Finish;
                if (_entries.Remove(entry))
                {
                    entry.Fail(new SubAppSuperDownloadException(SubAppSuperDownloadException.ErrorType.NetworkError));
                }
            }
            EngineLoop.Update += Finish;
            return entry;
        }

        public void CancelAll()
        {
            foreach (var entry in _entries.ToArray())
            {
                _entries.Remove(entry);
                entry.Fail(new OperationCanceledException("the download was cancelled"));
            }
        }

        sealed class Entry : IDownloadEntry
        {
            IDestroyable _refObject;
            Action<IDownloadEntry> _onDone;

            public Entry(DownloadOptions options)
            {
                Options = options;
            }

            public DownloadOptions Options { get; }
            public float Progress => 0f;
            public Exception Exception { get; private set; }

            public IDownloadEntry SetRefObject(IDestroyable refObject)
            {
                _refObject = refObject;
                return this;
            }

            public IDownloadEntry SetCallbackProgress(Action<IDownloadEntry> onProgress) => this;

            public IDownloadEntry SetCallbackDone(Action<IDownloadEntry> onDone)
            {
                _onDone = onDone;
                return this;
            }

            public void Fail(Exception exception)
            {
                Exception = exception;
                if (_onDone != null && (_refObject == null || !_refObject.Destroyed))
                {
                    _onDone(this);
                }
            }
        }
    }
}
