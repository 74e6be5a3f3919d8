using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98ce
{
	/// <summary>
	/// Returns bool; the callback is invoked by the handler when the move ends.
	/// </summary>
	public delegate bool Del_MoveWindToTarget( Vector3 target, Action callback );
	public enum DoorState
	{
		OPNING, // 开启
		GUIDANCE,// 召唤蛇
		OPEND, // 开启后
		CLOSING, // 关闭
		CLOSED, // 关闭后
		SHAKEING, // 摇晃门
	}
	public enum PlayState
	{
		NONE,// 没有玩
		ISBEGIN, // 开始玩
		ISFINISH, // 玩完了
	}
	/// <summary>
	/// Serializable so Unity can show and save it on components. IntervalTime is a float in the
	/// unit its user reads it as; OpenDoorSpeed is noted as ranging from 0 to 100.
	/// </summary>
	[Serializable]
	public struct WindPartData
	{


		public float IntervalTime; // 间隔时间

		public float OpenDoorSpeed; // 0~100 speed

		/// <summary>
		/// <para>试了试 口琴数达到这个目标开门，就开门了</para>
		/// </summary>
		public int TargetAccount;
	}
}
