/*
 * Defines a readable value that is also an async sequence of T, plus a writable form of it.
 */
using System.Threading;

namespace Cysharp.Threading.Tasks
{
	public interface IReadOnlyAsyncReactiveProperty<T> : IUniTaskAsyncEnumerable<T>
	{
		T Value { get; }
		IUniTaskAsyncEnumerable<T> WithoutCurrent();
		UniTask<T> WaitAsync(CancellationToken cancellationToken = default(CancellationToken));
	}

	public interface IAsyncReactiveProperty<T> : IReadOnlyAsyncReactiveProperty<T>
	{
		/// <summary>
		/// Adding new hides the inherited getter-only Value so that a setter can be added.
		/// </summary>
		new T Value { get; set; }
	}
}
