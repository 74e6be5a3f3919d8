/*
 * Runs named states one at a time, and can itself be nested as a State. AddState and the two
 * transition adders fill one bundle per name. OnEnter enters the start state. Each OnLogic checks
 * the active state's ordinary transitions in order and then runs that state. A change away from a
 * state that needs exit time waits in _pendingState until that state calls StateCanExit. Trigger
 * checks only the transitions registered under that trigger, then passes the trigger down to a
 * nested machine.
 */
using System.Collections.Generic;
using XPI;

namespace Hotfix.FSM
{
	/// <summary>
	/// 状态机，本身也是状态，可以作为子状态嵌套在其他状态机中
	/// </summary>
	public class StateMachine : State, ITriggerable
	{
		/// <summary>
		/// GetBundle creates bundles on demand, so a transition may be added before its source
		/// state exists. ChangeState still refuses a name whose bundle holds no state.
		/// </summary>
		private Dictionary<string, StateBundle> _bundles = new Dictionary<string, StateBundle>();

		private string _startState;

		/// <summary>
		/// 等待当前状态允许退出后再进入的状态
		/// </summary>
		private string _pendingState;

		/// <summary>
		/// 当前激活的状态
		/// </summary>
		public State ActiveState { get; private set; }

		public string ActiveStateName => ActiveState?.name;

		/// <summary>
		/// 添加状态，第一个添加的状态为默认开始状态
		/// </summary>
		public void AddState(string name, State state)
		{
			state.name = name;
			state.machine = this;
			state.Init();
			GetBundle(name).state = state;
			if (_startState == null)
			{
				_startState = name;
			}
		}

		public void SetStartState(string name)
		{
			_startState = name;
		}

		/// <summary>
		/// 添加迁移线，在其来源状态激活时每次OnLogic检查
		/// </summary>
		public void AddTransition(Transition transition)
		{
			transition.Init();
			GetBundle(transition.from).AddTransition(transition);
		}

		/// <summary>
		/// 添加扳机迁移线，只在Trigger传入该扳机时检查
		/// </summary>
		public void AddTriggerTransition(string trigger, Transition transition)
		{
			transition.Init();
			GetBundle(transition.from).AddTriggerTransition(trigger, transition);
		}

		public override void OnEnter()
		{
			base.OnEnter();
			_pendingState = null;
			// If no state was added, _startState is null, so ChangeState only logs an error and
			// ActiveState stays as it was.
			ChangeState(_startState);
		}

		public override void OnLogic()
		{
			base.OnLogic();
			if (ActiveState == null)
			{
				return;
			}

			// 等待退出的状态每帧再询问一次是否可以退出
			if (_pendingState != null)
			{
				ActiveState.RequestExit();
			}
			else if (_bundles.TryGetValue(ActiveState.name, out var bundle) && bundle.transitions != null)
			{
				foreach (var transition in bundle.transitions)
				{
					if (transition.ShouldTransition())
					{
						// The transition or its condition can ask to skip the current state's exit
						// time. Only the first transition that passes fires on a tick.
						RequestStateChange(transition.to, transition.instantly || (transition.condition?.instantly ?? false));
						break;
					}
				}
			}

			// A state entered by an instant change above already runs its OnLogic in this same
			// tick.
			ActiveState?.OnLogic();
		}

		public override void OnExit()
		{
			if (ActiveState != null)
			{
				ActiveState.OnExit();
				ActiveState = null;
			}
			_pendingState = null;
			base.OnExit();
		}

		/// <summary>
		/// 请求切换状态；当前状态需要退出时间时，先等待它调用StateCanExit
		/// </summary>
		public void RequestStateChange(string name, bool forceInstantly = false)
		{
			if (!forceInstantly && ActiveState != null && ActiveState.needsExitTime)
			{
				_pendingState = name;
				ActiveState.RequestExit();
				return;
			}
			ChangeState(name);
		}

		/// <summary>
		/// 当前状态通知可以退出，进入等待中的状态
		/// </summary>
		public void StateCanExit()
		{
			if (_pendingState == null)
			{
				return;
			}
			var next = _pendingState;
			_pendingState = null;
			ChangeState(next);
		}

		/// <summary>
		/// 检查当前状态的扳机迁移线，没有满足的则交给当前状态（子状态机）处理
		/// </summary>
		public void Trigger(string trigger)
		{
			if (ActiveState == null)
			{
				return;
			}
			if (_bundles.TryGetValue(ActiveState.name, out var bundle)
				&& bundle.triggerToTransitions != null
				&& bundle.triggerToTransitions.TryGetValue(trigger, out var transitions))
			{
				foreach (var transition in transitions)
				{
					if (transition.ShouldTransition())
					{
						RequestStateChange(transition.to, transition.instantly);
						return;
					}
				}
			}
			(ActiveState as ITriggerable)?.Trigger(trigger);
		}

		private StateBundle GetBundle(string name)
		{
			if (!_bundles.TryGetValue(name, out var bundle))
			{
				bundle = new StateBundle();
				_bundles.Add(name, bundle);
			}
			return bundle;
		}

		private void ChangeState(string name)
		{
			// For an unknown name the current state stays active and nothing else changes.
			if (name == null || !_bundles.TryGetValue(name, out var bundle) || bundle.state == null)
			{
				Log.Error("状态机中不存在状态: " + name);
				return;
			}

			// The old state exits before the new state's transitions are reset and it enters, so
			// the two states are never active together.
			ActiveState?.OnExit();
			ActiveState = bundle.state;
			if (bundle.transitions != null)
			{
				foreach (var transition in bundle.transitions)
				{
					transition.OnEnter();
				}
			}
			if (bundle.triggerToTransitions != null)
			{
				foreach (var transitions in bundle.triggerToTransitions.Values)
				{
					foreach (var transition in transitions)
					{
						transition.OnEnter();
					}
				}
			}
			ActiveState.OnEnter();
		}
	}
}
