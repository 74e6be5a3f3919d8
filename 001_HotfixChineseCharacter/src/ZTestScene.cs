/*
 * Describes the "ZTest" scene with the Normal tag; OnInit creates a ZTestSceneView for it, while
 * OnAwake and OnDispose do nothing.
 */
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter
{
	public sealed class ZTestScene : HotfixScene
	{
		// 场景tag
		public override Tag SceneTag => Tag.Normal;

		// 场景名称
		protected override string SceneName()
		{
			return "ZTest";
		}

		// 初始化
		protected override void OnInit()
		{
			// The new view is created but not stored.
			new ZTestSceneView(this);
		}

		/// <summary>
		/// 唤醒
		/// </summary>
		protected override void OnAwake()
		{
			
		}

		// 释放
		protected override void OnDispose()
		{
			
		}
	}
}
