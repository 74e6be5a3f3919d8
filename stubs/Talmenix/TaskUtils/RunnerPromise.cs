// Stand-in for the platform's runner promise: the Task of one async call, resumed through a TaskRunnerController.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Talmenix.TaskUtils
{
    /// <summary>
    /// Task is a real Task completed by SetResult/SetException; an OperationCanceledException
    /// cancels it, any other exception faults it.
    /// </summary>
    public class RunnerPromise
    {
        readonly TaskRunnerController _runner;
        readonly TaskCompletionSource<bool> _source = new TaskCompletionSource<bool>();

        public RunnerPromise(TaskRunnerController runner)
        {
            _runner = runner;
        }

        public Task Task => _source.Task;

        public void SetResult() => _source.TrySetResult(true);

        public void SetException(Exception e)
        {
            if (e is OperationCanceledException)
            {
                _source.TrySetCanceled();
            }
            else
            {
                _source.TrySetException(e);
            }
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
            => _runner.Start(ref stateMachine);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
            => _runner.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
            => _runner.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => _runner.SetStateMachine(stateMachine);
    }

    public class RunnerPromise<T>
    {
        readonly TaskRunnerController _runner;
        readonly TaskCompletionSource<T> _source = new TaskCompletionSource<T>();

        public RunnerPromise(TaskRunnerController runner)
        {
            _runner = runner;
        }

        public Task<T> Task => _source.Task;

        public void SetResult(T result) => _source.TrySetResult(result);

        public void SetException(Exception e)
        {
            if (e is OperationCanceledException)
            {
                _source.TrySetCanceled();
            }
            else
            {
                _source.TrySetException(e);
            }
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
            => _runner.Start(ref stateMachine);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
            => _runner.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
            => _runner.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => _runner.SetStateMachine(stateMachine);
    }
}
