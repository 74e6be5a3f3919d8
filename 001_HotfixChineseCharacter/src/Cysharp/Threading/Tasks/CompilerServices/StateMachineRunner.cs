/*
 * Three internal contracts for running async state machines: a runner that exposes MoveNext and
 * Return, and two promise runners that complete a UniTask or a UniTask<T> with a result or an
 * exception.
 */
using System;

namespace Cysharp.Threading.Tasks.CompilerServices
{
	internal interface IStateMachineRunner
	{
		Action MoveNext { get; }
		void Return();
		Action ReturnAction { get; }
	}

	internal interface IStateMachineRunnerPromise : IUniTaskSource
	{
		Action MoveNext { get; }
		UniTask Task { get; }
		void SetResult();
		void SetException(Exception exception);
	}

	internal interface IStateMachineRunnerPromise<T> : IUniTaskSource<T>
	{
		Action MoveNext { get; }
		UniTask<T> Task { get; }
		void SetResult(T result);
		void SetException(Exception exception);
	}
}
