// Stand-in for UniTask's method builders: async UniTask, UniTask<T> and UniTaskVoid methods run on the engine's main thread.
using System;
using System.Runtime.CompilerServices;

namespace Cysharp.Threading.Tasks.CompilerServices
{
    /// <summary>
    /// The promise of one async call. The state machine is boxed at its first await and resumed
    /// from then on through MoveNext, which runs it at once on the main thread, or queues it to the
    /// player loop when the awaited work completed on another thread.
    /// </summary>
    internal sealed class UniTaskRunnerPromise<T> : IStateMachineRunnerPromise<T>, IStateMachineRunnerPromise
    {
        readonly UniTaskCompletionSource<T> _core = new UniTaskCompletionSource<T>();

        public Action MoveNext { get; private set; }

        public UniTask<T> Task => _core.Task;

        UniTask IStateMachineRunnerPromise.Task => new UniTask(this, 0);

        internal Action GetMoveNext<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            if (MoveNext == null)
            {
                IAsyncStateMachine boxed = stateMachine;
                // In UniTask the runner calls the state machine's MoveNext directly, on whichever
                // thread completes the awaited work; here each resume goes through RunOnMainThread
                // instead.
                MoveNext = () => PlayerLoopHelper.RunOnMainThread(boxed.MoveNext);
            }
            return MoveNext;
        }

        public void SetResult(T result) => _core.TrySetResult(result);

        public void SetResult() => _core.TrySetResult(default);

        public void SetException(Exception exception) => _core.TrySetException(exception);

        public UniTaskStatus GetStatus(short token) => _core.GetStatus(token);

        public UniTaskStatus UnsafeGetStatus() => _core.UnsafeGetStatus();

        public T GetResult(short token) => _core.GetResult(token);

        void IUniTaskSource.GetResult(short token) => _core.GetResult(token);

        public void OnCompleted(Action<object> continuation, object state, short token) => _core.OnCompleted(continuation, state, token);
    }

    /// <summary>The runner of one async UniTaskVoid call; a failure goes to UniTaskScheduler.</summary>
    internal sealed class UniTaskVoidRunner : IStateMachineRunner
    {
        IAsyncStateMachine _boxed;

        public Action MoveNext { get; private set; }

        public Action ReturnAction => Return;

        internal Action GetMoveNext<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            if (MoveNext == null)
            {
                _boxed = stateMachine;
                MoveNext = () => PlayerLoopHelper.RunOnMainThread(() => _boxed?.MoveNext());
            }
            return MoveNext;
        }

        /// <summary>Drops the state machine once the call has ended.</summary>
        public void Return()
        {
            // UniTask's runner goes back to a pool at this point; this stub only drops its state
            // machine.
            _boxed = null;
        }
    }

    public struct AsyncUniTaskMethodBuilder
    {
        UniTaskRunnerPromise<AsyncUnit> _promise;

        /// <summary>
        /// Create in UniTask returns a default builder and makes a runner only at the first await,
        /// so a call that never suspends gets a completed UniTask without allocating; this stub
        /// makes a promise for every call.
        /// </summary>
        public static AsyncUniTaskMethodBuilder Create() => new AsyncUniTaskMethodBuilder { _promise = new UniTaskRunnerPromise<AsyncUnit>() };

        public UniTask Task => ((IStateMachineRunnerPromise)_promise).Task;

        public void SetException(Exception exception) => _promise.SetException(exception);

        public void SetResult() => _promise.SetResult();

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(_promise.GetMoveNext(ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(_promise.GetMoveNext(ref stateMachine));
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }
    }

    public struct AsyncUniTaskMethodBuilder<T>
    {
        UniTaskRunnerPromise<T> _promise;

        public static AsyncUniTaskMethodBuilder<T> Create() => new AsyncUniTaskMethodBuilder<T> { _promise = new UniTaskRunnerPromise<T>() };

        public UniTask<T> Task => _promise.Task;

        public void SetException(Exception exception) => _promise.SetException(exception);

        public void SetResult(T result) => _promise.SetResult(result);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(_promise.GetMoveNext(ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(_promise.GetMoveNext(ref stateMachine));
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }
    }

    public struct AsyncUniTaskVoidMethodBuilder
    {
        UniTaskVoidRunner _runner;

        public static AsyncUniTaskVoidMethodBuilder Create() => new AsyncUniTaskVoidMethodBuilder { _runner = new UniTaskVoidRunner() };

        public UniTaskVoid Task => default;

        public void SetException(Exception exception)
        {
            _runner.Return();
            UniTaskScheduler.PublishUnobservedTaskException(exception);
        }

        public void SetResult() => _runner.Return();

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(_runner.GetMoveNext(ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(_runner.GetMoveNext(ref stateMachine));
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }
    }
}
