// Stand-in for UniTask's awaitable structs: UniTask and UniTask<T> over an IUniTaskSource.
using System;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks.CompilerServices;

namespace Cysharp.Threading.Tasks
{
    /// <summary>An awaitable with no result; default is already completed.</summary>
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly partial struct UniTask
    {
        /// <summary>
        /// UniTask and UniTask&lt;T&gt; wrap an IUniTaskSource and its token, or no source at all,
        /// in which case the task counts as succeeded and UniTask&lt;T&gt; carries its result
        /// inline. Awaiters ask the source for status and result and hand it each continuation
        /// through InvokeContinuation, which casts the state back to the Action. With no source,
        /// the continuation runs at once.
        /// </summary>
        static readonly Action<object> InvokeContinuation = state => ((Action)state)();

        readonly IUniTaskSource _source;
        readonly short _token;

        public UniTask(IUniTaskSource source, short token)
        {
            _source = source;
            _token = token;
        }

        public UniTaskStatus Status => _source == null ? UniTaskStatus.Succeeded : _source.GetStatus(_token);

        public Awaiter GetAwaiter() => new Awaiter(this);

        /// <summary>Completes with true when cancelled instead of throwing; other failures still throw.</summary>
        public UniTask<bool> SuppressCancellationThrow()
        {
            switch (Status)
            {
                case UniTaskStatus.Succeeded:
                    return new UniTask<bool>(false);
                case UniTaskStatus.Canceled:
                    return new UniTask<bool>(true);
            }
            var promise = new UniTaskCompletionSource<bool>();
            var awaiter = GetAwaiter();
            awaiter.UnsafeOnCompleted(() =>
            {
                try
                {
                    awaiter.GetResult();
                    promise.TrySetResult(false);
                }
                catch (OperationCanceledException)
                {
                    promise.TrySetResult(true);
                }
                catch (Exception e)
                {
                    promise.TrySetException(e);
                }
            });
            return promise.Task;
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly UniTask _task;

            public Awaiter(in UniTask task)
            {
                _task = task;
            }

            public bool IsCompleted => _task.Status != UniTaskStatus.Pending;

            public void GetResult()
            {
                _task._source?.GetResult(_task._token);
            }

            public void OnCompleted(Action continuation) => UnsafeOnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation)
            {
                if (_task._source == null)
                {
                    continuation();
                }
                else
                {
                    _task._source.OnCompleted(InvokeContinuation, continuation, _task._token);
                }
            }
        }
    }

    /// <summary>An awaitable with a result; one made from a value is already completed.</summary>
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        static readonly Action<object> InvokeContinuation = state => ((Action)state)();

        readonly IUniTaskSource<T> _source;
        readonly T _result;
        readonly short _token;

        public UniTask(T result)
        {
            _source = null;
            _token = 0;
            _result = result;
        }

        public UniTask(IUniTaskSource<T> source, short token)
        {
            _source = source;
            _token = token;
            _result = default;
        }

        public UniTaskStatus Status => _source == null ? UniTaskStatus.Succeeded : _source.GetStatus(_token);

        public Awaiter GetAwaiter() => new Awaiter(this);

        /// <summary>Completes with (true, default) when cancelled instead of throwing; other failures still throw.</summary>
        public UniTask<(bool IsCanceled, T Result)> SuppressCancellationThrow()
        {
            if (_source == null)
            {
                return new UniTask<(bool, T)>((false, _result));
            }
            if (Status == UniTaskStatus.Canceled)
            {
                return new UniTask<(bool, T)>((true, default));
            }
            var promise = new UniTaskCompletionSource<(bool, T)>();
            var awaiter = GetAwaiter();
            awaiter.UnsafeOnCompleted(() =>
            {
                try
                {
                    promise.TrySetResult((false, awaiter.GetResult()));
                }
                catch (OperationCanceledException)
                {
                    promise.TrySetResult((true, default));
                }
                catch (Exception e)
                {
                    promise.TrySetException(e);
                }
            });
            return promise.Task;
        }

        /// <summary>The same task without its result.</summary>
        public static implicit operator UniTask(UniTask<T> task)
        {
            return task._source == null ? UniTask.CompletedTask : new UniTask(task._source, task._token);
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly UniTask<T> _task;

            public Awaiter(in UniTask<T> task)
            {
                _task = task;
            }

            public bool IsCompleted => _task.Status != UniTaskStatus.Pending;

            public T GetResult()
            {
                return _task._source == null ? _task._result : _task._source.GetResult(_task._token);
            }

            public void OnCompleted(Action continuation) => UnsafeOnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation)
            {
                if (_task._source == null)
                {
                    continuation();
                }
                else
                {
                    _task._source.OnCompleted(InvokeContinuation, continuation, _task._token);
                }
            }
        }
    }
}
