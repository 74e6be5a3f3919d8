/*
 * Runs a state's per-frame logic as a Unity coroutine on the supplied MonoBehaviour. OnLogic
 * starts the coroutine once per entry, the coroutine calls onLogic again each time the previous
 * enumerator finishes, and OnExit stops it before calling onExit. mono must be set before OnLogic
 * runs with onLogic assigned.
 */
using System.Collections;
using UnityEngine;
using XPI;

namespace Hotfix.FSM
{
	/// <summary>
	/// ┌────────────────────┐
	/// │       开始        │
	/// └───────┬────────────┘
	/// │
	/// ▼
	/// ┌──────────────────┐
	/// │      挂起        │ （在任意OnEnter之前挂起，禁止主动调用协程内方法）
	/// └───────┬──────────┘
	/// │
	/// ▼
	/// ┌─────────────────┐
	/// │    OnEnter      │（进入时协程挂起不启用该方法）
	/// └───────┬─────────┘
	/// │
	/// ▼
	/// ┌─────────────────────────────────────────────┐
	/// │                 携程内方法                  │
	/// │  （每帧调用，或者原方法中返回时，需要一定  │
	/// │        的跳过时间再执行）                  │
	/// ├──────────┬──────────┬───────────┬───────────┤
	/// ├─────────────────────────────────────────────┤
	/// │                 携程内方法                  │
	/// │  （每帧调用，或者原方法中返回时，需要一定  │
	/// │        的跳过时间再执行）                  │
	/// ├──────────┬──────────┬───────────┬───────────┤
	/// ├─────────────────────────────────────────────┤
	/// │                 携程内方法                  │
	/// │  （每帧调用，或者原方法中返回时，需要一定  │
	/// │        的跳过时间再执行）                  │
	/// ├──────────┬──────────┬───────────┬───────────┤
	/// └─────────────────────────────────────────────┘
	/// │
	/// ▼
	/// ┌─────────────────┐
	/// │     OnExit      │ （未挂起方法不能执行）
	/// └───────┬─────────┘
	/// │
	/// ▼
	/// ┌────────────────────┐
	/// │      开始转移       │
	/// └────────────────────┘
	/// </summary>
	public class StateCoroutine : StateBasic
	{
		public Timer timer = new Timer();
		Coroutine _coroutine;

		public MonoBehaviour mono;

		public System.Action<StateCoroutine> onEnter;
		public System.Func<StateCoroutine, IEnumerator> onLogic;
		public System.Action<StateCoroutine> onExit;
		public System.Func<StateCoroutine, bool> canExit;

		public override void OnEnter()
		{
			timer.Reset();
			onEnter?.Invoke(this);
			// Clearing the handle lets the next OnLogic start a fresh coroutine for this entry.
			_coroutine = null;
		}

		IEnumerator LoopCoroutine()
		{
			// Repeats onLogic forever. When a fresh enumerator yields nothing, the null yield
			// still uses up one frame, so an empty routine cannot call onLogic over and over
			// within a single frame. Example: a routine that yields A and then ends produces one
			// frame for A, and then a new routine is created.
			var routine = onLogic(this);
			while (true)
			{
				if (routine.MoveNext())
				{
					yield return routine.Current;
				}
				else
				{
					yield return null;
				}

				while (routine.MoveNext())
				{
					yield return routine.Current;
				}

				routine = onLogic(this);
			}
		}
		
		public override void OnLogic()
		{
			// Only one coroutine runs per entry; while the handle is set, the OnLogic calls in
			// later frames do nothing.
			if (_coroutine == null && onLogic != null)
			{
				_coroutine = mono.StartCoroutine(LoopCoroutine());
			}
		}

		public override void OnExit()
		{
			if (_coroutine != null)
			{
				// The coroutine is stopped before onExit runs, so the loop makes no further
				// onLogic calls during or after the exit callback.
				mono.StopCoroutine(_coroutine);
				_coroutine = null;
			}

			onExit?.Invoke(this);
		}

		public override void RequestExit()
		{
			// Without exit time, the exit is granted at once; otherwise it is granted only when
			// canExit is set and returns true.
			if (!needsExitTime || (canExit != null && canExit.Invoke(this)))
			{
				machine.StateCanExit();
			}
		}
	}
}
