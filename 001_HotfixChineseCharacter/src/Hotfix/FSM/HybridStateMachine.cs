/*
 * A state machine that can also run as a state. It restarts its timer on every entry and calls its
 * callbacks after the base enter, logic and exit steps.
 */
using System;
using XPI;
namespace Hotfix.FSM
{
	/// <summary>
	/// 混合型状态机，可以当作状态执行DO操作
	/// </summary>
	public class HybridStateMachine : StateMachine
	{
		public Timer timer = new Timer();
		public Action<HybridStateMachine> onEnter;
		public Action<HybridStateMachine> onLogic;
		public Action<HybridStateMachine> onExit;

		public override void OnEnter()
		{
			base.OnEnter();
			timer.Reset();
			onEnter?.Invoke(this);
		}

		public override void OnLogic()
		{
			base.OnLogic();
			onLogic?.Invoke(this);
		}

		public override void OnExit()
		{
			base.OnExit();
			onExit?.Invoke(this);
		}
	}

}
