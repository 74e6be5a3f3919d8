/*
 * A pooled bird that scales in, becomes tappable once that scale-in ends, and on a single tap
 * hides its sprite behind a hit effect and reports itself to the callback given to InitBird.
 * InitBird must run before Show and ResetItem, because it finds the effect object they toggle.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e5
{
	public class BirdFromSunItemWidget : ItemInPoolBaseWidget
	{
		private bool _isAction;

		private Action<BirdFromSunItemWidget> _onDown;

		private GameObject _hitEffect;

		private bool _isDownable;

		public GameObject birdObj;

		protected BirdFromSunItemWidget(Transform transform)
			: base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			birdObj = BaseView.FindObject("汉字新字教学@小鸟_NOani_0", transform);
		}

		public void InitBird(Action<BirdFromSunItemWidget> onDown)
		{
			gameObject.OnDown(OnDown);
			_isDownable = false;
			_onDown = onDown;
			_hitEffect = BaseView.FindObject("变身特效", transform);
			_hitEffect.SetActive(value: false);
		}

		public void Show()
		{
			_hitEffect.SetActive(value: false);
			_isDownable = false;
			_isAction = true;
			// The flag check in the callback stops a bird halted by StopAction during its 0.3 s
			// scale-in from becoming tappable afterwards.
			transform.DOScale(0f, 0.3f).From().OnComplete(delegate
			{
				if (null != gameObject && _isAction)
				{
					_isDownable = true;
				}
			})
				.SetLink(gameObject);
			gameObject.SetActive(value: true);
		}

		private void OnDown()
		{
			if (_isDownable)
			{
				// Kills every tween on this transform, including a flight path started by
				// BirdGeneratorWidget, so the hit effect stays where the bird was tapped.
				transform.DOKill();
				ChineseCharacterUtility.ChangeLayerAll(_hitEffect.transform, 12);
				_hitEffect.SetActive(value: true);
				birdObj.SetActive(value: false);
				_isDownable = false;
				_onDown?.Invoke(this);
				AppCore.Facade.SendNotification("scenecameracmds_shack_camera");
				Audio.Sound.Play("z_0x65e5.seg/audio/sound/sfxcgxzri00703.ogg");
			}
		}

		public void StopAction()
		{
			_isAction = false;
			_isDownable = false;
		}

		public override void ResetItem()
		{
			base.ResetItem();
			_isAction = false;
			gameObject.SetActive(value: false);
			birdObj.SetActive(value: true);
			_hitEffect.SetActive(value: false);
		}
	}
}
