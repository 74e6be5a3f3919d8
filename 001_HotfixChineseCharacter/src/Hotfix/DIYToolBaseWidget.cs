/*
 * Base class for DIY tool widgets. Most hooks are empty virtual methods that subclasses override,
 * while the trigger-based animation is shared: InitFinder finds an Animator among the children,
 * PlayAnim and StopAnim switch its triggers, and OnDispose stops any blink and fade.
 */
using System;
using UnityEngine;
using DG.Tweening;
namespace Hotfix.VehicleWorld
{
	public class DIYToolBaseWidget : BaseWidget
	{
		public LoadAssetsDataProxy.ToolType toolType;
		/// <summary>
		/// Subclasses cache the tool's original material here so SetNormalMat can restore it.
		/// </summary>
		protected Material _narmalMat;
		public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytoolbase.prefab";
		protected Animator _anim;
		protected bool _isStop = false;
		public virtual void BlinkTool()
		{
		}

		public virtual void StopBlinkTool()
		{
		}

		public virtual void FadeTool(bool isFade)
		{

		}

		public virtual void StopFade()
		{

		}

		public virtual void SetUnselectMat(Material m)
		{

		}
		public virtual void SetMat(Material m)
		{

		}
		public virtual void SetNormalMat()
		{

		}
		protected override void OnDispose()
		{
			if (null != gameObject)
			{
				StopBlinkTool();
				StopFade();
			}
		}

		protected DIYToolBaseWidget(Transform transform) : base(transform)
		{

		}
		protected override void InitFinder()
		{
			base.InitFinder();
			_anim = transform.GetComponentInChildren<Animator>();
		}
		public virtual void PlayAnim(string triggerName, Action callBack,float dis = 0)
		{
			if (null != _anim)
			{
				// Clears a pending "off" trigger so it cannot fire after this one.
				_anim.ResetTrigger("off");
				_anim.SetTrigger(triggerName);
			}
		}
		public virtual void StopAnim()
		{
			if (null != _anim)
			{
				// Clears a pending "on" so stopping is not undone by a trigger still queued.
				_anim.ResetTrigger("on");
				_anim.SetTrigger("off");
			}
		}
	}
}
