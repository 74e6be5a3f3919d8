/*
 * Runs a round-based game in which each right answer sends one item effect toward the next
 * waypoint of a DOTween path and then walks the character there. ItemEffectFly indexes the
 * waypoints by _currentRoundCount and increments it only at its end, so every step of a round uses
 * the same waypoint. After the last round the character turns to the camera. The camera then moves
 * to its end point before the base right-answer handling runs.
 */
using System.Collections;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
	public class HsXuanZang0203Block : HsGameBaseBlock
	{
		private Animator _characterAnim;

		private Transform _itemEffectTran;

		private Vector3 _pos;

		public const string NAME = "HsXuanZang0203Block";

		private Camera _sceneCamera;

		private Transform _cameraEndPoint;

		private DG.Tweening.DOTweenPath _wayPointsPath;

		private GameObject _targetEffect;

		private GameObject _targetDisapearEffect;

		protected override void InitData()
		{
			base.InitData();
			_itemEffectPath = GetCommonItemEffectPath();
			_itemEffectNum = 1;
			// The character animator is found here, before Load, because Load passes it to
			// LoadDuobaoCommonAnimator.
			_characterAnim = FindObjectInGame<Animator>("路径/多宝");
		}

		protected override async UniTask Load()
		{
			// Cancellation is suppressed on both awaits, so a cancelled base load does not throw
			// and the animator load is still awaited.
			await base.Load().SuppressCancellationThrow();
			await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
		}

		protected override void InitGameData()
		{
			base.InitGameData();
			_itemEffectTran = _itemEffectTrans[0];
		}

		protected override void PlayRightSound()
		{
			base.PlayRightSound();
			_itemEffectTran.gameObject.SetActive(value: false);
			PlayItemEffectRightSound();
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			item.SpecialHide();
			AddCoroutine(ItemEffectFly(item));
		}

		private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
		{
			PlayItemEffectFlySound();
			// The path needs at least RoundCount waypoints, since each round indexes one.
			_pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
			_itemEffectTran.transform.position = item.transform.position;
			_itemEffectTran.gameObject.SetActive(value: true);
			_itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
			yield return Coro.Wait(1f);
			_targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
			_targetEffect.SetActive(value: true);
			_targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
			// The disappear marker is placed now but stays inactive until the walk ends.
			_targetDisapearEffect.SetActive(value: false);
			PlayDuoBaoWalkEffectSound(true);
			yield return Coro.Wait(0.5f);
			_characterAnim.SetTrigger("Walk");
			PlayDuoBaoWalkSound(true);
			_characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
			// Moving the path object carries its child character; the 1.5 s move ends exactly
			// after the following 1.1 s and 0.4 s waits.
			_wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
			yield return Coro.Wait(1.1f);
			_targetEffect.SetActive(value: false);
			_targetDisapearEffect.SetActive(value: true);
			PlayDuoBaoWalkEffectSound(false);
			yield return Coro.Wait(0.4f);
			_currentRoundCount++;
			PlayDuoBaoWalkSound(false);
			// A normal round reaches the base handler after 3 s of waits (1 + 0.5 + 1.1 + 0.4);
			// the final round adds a 0.5 s delay and a 1 s camera move.
			if (_currentRoundCount == RoundCount)
			{
				_characterAnim.SetTrigger("Happy");
				PlayDuoBaoHappySound();
				// AxisConstraint.Y limits the turn to the vertical axis, so the character does not
				// tilt.
				_characterAnim.transform.DOLookAt(_sceneCamera.transform.position, 0.3f, AxisConstraint.Y).SetLink(_characterAnim.gameObject);
				_sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).SetDelay(0.5f)
					.OnComplete(delegate
					{
						base.OnAnswerRight(item);
					});
			}
			else
			{
				_characterAnim.SetTrigger("Idle");
				base.OnAnswerRight(item);
			}
		}

		protected override void FindGameObject()
		{
			base.FindGameObject();
			_sceneCamera = FindObjectInGame<Camera>("路径/Camera");
			_cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
			_wayPointsPath = FindObjectInGame<DG.Tweening.DOTweenPath>("路径");
			_targetEffect = FindObjectInGame("目标点标识");
			_targetDisapearEffect = FindObjectInGame("目标点标识消失");
		}
	}
}
