// Stand-in for UniTask's extension methods: Forget, and conversions between Task and UniTask.
using System;
using System.Threading.Tasks;

namespace Cysharp.Threading.Tasks
{
    public static class UniTaskExtensions
    {
        /// <summary>Runs on without an awaiter; a failure goes to UniTaskScheduler.</summary>
        public static void Forget(this UniTask task)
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
                    UniTaskScheduler.PublishUnobservedTaskException(e);
                }
            });
        }

        /// <summary>The same as Forget.</summary>
        public static void AsVoid(this UniTask task) => task.Forget();

        /// <summary>Runs the task on without an awaiter; a failure goes to UniTaskScheduler.</summary>
        public static void Forget(this Task task) => task.AsUniTask().Forget();

        public static UniTask<AsyncUnit> AsAsyncUnitUniTask(this UniTask task)
        {
            var promise = new UniTaskCompletionSource<AsyncUnit>();
            var awaiter = task.GetAwaiter();
            awaiter.UnsafeOnCompleted(() =>
            {
                try
                {
                    awaiter.GetResult();
                    promise.TrySetResult(AsyncUnit.Default);
                }
                catch (Exception e)
                {
                    promise.TrySetException(e);
                }
            });
            return promise.Task;
        }

        /// <summary>A UniTask that completes with the task; when the task ends on another thread, it completes on the main thread's next frame.</summary>
        public static UniTask<T> AsUniTask<T>(this Task<T> task, bool useCurrentSynchronizationContext = true)
        {
            var promise = new UniTaskCompletionSource<T>();
            OnTaskEnd(task, () =>
            {
                if (task.IsCanceled)
                {
                    promise.TrySetCanceled();
                }
                else if (task.IsFaulted)
                {
                    promise.TrySetException(task.Exception.InnerException ?? task.Exception);
                }
                else
                {
                    promise.TrySetResult(task.Result);
                }
            });
            return promise.Task;
        }

        /// <summary>
        /// Like AsUniTask for a resource load. A load that is cancelled never hands out its
        /// resource, so there is nothing to release here.
        /// </summary>
        public static UniTask<XPI.Res.IRes<T>> AsUniTask<T>(this Task<XPI.Res.IRes<T>> task, bool releaseOnCancel) where T : UnityEngine.Object
        {
            return task.AsUniTask<XPI.Res.IRes<T>>();
        }

        public static UniTask AsUniTask(this Task task, bool useCurrentSynchronizationContext = true)
        {
            var promise = new UniTaskCompletionSource();
            OnTaskEnd(task, () =>
            {
                if (task.IsCanceled)
                {
                    promise.TrySetCanceled();
                }
                else if (task.IsFaulted)
                {
                    promise.TrySetException(task.Exception.InnerException ?? task.Exception);
                }
                else
                {
                    promise.TrySetResult();
                }
            });
            return promise.Task;
        }

        public static UniTask<T> ToUniTask<T>(this Task<T> task) => task.AsUniTask();

        /// <summary>Runs the task on without an awaiter; a failure goes to UniTaskScheduler.</summary>
        public static UniTaskVoid AsUniTaskVoid(this Task task, bool useCurrentSynchronizationContext = true)
        {
            task.AsUniTask(useCurrentSynchronizationContext).Forget();
            return default;
        }

        static void OnTaskEnd(Task task, Action onEnd)
        {
            if (task.IsCompleted)
            {
                onEnd();
                return;
            }
            task.ContinueWith(_ => PlayerLoopHelper.RunOnMainThread(onEnd), TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
