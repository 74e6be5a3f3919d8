/*
 * Shows, moves and animates the large sun. Show pops it in from zero scale with an overshoot,
 * MoveToPos tweens its world position, and PlayIdle and PlayTalk fire Animator triggers.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e5
{
	public class SunControlWidget : BaseWidget
	{
		public Transform Sun { get; private set; }

		public Animator SunAnim { get; private set; }

		protected SunControlWidget(Transform transform)
			: base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			Sun = transform;
			SunAnim = BaseView.FindObject("centerP/日_NOani_0", transform).GetComponent<Animator>();
		}

		public void Show()
		{
			Sun.localScale = Vector3.zero;
			Sun.DOScale(1f, 0.5f).SetEase(Ease.OutBack)
				.SetLink(Sun.gameObject);
			gameObject.SetActive(value: true);
		}

		public void Hide()
		{
			// Hide scales the animator's parent to zero, while Show works on Sun itself, so the
			// two act on different transforms.
			SunAnim.transform.parent.DOScale(0f, 0.5f).SetLink(SunAnim.transform.parent.gameObject);
		}

		public void MoveToPos(Vector3 pos, float d)
		{
			Sun.DOMove(pos, d).SetLink(Sun.gameObject);
		}

		public void PlayIdle()
		{
			SunAnim.SetTrigger("Idle");
		}

		public void PlayTalk()
		{
			SunAnim.SetTrigger("Talk");
		}
	}
}
