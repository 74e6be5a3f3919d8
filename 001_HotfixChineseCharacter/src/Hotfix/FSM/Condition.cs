/*
 * Defines the conditions that Transition.ShouldTransition polls: each subclass answers CanSatisfy,
 * and the owning transition forwards its Init and OnEnter hooks to them. The variants cover a time
 * delay, a key release, a key press and an always-true case.
 */
using System;
using System.Data.Common;
using UnityEngine;
using XPI;

namespace Hotfix.FSM
{
	public abstract class Condition
	{
		public bool instantly = false;

		public abstract bool CanSatisfy();

		/*来自迁移线的方法，用于处理数据传递*/

		/// <summary>
		/// 迁移线初始化
		/// </summary>
		public virtual void Init()
		{
		}

		/// <summary>
		/// 通常是监听器等
		/// </summary>
		public virtual void OnEnter()
		{
		}
	}


	/// <summary>
	/// 特定时间延迟后进行
	/// </summary>
	public class ConditionAfter : Condition
	{
		[ShowInEditor]
		public float delay;

		public Timer timer;

		public ConditionAfter()
		{
			timer = new Timer();
			// Until the editor sets it, delay starts as the new timer's startTime, which is
			// Time.time at construction.
			delay = timer.startTime;
		}

		public override void OnEnter()
		{
			// Restarting the timer on every entry makes the delay count from when the source state
			// was entered.
			timer.Reset();
		}

		public override bool CanSatisfy()
		{
			// Example: delay 2, entered at Time.time 10. At 11.5 elapsed is 1.5, which is under 2,
			// so the result is false; from 12 on it is true.
			if (timer < delay)
			{
				return false;
			}

			return true;
		}
	}


	/// <summary>
	/// 特定按键按下
	/// </summary>
	public class ConditionKeyUp : Condition
	{
		[ShowInEditor]
		public KeyCode keyCode;

		public override bool CanSatisfy()
		{
			// Input.GetKeyUp is true only in the frame the key is released, so the release is seen
			// only if this is polled in that frame.
			return Input.GetKeyUp(keyCode);
		}
	}

	/// <summary>
	/// 特定按键按下
	/// </summary>
	[Serializable]
	public class ConditionKeyDown : Condition
	{
		[ShowInEditor]
		public KeyCode keyCode;

		public override bool CanSatisfy()
		{
			return Input.GetKeyDown(keyCode);
		}
	}

	/// <summary>
	/// 始终有效
	/// </summary>
	public class ConditionTrue : Condition
	{
		public override bool CanSatisfy()
		{
			return true;
		}
	}
}
