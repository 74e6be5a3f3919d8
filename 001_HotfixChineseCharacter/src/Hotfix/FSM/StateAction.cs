/*
 * A state whose enter, logic and exit steps are supplied as delegates, with an optional canExit
 * check that gates requested exits.
 */
using System;
using System.Data.Common;
using XPI;

namespace Hotfix.FSM
{
	/// <summary>
	/// 回调式状态
	/// </summary>
	public class StateAction : StateBasic
	{
		public Action<StateAction> onEnter;
		public Action<StateAction> onLogic;
		public Action<StateAction> onExit;
		public Func<StateAction, bool> canExit;

		public override void OnEnter()
		{
			onEnter?.Invoke(this);
		}

		public override void OnLogic()
		{
			onLogic?.Invoke(this);
		}

		public override void OnExit()
		{
			onExit?.Invoke(this);
		}


		public override void RequestExit()
		{
			// Without exit time, the exit is granted at once. Otherwise it is granted only if
			// canExit is set and returns true; if not, the request does nothing.
			if (!needsExitTime || (canExit != null && canExit.Invoke(this)))
			{
				machine.StateCanExit();
			}
		}
	}

}
