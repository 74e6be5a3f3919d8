/*
 * Gives a widget its own ISObject: a new SObjectInternal is made after base initialization and
 * disposed after base teardown, so RefSObject is null before Initialize runs.
 */
using ILRuntime.Redstone;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.Events;
using System;

namespace Hotfix.ChineseCharacter.OpenGift
{

	public class BaseWidgetWithSObject : BaseWidget
	{
		public ISObject RefSObject { get; private set; }

		protected BaseWidgetWithSObject(Transform transform) : base(transform)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			RefSObject = new SObjectInternal();
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			RefSObject?.Dispose();
		}
	}
}
