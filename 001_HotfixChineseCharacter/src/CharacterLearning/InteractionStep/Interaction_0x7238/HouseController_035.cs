/*
 * Moves its own transform along x from where it stood at Init to targetX at a constant speed. The
 * call order is SetX, then Init, then MoveToTarget; StopMove kills the transform's tweens.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7238
{
	public class HouseController_035 : BaseWidgetWithSObject
	{
		private float _oriXValue;

		private Transform _thisTrans;
		private float _speed;
		public float targetX = 10.6f;

		protected HouseController_035(Transform transform) : base(transform)
		{
		}

		public void SetX(float targetX)
		{
			this.targetX = targetX;
		}
		
		public void Init(float speed)
		{
			_thisTrans = transform;
			_speed= speed;
			_oriXValue=_thisTrans.position.x;
		}

		public void MoveToTarget()
		{
			// The duration is distance divided by speed. For example, from 0.6 to 10.6 at speed
			// 2.5 takes 4 s. A target below the start gives a negative duration.
			_thisTrans.DOMoveX(targetX, (targetX - _oriXValue) / _speed).SetLink(_thisTrans.gameObject).SetEase(Ease.Linear);
		}

		public void StopMove()
		{
			_thisTrans.DOKill();
		}

		protected override void InitFinder()
		{
			base.InitFinder();
		}

		public void FindOutside(Transform outParent)
		{
		}
	}
}
