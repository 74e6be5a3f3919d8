using System.Collections.Generic;

namespace Hotfix.FSM
{
	public class StateBundle
	{
		/// <summary>
		/// 该状态包含的状态
		/// </summary>
		public State state;

		/// <summary>
		/// 来状态包含的迁移线
		/// </summary>
		public List<Transition> transitions;

		/// <summary>
		/// 包含的扳机条件转移
		/// </summary>
		public Dictionary<string, List<Transition>> triggerToTransitions;

		/// <summary>
		/// 添加一个迁移线转移
		/// </summary>
		/// <param name="t"></param>
		public void AddTransition(Transition t)
		{
			// Created on first add, so both collections stay null until then and readers must
			// allow for null.
			transitions ??= new List<Transition>();
			transitions.Add(t);
		}

		/// <summary>
		/// 添加一个扳机条件过渡
		/// </summary>
		/// <param name="trigger"></param>
		/// <param name="abstractTransition"></param>
		public void AddTriggerTransition(string trigger, Transition abstractTransition)
		{
			triggerToTransitions ??= new Dictionary<string, List<Transition>>();

			// Several transitions can share one trigger and are kept in the order added.
			if (!triggerToTransitions.TryGetValue(trigger, out var set))
			{
				set = new List<Transition>();
				triggerToTransitions.Add(trigger, set);
			}

			set.Add(abstractTransition);
		}
	}
}
