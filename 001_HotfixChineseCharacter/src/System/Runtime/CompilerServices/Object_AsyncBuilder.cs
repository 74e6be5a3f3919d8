/*
 * Declares builder types under the names C# uses for async methods that return Task or Task<T> and
 * for async void methods, forwarding every step to runner objects. Each Task-style builder creates
 * a RunnerPromise bound to Hotfix.TaskController.TaskRunner in Create and exposes that promise's
 * Task, so completion, faults and continuations go through the runner. The void builder has no
 * per-call state: all its instances share one static VoidRunnerController named after this
 * assembly, which receives exceptions and continuations. Dispose marks that shared controller
 * disposed. An internal AsyncMethodBuilderAttribute that records a builder type is also declared.
 */
using Talmenix.TaskUtils;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Debug = UnityEngine.Debug;

namespace System.Runtime.CompilerServices
{
    public struct AsyncTaskMethodBuilder
    {
        /// <summary>
        /// One runner per builder, and Create runs once per call of an async method.
        /// </summary>
        RunnerPromise _runner;

        public static AsyncTaskMethodBuilder Create() => new AsyncTaskMethodBuilder
        {
            _runner = new RunnerPromise(Hotfix.TaskController.TaskRunner),
        };
        /// <summary>
        /// The caller awaits the runner's Task, so completion is controlled by the runner and not
        /// by the standard Task machinery.
        /// </summary>
        public Task Task => _runner.Task;

        /// <summary>
        /// Faults and results are passed straight to the runner, which completes the Task seen by
        /// callers.
        /// </summary>
        public void SetException(Exception e) => _runner.SetException(e);
        public void SetResult() => _runner.SetResult();

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
           where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            _runner.AwaitOnCompleted(ref awaiter, ref stateMachine);
        }
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            _runner.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
        }
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => _runner.Start(ref stateMachine);
        public void SetStateMachine(IAsyncStateMachine stateMachine) => _runner.SetStateMachine(stateMachine);
    }

    /// <summary>
    /// Mirrors the non-generic builder but carries a result of type T through
    /// RunnerPromise&lt;T&gt;.
    /// </summary>
    public struct AsyncTaskMethodBuilder<T>
    {
        RunnerPromise<T> _runner;

        public static AsyncTaskMethodBuilder<T> Create() => new AsyncTaskMethodBuilder<T>
        {
            _runner = new RunnerPromise<T>(Hotfix.TaskController.TaskRunner),
        };

        public Task<T> Task => _runner.Task;

        public void SetException(Exception e) => _runner.SetException(e);
        public void SetResult(T result) => _runner.SetResult(result);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
           where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            _runner.AwaitOnCompleted(ref awaiter, ref stateMachine);
        }
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            _runner.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
        }
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => _runner.Start(ref stateMachine);
        public void SetStateMachine(IAsyncStateMachine stateMachine) => _runner.SetStateMachine(stateMachine);
    }


    public struct AsyncVoidMethodBuilder
    {
        /// <summary>
        /// Static, so one controller serves every async void method and is created once by the
        /// static constructor.
        /// </summary>
        static VoidRunnerController _controller;
        static AsyncVoidMethodBuilder()
        {
            // Identified by the short name of the assembly that declares this builder.
            _controller = new VoidRunnerController(typeof(AsyncVoidMethodBuilder).Assembly.GetName().Name);
        }

        /// <summary>
        /// Static rather than per instance, because the controller it marks disposed is shared by
        /// all async void calls.
        /// </summary>
        public static void Dispose()
        {
            _controller.SetDisposed();
        }

        /// <summary>
        /// Returns a default value because every member forwards to the static controller.
        /// </summary>
        public static AsyncVoidMethodBuilder Create() => default;

        /// <summary>
        /// An async void method has no Task to store an exception, so the exception goes to the
        /// shared controller.
        /// </summary>
        public void SetException(Exception e) => _controller.SetException(e);
        /// <summary>
        /// Left empty because a void method has no result and no Task to complete.
        /// </summary>
        public void SetResult() { }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            _controller.AwaitOnCompleted(ref awaiter, ref stateMachine);
        }
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            _controller.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
        }
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => _controller.Start(ref stateMachine);
        public void SetStateMachine(IAsyncStateMachine stateMachine) => _controller.SetStateMachine(stateMachine);
    }

    /// <summary>
    /// Internal, so it is visible only inside this assembly; it records the builder type passed to
    /// it.
    /// </summary>
    internal sealed class AsyncMethodBuilderAttribute : Attribute
    {
        public Type BuilderType { get; }

        public AsyncMethodBuilderAttribute(Type builderType)
        {
            BuilderType = builderType;
        }
    }
}
