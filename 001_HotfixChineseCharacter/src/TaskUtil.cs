using System;
using System.Threading;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 异步任务工具
    /// </summary>
    public static class TaskUtil
    {
        /// <summary>
        /// Awaits the task. A cancelled task gives default, and a failed one is logged and gives
        /// default, so the caller only has to check the result.
        /// </summary>
        public static async UniTask<T> TrackTask<T>(Task<T> task)
        {
            try
            {
                return await task;
            }
            catch (OperationCanceledException)
            {
                return default;
            }
            catch (Exception e)
            {
                XPI.Log.Exception(e);
                return default;
            }
        }

        /// <summary>
        /// 等到本帧结束
        /// </summary>
        public static UniTask EndOfFrame(CancellationToken token)
        {
            return UniTask.Yield(PlayerLoopTiming.LastPostLateUpdate, token);
        }

        /// <summary>
        /// 延时，单位秒
        /// </summary>
        public static UniTask Delay(float seconds, CancellationToken token)
        {
            return UniTask.Delay(TimeSpan.FromSeconds(seconds), cancellationToken: token);
        }
    }
}
