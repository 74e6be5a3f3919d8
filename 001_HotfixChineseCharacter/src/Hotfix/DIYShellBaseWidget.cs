/*
 * Base for car shell widgets. Initialize takes the first child as Model. StartBlink and
 * StopBlink(bool) wrap the subclass's BlinkShell and StopBlink, showing Model while blinking and
 * leaving it shown or hidden afterwards, as asked.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix
{
	public abstract class DIYShellBaseWidget : BaseShellWidget
	{
		protected T Find<T>(Transform replaceShell, string path)
		{
			return BaseView.Find<T>(path, replaceShell);
		}

		protected override void Initialize()
		{
			base.Initialize();
			Model = transform.GetChild(0).gameObject;
		}
		/// <summary>
		/// 车模型
		/// </summary>
		public GameObject Model { get; private set; }
		protected Tweener _blinkTween;
		public override void StartBlink()
		{
			BlinkShell();
			Model.SetActive(true);
		}

		public override void StopBlink(bool isDisplay)
		{
			StopBlink();
			Model.SetActive(isDisplay);
		}

		public abstract void BlinkShell();
		public abstract void StopBlink();

	}
}
