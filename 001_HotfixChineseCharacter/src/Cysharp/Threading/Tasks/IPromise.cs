/*
 * Splits the completion of a promise into separate capabilities: resolve with or without a value,
 * reject with an exception, or cancel with an optional token.
 */
using System;
using System.Threading;

namespace Cysharp.Threading.Tasks
{
	public interface IResolvePromise
	{
		bool TrySetResult();
	}

	public interface IResolvePromise<T>
	{
		bool TrySetResult(T value);
	}

	public interface IRejectPromise
	{
		bool TrySetException(Exception exception);
	}

	public interface ICancelPromise
	{
		bool TrySetCanceled(CancellationToken cancellationToken = default(CancellationToken));
	}
}
