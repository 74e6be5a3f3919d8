/*
 * Runs a horse-chase scene in which each correct answer flies a slowdown effect to the horse,
 * which then slows, drops back and recovers. InitGameData attaches the scene widget, doubles the
 * background scroll speed and fixes the effect target from the horse's position. In each non-final
 * round the horse eases back and forward by _moveDistance before base.OnAnswerRight runs. The
 * final round stops the background and moves the camera instead.
 */
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using DG.Tweening;
using Sequence = DG.Tweening.Sequence;

//脚本工具生成的代码，此代码不要修改！！！
namespace Hotfix.ChineseCharacter.History
{
	public class HsCheYin0302Block : HsGameBaseBlock
	{
		public const string NAME = "HsCheYin0302Block";

		private Vector3 _effectPos;
		private ZhuiZhu_Street2Widget _sceneWidget;
		private Camera _targetCamera;
		private Transform _horseTran;
		private Animator _horseAnim;
		private Transform _cameraEndPoint;
		private GameObject _normalRunEffect;

		protected override void FindGameObject()
		{
			base.FindGameObject();
			_targetCamera = this.FindObjectInGame<UnityEngine.Camera>("Camera");
			_horseTran = this.FindObjectInGame<UnityEngine.Transform>("奔跑的马");
			_horseAnim = this.FindObjectInGame<UnityEngine.Animator>("奔跑的马/马");
			_normalRunEffect = FindObjectInGame("奔跑的马/马/马奔跑特效");
			_cameraEndPoint = this.FindObjectInGame<UnityEngine.Transform>("CameraEndPoint");
		}

		/// <summary>
		/// This is the local X offset the horse loses and then regains in each non-final round.
		/// </summary>
		private readonly int _moveDistance = 5;
		protected override void InitData()
		{
			base.InitData();
			_itemEffectPath = "hscharactercheyin.seg/effect/减速魔法特效/减速魔法特效.prefab";
			_itemEffectNum = 1;
		}

		protected override void InitGameData()
		{
			base.InitGameData();
			_sceneWidget = this.AddWidget<ZhuiZhu_Street2Widget>(_sceneObj.transform);
			_sceneWidget.InitBackgroundAutoMove();
			// Each background item's OriSpeed is doubled, and UpdateMoveSpeed then applies the new
			// value.
			foreach (var item in _sceneWidget.backgroundAutoMoveCtrl.BgItems)
			{
				item.OriSpeed *= 2;
				item.UpdateMoveSpeed();
			}

			_horseAnim.SetFloat("Speed", 1f);
			// This target is computed once, here, and is reused for every flight.
			_effectPos = OnSetPos(_horseTran.position);
		}

		protected override void PlayRightSound()
		{
			base.PlayRightSound();
			PlayItemEffectRightSound();
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			_currentRoundCount++;
			item.SpecialHide();
			PlayItemSlowDownFlySound();
			var effect = _itemEffectTrans[0];
			// Deactivating before repositioning restarts the effect from the answered item even if
			// it is still active.
			effect.gameObject.SetActive(false);
			effect.position = item.transform.position;
			effect.gameObject.SetActive(true);
			effect.DOMove(_effectPos, 1f).SetLink(effect.gameObject).OnComplete(() =>
			{
				Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0302001.ogg",
					Token, false);
				//最后一轮背景停住
				if (_currentRoundCount == RoundCount)
				{
					_sceneWidget.backgroundAutoMoveCtrl.OnStop(null);
				}

				if (_currentRoundCount == RoundCount)
				{
					_targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
					_normalRunEffect.SetActive(false);
					_horseAnim.SetTrigger("趔趄");
					base.OnAnswerRight(item);
				}
				else
				{
					// SetUpdate(true) makes the Speed fades ignore Time.timeScale. The horse eases
					// from local X, for example 10, to 5 over 1.5 s while Speed fades to 0, then
					// fades back to 1 while it returns to 10, and only then does the base handler
					// run.
					DOTween.To(() => 1f, x => _horseAnim.SetFloat("Speed", x), 0f, 1f).SetLink(_horseAnim.gameObject)
						.SetUpdate(true);
					_horseTran.DOLocalMoveX(_horseTran.localPosition.x - _moveDistance, 1.5f).SetEase(Ease.InQuad)
						.SetLink(_horseTran.gameObject).OnComplete(() =>
						{
							DOTween.To(() => 0f, x => _horseAnim.SetFloat("Speed", x), 1f, 1f).SetLink(_horseTran.gameObject)
								.SetUpdate(true);
							_horseTran.DOLocalMoveX(_horseTran.localPosition.x + _moveDistance, 1.5f).SetEase(Ease.InQuad)
								.SetLink(_horseTran.gameObject).OnComplete(() =>
								{
									base.OnAnswerRight(item);
								});
						});
				}
			});
		}
	}
}
