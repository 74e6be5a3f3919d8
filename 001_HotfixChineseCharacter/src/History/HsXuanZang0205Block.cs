/*
 * Runs a round-based game in which each right answer flies a fire magic-circle effect to the
 * bonfire and makes the fire grow. The first right answer lights the bonfire and starts a looping
 * sound. Each later answer lowers and enlarges the fire by steps that spread a total scale gain of
 * 1.1 and a drop of 0.84 over the remaining rounds. After the last round the camera moves and the
 * base handler runs.
 */
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
	public class HsXuanZang0205Block : HsGameBaseBlock
	{
		private Transform _itemEffect;

		private Vector3 _effectEndPos;

		private float _bonfireFactor;
		private float _bonfireFactorY;

		public const string NAME = "HsXuanZang0205Block";

		private Camera _sceneCamera;

		private Transform _cameraEndPoint;

		private Transform _bonfire;

		protected override void InitData()
		{
			base.InitData();
			_itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.火魔法阵);
			_itemEffectNum = 1;
		}

		protected override void InitGameData()
		{
			base.InitGameData();
			_itemEffect = _itemEffectTrans[0];
			// The target is the screen-side position of the bonfire's parent, flattened to z 0.
			_effectEndPos = OnSetPos(_bonfire.parent.position, _sceneCamera);
			_effectEndPos.z = 0f;
			// Example: RoundCount 3 gives steps of 0.55 and -0.42, applied in rounds two and
			// three. With RoundCount 1 the float division yields infinity, but the steps are never
			// used.
			_bonfireFactor = 1.1f / (RoundCount - 1);
			_bonfireFactorY = -0.84000003f / (RoundCount - 1);
		}

		protected override void PlayRightSound()
		{
			base.PlayRightSound();
			PlayItemEffectRightSound();
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
			// The count rises before the flight, so the completion callback sees the round just
			// answered.
			_currentRoundCount++;
			_itemEffect.position = item.transform.position;
			_itemEffect.gameObject.SetActive(value: false);
			// Toggling off then on re-enables the effect even if it is still active from the
			// previous round.
			_itemEffect.gameObject.SetActive(value: true);
			_itemEffect.DOMove(_effectEndPos, 1f).SetLink(_itemEffect.gameObject).OnComplete(delegate
			{
				if (1 == _currentRoundCount)
				{
					Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", base.Token, loop: true);
					EffectManager.PlayHolders(_bonfire.name, _bonfire.gameObject);
				}
				else
				{
					_bonfire.DOLocalMoveY(_bonfireFactorY, 0.2f).SetRelative().SetLink(_bonfire.gameObject);
					_bonfire.DOScale(_bonfireFactor, 0.2f).SetRelative().SetLink(_bonfire.gameObject);
				}
				if (RoundCount == _currentRoundCount)
				{
					_sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.3f).SetLink(_sceneCamera.gameObject);
					_sceneCamera.DONearClipPlane(2f, 1f).SetDelay(0.3f).SetLink(_sceneCamera.gameObject);
					// 1.8 s covers the 0.3 s delay and the 1 s camera and near-clip tweens, plus
					// 0.5 s.
					AddTimeOut(delegate
					{
						base.OnAnswerRight(item);
					}, 1.8f);
				}
				else
				{
					AddTimeOut(delegate
					{
						base.OnAnswerRight(item);
					}, 0.5f);
				}
			});
		}

		protected override void FindGameObject()
		{
			base.FindGameObject();
			_sceneCamera = FindObjectInGame<Camera>("Camera");
			_cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
			_bonfire = FindObjectInGame<Transform>("烽火/篝火特效");
		}
	}
}
