/*
 * The contract behind a UniTask. Status, continuation registration and result are each queried
 * with a short token, while UnsafeGetStatus takes none.
 */
using System;

namespace Cysharp.Threading.Tasks
{
	public enum UniTaskStatus
	{
		Pending = 0,
		Succeeded = 1,
		Faulted = 2,
		Canceled = 3,
	}

	public interface IUniTaskSource
	{
		UniTaskStatus GetStatus(short token);
		void OnCompleted(Action<object> continuation, object state, short token);
		void GetResult(short token);
		UniTaskStatus UnsafeGetStatus();
	}

	public interface IUniTaskSource<out T> : IUniTaskSource
	{
		new T GetResult(short token);
	}
}
