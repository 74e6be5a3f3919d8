// Stand-in for the platform's downloader (XPI.DL): offline, so every download fails with a network error.
// A download ends on the next frame; a local audio file loads as a silent clip.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Babybus.Uno;
using UnityEngine;

namespace XPI
{
    public static class DL
    {
        public enum ErrorType
        {
            /// <summary>Cancelled by the caller or the system.</summary>
            Cancel,
            Timeout,
            /// <summary>An HTTP error.</summary>
            Protocol,
            /// <summary>The device's network failed.</summary>
            Network,
            FileSystem,
            /// <summary>The checksum did not match.</summary>
            ValueMismatch,
            Internal,
            NotSupported,

            // Other errors the code names.
            Check,
            Create,
            CreateFile,
            Decode,
            Encrypt,
            Extract,
            NetWeek,
            NoCanUse,
            NullSpace,
            Other,
            ReType,
            ServiceAnalysis,
            Successful,
        }

        public class DownloadErrorException : Exception
        {
            public DownloadErrorException(ErrorType errorType, string message) : base(message)
            {
                ErrorType = errorType;
            }

            public ErrorType ErrorType { get; }
        }

        public class ComplexDownloadOptions
        {
        }

        /// <summary>A running download; await it, then read Exception (null on success).</summary>
        public interface IDownloadDetail
        {
            bool IsDone { get; }
            Exception Exception { get; }
            /// <summary>Progress (0 to 1) is reported while refObj lives.</summary>
            void SetCallbacks(IDestroyable refObj, Action<float> onProgress);
            void Stop();
            TaskAwaiter GetAwaiter();
        }

        public static IDownloadDetail DownloadFile(string url, string destination, ComplexDownloadOptions options = null)
        {
            return new Download(url, destination);
        }

        /// <summary>
        /// The clip at a URL: a local file (a path or file:// URL) loads as a silent clip named after
        /// the file, as no audio is decoded here; anything else is offline. Null when there is no clip.
        /// </summary>
        public static async Task<AudioClip> GetAudioAsync(string url, bool streaming = false)
        {
            await Frames.Next();
            var path = url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
            if (path != null && File.Exists(path))
            {
                return AudioClip.Create(Path.GetFileNameWithoutExtension(path), 0, 1, 44100, streaming);
            }
            Log.Warning($"[DL] audio {url}: offline");
            return null;
        }

        sealed class Download : IDownloadDetail
        {
            readonly Task _task;

            public Download(string url, string destination)
            {
                _task = Run(url, destination);
            }

            public bool IsDone => _task.IsCompleted;
            public Exception Exception { get; private set; }

            public void SetCallbacks(IDestroyable refObj, Action<float> onProgress)
            {
                // Offline: no byte arrives, so no progress is ever reported.
            }

            public void Stop()
            {
                if (!IsDone && Exception == null)
                {
                    Exception = new DownloadErrorException(ErrorType.Cancel, "The download was stopped");
                }
            }

            public TaskAwaiter GetAwaiter() => _task.GetAwaiter();

            async Task Run(string url, string destination)
            {
                await Frames.Next();
                if (Exception == null)
                {
                    Log.Warning($"[DL] {url} -> {destination}: offline");
                    Exception = new DownloadErrorException(ErrorType.Network, "The network is not reachable: " + url);
                }
            }
        }
    }
}
