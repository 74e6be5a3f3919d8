/*
 * Measures seconds since construction or the last Reset using Time.time. Its comparison operators
 * let a Timer be compared directly with a duration, for example timer >= 1.5.
 */
using UnityEngine;

namespace Hotfix.FSM
{
	/// <summary>
	/// 简单计时器
	/// </summary>
	public class Timer
	{
		public float startTime;

		/*流逝时间，秒精度*/
		public float Elapsed => Time.time - startTime;

		public Timer()
		{
			startTime = Time.time;
		}

		public void Reset()
		{
			startTime = Time.time;
		}

		/// <summary>
		/// Time.time is the scaled time at the start of the frame, so Elapsed follows the time
		/// scale and stays the same within one frame.
		/// </summary>
		public static bool operator >(Timer timer, float duration)
		{
			return timer.Elapsed > duration;
		}

		public static bool operator <(Timer timer, float duration)
		{
			return timer.Elapsed < duration;
		}

		public static bool operator >=(Timer timer, float duration)
		{
			return timer.Elapsed >= duration;
		}

		public static bool operator <=(Timer timer, float duration)
		{
			return timer.Elapsed <= duration;
		}
	}
}
