/*
 * Helper for caught exceptions that unwraps TargetInvocationException layers, stays silent on
 * cancellation and logs anything else instead of rethrowing it.
 */
using System;
using System.Reflection;
using XPI;

public static class AsyncAwaitExtensions
{
    public static void ThrowIfNotCanceled(this Exception ex)
    {
        if (ex == null)
        {
            return;
        }

        for (; ex != null; ex = ex.InnerException)
        {
            if (ex is TargetInvocationException)
            {
            }
            else
            {
                break;
            }
        }

        // Derived types such as TaskCanceledException also match here.
        if (ex is OperationCanceledException)
        {
            return;
        }

        Log.Exception(ex);
    }
}
