/*
 * Holds a duck's animator and child objects found by name, and builds bubble paths from two path
 * objects. Initialize copies Path1 and Path2, which InitFinder assigns, into pathPoint. SetPath
 * turns each path object into a point array made of its own position followed by each child's
 * position.
 */
using Babybus.Evo.Caching;
using UnityEngine;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.OpenGift
{
	public class DuckControllerWidget : BaseWidget
	{
		public Animator DuckAnim { get; private set; }
		public GameObject GeneratePoint { get; private set; }
		public GameObject Path1 { get; private set; }
		public GameObject Path2 { get; private set; }
		public Transform[] pathPoint = new Transform[2];
		public List<Vector3[]> bubblePath = new List<Vector3[]>();
		protected override void Initialize()
		{
			base.Initialize();
			pathPoint[0] = Path1.transform;
			pathPoint[1] = Path2.transform;
		}

		/// <summary>
		/// 停止吹泡泡
		/// </summary>
		public void StopBubble()
		{
			// Speed zero freezes the animator on its current frame without changing state; Bubble
			// restores speed 1 before triggering.
			DuckAnim.speed = 0;
		}

		/// <summary>
		/// 鸭子吹泡泡
		/// </summary>
		public void Bubble()
		{
			DuckAnim.speed = 1;
			DuckAnim.SetTrigger("Bubble");
		}
		
		/// <summary>
		/// 设置路径
		/// </summary>
		public void SetPath()
		{
			for (int i = 0; i < pathPoint.Length; i++)
			{
				// Example: a path object with 3 children gives a 4-element array, with index 0
				// being the path object itself.
				Vector3[] temp = new Vector3[pathPoint[i].childCount + 1];
				// bubblePath is indexed by i below, so the list must be empty when SetPath is
				// called.
				bubblePath.Add(temp);
				temp[0] = pathPoint[i].position;
				for (int j = 0; j < pathPoint[i].childCount; j++)
				{
					bubblePath[i][j + 1] = pathPoint[i].GetChild(j).position;
				}
			}
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			DuckAnim = gameObject.GetComponent<Animator>();
			this.GeneratePoint = BaseView.FindObject("生成点1", transform);
			Path1 = BaseView.FindObject("路径点1", transform);
			Path2 = BaseView.FindObject("路径点2", transform);
		}

		protected DuckControllerWidget(Transform transform) : base(transform)
		{
		}

	}
}
