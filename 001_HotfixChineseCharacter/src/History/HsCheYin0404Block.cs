/*
 * Runs a carriage round in which each correct answer flies one effect object from the chosen item
 * into the carriage, then plays a burst of movement. InitData asks for a single common item
 * effect. FindGameObject resolves the camera, the two animators and three scene markers.
 * InitGameData relies on the `_effectPos` marker that FindGameObject resolved. While the player is
 * choosing, the cy0404001 sound loops. That sound is stopped on each answer and again on removal.
 * Each answer ends with base.OnAnswerRight, called from a delayed callback.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
	/// <summary>
	/// 多宝赶车
	/// </summary>
	public class HsCheYin0404Block : HsGameBaseBlock
	{
		#region 变量
		private ZhuiZhu_Street2Widget _sceneWidget;

		private Camera _targetCamera;

		private Animator _carAnim;

		private Animator _characterAni;

		private Transform _endPos;

		private Transform _cameraPos;

		private Transform _effectPos;

		private Vector3 _pos;
		#endregion

		public const string NAME = "HsCheYin0404Block";

		#region 系统函数
		protected override void InitData()
		{
			base.InitData();

			_itemEffectPath = GetCommonItemEffectPath();
			_itemEffectNum = 1;
		}

		protected override void InitGameData()
		{
			_sceneWidget = AddWidget<ZhuiZhu_Street2Widget>(_sceneObj.transform);
			_sceneWidget.InitBackgroundAutoMove();

			// The flight target is computed once from the marker, with no camera passed in. Every
			// later answer flies to this cached point, even after the carriage has moved.
			_pos = OnSetPos(_effectPos.position, null);

			_carAnim.transform.parent.gameObject.SetActive(true);
			Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0404001.ogg", Token, true);
		}

		protected override void PlayRightSound()
		{
			base.PlayRightSound();

			PlayItemEffectRightSound();
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			Transform tran = _itemEffectTrans[0];

			tran.position = item.transform.position;
			// Deactivating and then reactivating the effect makes its enable-time behaviour run
			// again on every answer, even when it was already active.
			tran.gameObject.SetActive(false);
			tran.gameObject.SetActive(true);

			tran.DOMove(_pos, 1f).OnComplete(() =>
			{
				// The round counter only advances when the one-second flight finishes, not when
				// the item is clicked.
				_currentRoundCount++;

				// The idle loop is stopped before either branch plays cy0404002. The intermediate
				// branch restarts the loop afterwards; the final branch does not.
				var au = Audio.Sound.GetInfo("hscharactercheyin.seg/audio/sound/cy0404001.ogg");
				au?.Stop(false, true);

				if (_currentRoundCount == RoundCount)
				{
					// The background stops only after a 2 s interval, while the carriage is
					// already moving.
					DOTween.Sequence().AppendInterval(2f).AppendCallback(() =>
					{
						_sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 1f);
					}).SetLink(_sceneWidget.gameObject);

					Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0404002.ogg", Token, false);
					// Both animators ramp Speed from 0 to 1 over 1 s. SetUpdate(true) runs these
					// tweens independently of Time.timeScale.
					DOTween.To(() => 0f, x => _carAnim.SetFloat("Speed", x), 1f, 1f).SetLink(_carAnim.gameObject).SetUpdate(true);
					DOTween.To(() => 0f, x => _characterAni.SetFloat("Speed", x), 1f, 1f).SetLink(_characterAni.gameObject).SetUpdate(true);

					// After a 4 s delay, Speed ramps back from 1 to 0 over 1 s. It reaches 0 at 5
					// s, which matches the 5 s carriage and camera moves.
					DOTween.To(() => 1f, x => _carAnim.SetFloat("Speed", x), 0f, 1f).SetDelay(4).SetLink(_carAnim.gameObject).SetUpdate(true);
					DOTween.To(() => 1f, x => _characterAni.SetFloat("Speed", x), 0f, 1f).SetDelay(4).SetLink(_characterAni.gameObject).SetUpdate(true);

					// The carriage is moved through the parent of its animator, so the carriage
					// and the character travel together.
					_carAnim.transform.parent.DOMove(_endPos.position, 5).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
					_targetCamera.transform.DOMove(_cameraPos.position, 5).SetEase(Ease.InOutQuad).OnComplete(() =>
					{
						_carAnim.SetTrigger("Idle");
						_characterAni.SetTrigger("Idle");

						// The base handler runs only once the camera reaches its end point, which
						// is after the Idle triggers.
						base.OnAnswerRight(item);
					}).SetLink(_targetCamera.gameObject);
				}
				else
				{
					// On an intermediate round, the background speeds up instead of stopping.
					_sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 3f, 2f);
					Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0404002.ogg", Token, false);
					DOTween.To(() => 0f, x => _characterAni.SetFloat("Speed", x), 1f, 1f).SetLink(_characterAni.gameObject).SetUpdate(true);
					DOTween.To(() => 0f, x => _carAnim.SetFloat("Speed", x), 1f, 1f).SetLink(_carAnim.gameObject).SetUpdate(true);

					// After the timeout, Speed eases back to 0 over 1.5 s and the idle loop
					// restarts. The base handler is then called at once, without waiting for the
					// ramp to finish.
					AddTimeOut(() =>
					{
						DOTween.To(() => 1f, x => _carAnim.SetFloat("Speed", x), 0f, 1.5f).SetEase(Ease.InOutQuad).SetLink(_carAnim.gameObject).SetUpdate(true);
						DOTween.To(() => 1f, x => _characterAni.SetFloat("Speed", x), 0f, 1.5f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).SetUpdate(true);

						Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0404001.ogg", Token, true);

						base.OnAnswerRight(item);
					}, 3);
				}
			}).SetLink(tran.gameObject);
		}

		protected override void OnRemoved()
		{
			base.OnRemoved();

			// The idle sound was started as a loop, so it has to be stopped explicitly when the
			// block is removed.
			var au = Audio.Sound.GetInfo("hscharactercheyin.seg/audio/sound/cy0404001.ogg");
			au?.Stop(false, true);
		}
		#endregion

		#region 方法
		protected override void FindGameObject()
		{
			base.FindGameObject();
			_targetCamera = FindObjectInGame<Camera>("Camera");
			_carAnim = FindObjectInGame<Animator>("马车/汉字@马车_互动_移动");
			_characterAni = FindObjectInGame<Animator>("马车/多宝_NOani_0");
			_endPos = FindObjectInGame<Transform>("场景/EndPos");
			_cameraPos = FindObjectInGame<Transform>("场景/CameraPos");
			_effectPos = FindObjectInGame<Transform>("马车/Horse");
		}
		#endregion
	}
}
