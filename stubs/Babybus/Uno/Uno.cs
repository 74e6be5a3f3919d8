// Stand-in for the platform's Uno basics: server results, a simple event, token sources, time and path helpers, the app settings.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Babybus.Uno
{
    /// <summary>A result object that fills itself from a server's JSON answer.</summary>
    public interface IServerResult
    {
        void Format(BBJsonObject jsonObject);
    }

    /// <summary>A list of callbacks that Trigger calls in the order they were added.</summary>
    public class SimpleEvent
    {
        readonly List<Action> _listeners = new List<Action>();

        public void AddListener(Action listener)
        {
            if (listener != null)
            {
                _listeners.Add(listener);
            }
        }

        public void RemoveListener(Action listener)
        {
            _listeners.Remove(listener);
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public void Trigger()
        {
            foreach (var listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }

    /// <summary>Cancellation sources, optionally linked to the tokens given.</summary>
    public static class GlobalToken
    {
        public static CancellationTokenSource CreateSource() => new CancellationTokenSource();

        public static CancellationTokenSource CreateSource(CancellationToken token) => CancellationTokenSource.CreateLinkedTokenSource(token);

        public static CancellationTokenSource CreateSource(CancellationToken token1, CancellationToken token2) => CancellationTokenSource.CreateLinkedTokenSource(token1, token2);
    }

    public static class CancellationTokenSourceExtension
    {
        /// <summary>Cancels the source if it is not cancelled yet, then disposes it.</summary>
        public static void Terminate(this CancellationTokenSource cts)
        {
            if (!cts.IsCancellationRequested)
            {
                cts.Cancel();
            }
            cts.Dispose();
        }
    }

    /// <summary>Unix time stamps (seconds or milliseconds, UTC) to and from local time.</summary>
    public static class TimeUtil
    {
        static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime FromTimeStamp(uint seconds) => _epoch.AddSeconds(seconds).ToLocalTime();

        public static DateTime FromTimeStampMill(ulong milliseconds) => _epoch.AddMilliseconds(milliseconds).ToLocalTime();

        public static long ToTimeStamp(DateTime time) => (long)(time.ToUniversalTime() - _epoch).TotalSeconds;
    }

    public static class PathUtil
    {
        /// <summary>Joins path parts with '/', whatever the machine's separator.</summary>
        public static string Build(params string[] parts)
        {
            var path = "";
            foreach (var part in parts)
            {
                if (string.IsNullOrEmpty(part))
                {
                    continue;
                }
                path = path.Length == 0 ? part : path.TrimEnd('/', '\\') + "/" + part.TrimStart('/', '\\');
            }
            return path.Replace('\\', '/');
        }
    }

    /// <summary>The app's settings as the platform hands them over.</summary>
    public static class UnoCfg
    {
        public sealed class Section
        {
            /// <summary>The project code the app was built for; the platform gives none here, so it is empty.</summary>
            public string ProjectCode() => "";
        }

        public static Section App { get; } = new Section();
    }
}
