// Stand-in for the platform's frame waits (XPI): tasks that the engine's frame loop completes.
// Their continuations run on the loop's thread, in frame order.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace XPI
{
    internal static class Frames
    {
        static readonly List<Waiter> _waiters = new List<Waiter>();

        static Frames()
        {
            EngineLoop.Update += Tick;
        }

        /// <summary>Ends on the next frame.</summary>
        public static Task Next(CancellationToken token = default) => Delay(0f, token);

        /// <summary>Ends on the first later frame at least seconds of unscaled time on.</summary>
        public static Task Delay(float seconds, CancellationToken token = default)
        {
            var waiter = new Waiter
            {
                Source = new TaskCompletionSource<bool>(),
                Frame = Time.frameCount,
                At = Time.unscaledTime + seconds,
                Token = token,
            };
            _waiters.Add(waiter);
            return waiter.Source.Task;
        }

        static void Tick()
        {
            foreach (var waiter in _waiters.ToArray())
            {
                if (waiter.Token.IsCancellationRequested)
                {
                    _waiters.Remove(waiter);
                    waiter.Source.TrySetCanceled(waiter.Token);
                }
                else if (waiter.Frame < Time.frameCount && waiter.At <= Time.unscaledTime)
                {
                    _waiters.Remove(waiter);
                    waiter.Source.TrySetResult(true);
                }
            }
        }

        sealed class Waiter
        {
            public TaskCompletionSource<bool> Source;
            public int Frame;
            public float At;
            public CancellationToken Token;
        }
    }
}
