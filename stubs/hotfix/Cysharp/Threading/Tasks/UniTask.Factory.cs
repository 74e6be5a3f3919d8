// Stand-in for UniTask's static factories: completed tasks, frame and time waits on the player loop, WhenAll.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public readonly partial struct UniTask
    {
        /// <summary>
        /// Builds UniTasks in three ways: finished ones through a completion source, waits that
        /// register a LoopWait with PlayerLoopHelper at the chosen timing, and WhenAll. For a wait,
        /// each run of that timing calls the LoopWait's MoveNext until its condition holds, its
        /// token is cancelled or the condition throws, and that outcome completes the LoopWait's
        /// source. Frame and time waits skip the frame they start in. WhenAll hooks each task's
        /// awaiter and counts them down to finish one shared promise.
        /// </summary>
        public static readonly UniTask CompletedTask = new UniTask();

        public static UniTask FromCanceled(CancellationToken cancellationToken = default)
        {
            var source = new UniTaskCompletionSource();
            source.TrySetCanceled(cancellationToken);
            return source.Task;
        }

        public static UniTask FromException(Exception exception)
        {
            var source = new UniTaskCompletionSource();
            source.TrySetException(exception);
            return source.Task;
        }

        public static UniTask Create(Func<UniTask> factory) => factory();

        /// <summary>Completes on the next frame.</summary>
        public static UniTask Yield(PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            // This waits for the next frame, the same as NextFrame, while UniTask's Yield resumes
            // at the next run of the timing, which can fall in the same frame.
            return WaitOnLoop(() => true, true, timing, cancellationToken);
        }

        /// <summary>Completes on the next frame.</summary>
        public static UniTask NextFrame(PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            return WaitOnLoop(() => true, true, timing, cancellationToken);
        }

        /// <summary>Completes after delayFrameCount frames.</summary>
        public static UniTask DelayFrame(int delayFrameCount, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            var frames = 0;
            // A negative delayFrameCount completes on the first frame after the call here, since
            // frames becomes 1 and passes the check, while UniTask throws
            // ArgumentOutOfRangeException for it.
            return WaitOnLoop(() => ++frames >= delayFrameCount, true, delayTiming, cancellationToken);
        }

        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            return DelayCore(millisecondsDelay / 1000f, ignoreTimeScale ? DelayType.UnscaledDeltaTime : DelayType.DeltaTime, delayTiming, cancellationToken);
        }

        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            return DelayCore((float)delayTimeSpan.TotalSeconds, ignoreTimeScale ? DelayType.UnscaledDeltaTime : DelayType.DeltaTime, delayTiming, cancellationToken);
        }

        public static UniTask Delay(int millisecondsDelay, PlayerLoopTiming delayTiming, CancellationToken cancellationToken = default)
        {
            return DelayCore(millisecondsDelay / 1000f, DelayType.DeltaTime, delayTiming, cancellationToken);
        }

        public static UniTask Delay(int millisecondsDelay, DelayType delayType, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            return DelayCore(millisecondsDelay / 1000f, delayType, delayTiming, cancellationToken);
        }

        public static UniTask Delay(TimeSpan delayTimeSpan, DelayType delayType, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            return DelayCore((float)delayTimeSpan.TotalSeconds, delayType, delayTiming, cancellationToken);
        }

        public static UniTask DelaySeconds(float seconds, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            return DelayCore(seconds, ignoreTimeScale ? DelayType.UnscaledDeltaTime : DelayType.DeltaTime, delayTiming, cancellationToken);
        }

        public static UniTask WaitForSeconds(float duration, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            return DelayCore(duration, ignoreTimeScale ? DelayType.UnscaledDeltaTime : DelayType.DeltaTime, delayTiming, cancellationToken);
        }

        /// <summary>
        /// Counts Time.deltaTime (scaled), Time.unscaledDeltaTime or real time from the frame after
        /// the call, so a wait started mid-frame is not shortened by that frame.
        /// </summary>
        static UniTask DelayCore(float seconds, DelayType delayType, PlayerLoopTiming delayTiming, CancellationToken cancellationToken)
        {
            // A negative delay reaches this method and completes on the first frame after the
            // call, while UniTask's Delay throws ArgumentOutOfRangeException for a negative delay.
            if (delayType == DelayType.Realtime)
            {
                var start = Time.realtimeSinceStartup;
                return WaitOnLoop(() => Time.realtimeSinceStartup - start >= seconds, true, delayTiming, cancellationToken);
            }
            var elapsed = 0f;
            return WaitOnLoop(() => (elapsed += delayType == DelayType.DeltaTime ? Time.deltaTime : Time.unscaledDeltaTime) >= seconds,
                true, delayTiming, cancellationToken);
        }

        public static UniTask WaitUntil(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            return WaitOnLoop(predicate, false, timing, cancellationToken);
        }

        public static UniTask WaitWhile(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            return WaitOnLoop(() => !predicate(), false, timing, cancellationToken);
        }

        internal static UniTask WaitOnLoop(Func<bool> done, bool fromNextFrame, PlayerLoopTiming timing, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return FromCanceled(cancellationToken);
            }
            var item = new LoopWait(done, fromNextFrame, cancellationToken);
            PlayerLoopHelper.AddAction(timing, item);
            return item.Source.Task;
        }

        /// <summary>Completes when all complete; the first failure or cancellation ends it at once.</summary>
        public static UniTask WhenAll(params UniTask[] tasks)
        {
            var promise = new UniTaskCompletionSource();
            var remaining = tasks.Length;
            if (remaining == 0)
            {
                return CompletedTask;
            }
            foreach (var task in tasks)
            {
                var awaiter = task.GetAwaiter();
                awaiter.UnsafeOnCompleted(() =>
                {
                    try
                    {
                        awaiter.GetResult();
                    }
                    catch (Exception e)
                    {
                        promise.TrySetException(e);
                        return;
                    }
                    if (Interlocked.Decrement(ref remaining) == 0)
                    {
                        promise.TrySetResult();
                    }
                });
            }
            return promise.Task;
        }

        public static UniTask WhenAll(IEnumerable<UniTask> tasks) => WhenAll(tasks.ToArray());

        public static UniTask<T[]> WhenAll<T>(params UniTask<T>[] tasks)
        {
            var results = new T[tasks.Length];
            var promise = new UniTaskCompletionSource<T[]>();
            var remaining = tasks.Length;
            if (remaining == 0)
            {
                return new UniTask<T[]>(results);
            }
            for (var i = 0; i < tasks.Length; i++)
            {
                var index = i;
                var awaiter = tasks[i].GetAwaiter();
                awaiter.UnsafeOnCompleted(() =>
                {
                    try
                    {
                        results[index] = awaiter.GetResult();
                    }
                    catch (Exception e)
                    {
                        promise.TrySetException(e);
                        return;
                    }
                    if (Interlocked.Decrement(ref remaining) == 0)
                    {
                        promise.TrySetResult(results);
                    }
                });
            }
            return promise.Task;
        }

        public static UniTask<T[]> WhenAll<T>(IEnumerable<UniTask<T>> tasks) => WhenAll(tasks.ToArray());

        /// <summary>A player loop item that completes its source once done() is true, or cancels with the token.</summary>
        sealed class LoopWait : IPlayerLoopItem
        {
            internal readonly UniTaskCompletionSource Source = new UniTaskCompletionSource();
            readonly Func<bool> _done;
            readonly CancellationToken _cancellationToken;
            readonly int _startFrame;
            readonly bool _fromNextFrame;

            public LoopWait(Func<bool> done, bool fromNextFrame, CancellationToken cancellationToken)
            {
                _done = done;
                _fromNextFrame = fromNextFrame;
                _cancellationToken = cancellationToken;
                _startFrame = Time.frameCount;
            }

            public bool MoveNext()
            {
                if (_cancellationToken.IsCancellationRequested)
                {
                    Source.TrySetCanceled(_cancellationToken);
                    return false;
                }
                if (_fromNextFrame && Time.frameCount == _startFrame)
                {
                    return true;
                }
                bool done;
                try
                {
                    done = _done();
                }
                catch (Exception e)
                {
                    Source.TrySetException(e);
                    return false;
                }
                if (done)
                {
                    Source.TrySetResult();
                    return false;
                }
                return true;
            }
        }
    }
}
