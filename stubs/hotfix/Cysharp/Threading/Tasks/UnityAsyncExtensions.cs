// Stand-in for UniTask's engine awaiters: await on an AsyncOperation or a web request operation.
using UnityEngine;
using UnityEngine.Networking;

namespace Cysharp.Threading.Tasks
{
    public static class UnityAsyncExtensions
    {
        /// <summary>Completes when the operation is done, checked each frame on the player loop.</summary>
        public static UniTask.Awaiter GetAwaiter(this AsyncOperation operation)
        {
            return (operation.isDone ? UniTask.CompletedTask : UniTask.WaitOnLoop(() => operation.isDone, false, PlayerLoopTiming.Update, default)).GetAwaiter();
        }

        /// <summary>Completes with the request when the operation is done; a failed request does not throw, its result tells.</summary>
        public static UniTask<UnityWebRequest>.Awaiter GetAwaiter(this UnityWebRequestAsyncOperation operation)
        {
            var promise = new UniTaskCompletionSource<UnityWebRequest>();
            var done = ((AsyncOperation)operation).GetAwaiter();
            done.UnsafeOnCompleted(() => promise.TrySetResult(operation.webRequest));
            return promise.Task.GetAwaiter();
        }
    }
}
