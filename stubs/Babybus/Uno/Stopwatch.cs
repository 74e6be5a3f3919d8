// Stand-in for the platform's named profiling scope (Babybus.Uno.Stopwatch): logs how long the scope took.
using System;
using UnityEngine;

namespace Babybus.Uno
{
    public sealed class Stopwatch : IDisposable
    {
        readonly string _name;
        readonly System.Diagnostics.Stopwatch _watch = System.Diagnostics.Stopwatch.StartNew();
        bool _disposed;

        public Stopwatch(string name)
        {
            _name = name;
        }

        /// <summary>Logs the name and the time since the scope began, once.</summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            _watch.Stop();
            Debug.Log($"[Stopwatch] {_name}: {_watch.Elapsed.TotalMilliseconds:0.###} ms");
        }
    }
}
