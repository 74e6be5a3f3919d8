// Stand-in for UniTask's scheduler settings: where failures nobody awaits are reported.
using System;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public static class UniTaskScheduler
    {
        /// <summary>Receives failures of forgotten tasks; with no handler they are reported to the engine.</summary>
        public static event Action<Exception> UnobservedTaskException;

        /// <summary>A cancellation is not a failure and is not reported.</summary>
        public static void PublishUnobservedTaskException(Exception exception)
        {
            if (exception == null || exception is OperationCanceledException)
            {
                return;
            }
            var handler = UnobservedTaskException;
            if (handler != null)
            {
                handler(exception);
            }
            else
            {
                EngineLoop.ReportException(exception);
            }
        }
    }
}
