// Stand-in for UniTask's completion sources: a promise that completes once and runs its awaiters.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// AsyncUnit is the empty result behind the non-generic UniTaskCompletionSource, which forwards
    /// every call to a UniTaskCompletionSource&lt;AsyncUnit&gt;. The generic source changes state
    /// under its lock, then takes the continuation list and runs it outside the lock, passing any
    /// exception a continuation throws to UniTaskScheduler. An OnCompleted call made after
    /// completion runs its continuation at once. This AsyncUnit has no ToString of its own and
    /// prints its type name, while UniTask's AsyncUnit prints "()".
    /// </summary>
    public readonly struct AsyncUnit
    {
        public static readonly AsyncUnit Default = new AsyncUnit();
    }

    /// <summary>
    /// Completes once, by result, exception or cancellation (an OperationCanceledException counts
    /// as cancellation); the awaiters run on the thread that completes it. Never reused, so the
    /// token is always 0.
    /// </summary>
    public class UniTaskCompletionSource<T> : IUniTaskSource<T>, IResolvePromise<T>, IRejectPromise, ICancelPromise
    {
        readonly object _gate = new object();
        List<(Action<object> continuation, object state)> _continuations;
        UniTaskStatus _status;
        T _result;
        ExceptionHolder _error;
        OperationCanceledException _canceled;

        public UniTask<T> Task => new UniTask<T>(this, 0);

        public bool TrySetResult(T result)
        {
            lock (_gate)
            {
                if (_status != UniTaskStatus.Pending)
                {
                    return false;
                }
                _result = result;
                _status = UniTaskStatus.Succeeded;
            }
            RunContinuations();
            return true;
        }

        public bool TrySetException(Exception exception)
        {
            if (exception is OperationCanceledException canceled)
            {
                return TrySetCanceled(canceled);
            }
            lock (_gate)
            {
                if (_status != UniTaskStatus.Pending)
                {
                    return false;
                }
                _error = new ExceptionHolder(ExceptionDispatchInfo.Capture(exception));
                _status = UniTaskStatus.Faulted;
            }
            RunContinuations();
            return true;
        }

        public bool TrySetCanceled(CancellationToken cancellationToken = default)
        {
            return TrySetCanceled(new OperationCanceledException(cancellationToken));
        }

        bool TrySetCanceled(OperationCanceledException canceled)
        {
            lock (_gate)
            {
                if (_status != UniTaskStatus.Pending)
                {
                    return false;
                }
                _canceled = canceled;
                _status = UniTaskStatus.Canceled;
            }
            RunContinuations();
            return true;
        }

        public UniTaskStatus GetStatus(short token) => _status;

        public UniTaskStatus UnsafeGetStatus() => _status;

        public T GetResult(short token)
        {
            switch (_status)
            {
                case UniTaskStatus.Succeeded:
                    return _result;
                case UniTaskStatus.Faulted:
                    _error.Throw();
                    return default;
                case UniTaskStatus.Canceled:
                    throw _canceled;
                default:
                    throw new InvalidOperationException("the task has not completed yet");
            }
        }

        void IUniTaskSource.GetResult(short token) => GetResult(token);

        public void OnCompleted(Action<object> continuation, object state, short token)
        {
            lock (_gate)
            {
                if (_status == UniTaskStatus.Pending)
                {
                    (_continuations ??= new List<(Action<object>, object)>()).Add((continuation, state));
                    return;
                }
            }
            continuation(state);
        }

        void RunContinuations()
        {
            List<(Action<object> continuation, object state)> continuations;
            lock (_gate)
            {
                continuations = _continuations;
                _continuations = null;
            }
            if (continuations == null)
            {
                return;
            }
            foreach (var (continuation, state) in continuations)
            {
                try
                {
                    continuation(state);
                }
                catch (Exception e)
                {
                    UniTaskScheduler.PublishUnobservedTaskException(e);
                }
            }
        }
    }

    /// <summary>
    /// The fault of a completion source. Reading it (GetResult) observes it; when it is collected
    /// unread, nobody awaited the task, and the fault goes to UniTaskScheduler.
    /// </summary>
    sealed class ExceptionHolder
    {
        readonly ExceptionDispatchInfo _error;

        public ExceptionHolder(ExceptionDispatchInfo error)
        {
            _error = error;
        }

        public void Throw()
        {
            GC.SuppressFinalize(this);
            _error.Throw();
        }

        ~ExceptionHolder()
        {
            UniTaskScheduler.PublishUnobservedTaskException(_error.SourceException);
        }
    }

    public class UniTaskCompletionSource : IUniTaskSource, IResolvePromise, IRejectPromise, ICancelPromise
    {
        readonly UniTaskCompletionSource<AsyncUnit> _core = new UniTaskCompletionSource<AsyncUnit>();

        public UniTask Task => new UniTask(this, 0);

        public bool TrySetResult() => _core.TrySetResult(AsyncUnit.Default);

        public bool TrySetException(Exception exception) => _core.TrySetException(exception);

        public bool TrySetCanceled(CancellationToken cancellationToken = default) => _core.TrySetCanceled(cancellationToken);

        public UniTaskStatus GetStatus(short token) => _core.GetStatus(token);

        public UniTaskStatus UnsafeGetStatus() => _core.UnsafeGetStatus();

        public void GetResult(short token) => _core.GetResult(token);

        public void OnCompleted(Action<object> continuation, object state, short token) => _core.OnCompleted(continuation, state, token);
    }
}
