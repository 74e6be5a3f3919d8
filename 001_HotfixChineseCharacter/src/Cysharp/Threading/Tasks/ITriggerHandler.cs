/*
 * Receives the next, error, completion and cancel signals of a value stream, and links to
 * neighbouring handlers through the settable Prev and Next.
 */
using System;
using System.Threading;

namespace Cysharp.Threading.Tasks
{
	public interface ITriggerHandler<T>
	{
		void OnNext(T value);
		void OnError(Exception ex);
		void OnCompleted();
		void OnCanceled(CancellationToken cancellationToken);

		ITriggerHandler<T> Prev { get; set; }
		ITriggerHandler<T> Next { get; set; }
	}
}
