/*
 * Runs a round-based answer game in which each correct answer sends one item effect flying to the
 * waypoint of a DOTweenPath picked by the current round. It then walks the character there by
 * moving the path transform, which the character and camera are looked up under.
 * _currentRoundCount is the shared index into the waypoints and is advanced only after each walk.
 * FindGameObject must fill the scene references before any answer is handled. After the final
 * round the camera glides to an end point before the base answer handling runs.
 */
using System;
using System.Collections;
using UnityEngine;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using DG.Tweening;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
	public class HsSiMaQian0302Block:HsGameBaseBlock
	{
		private Animator _characterAnim;
		private Transform _itemEffectTran;
		private Vector3 _pos;

		public const string NAME = "HsSiMaQian0302Block";
		private Camera _sceneCamera;
		private Transform _cameraEndPoint;
		private DOTweenPath _wayPointsPath;
		private GameObject _targetEffect;
		private GameObject _targetDisapearEffect;

		protected override void InitData()
		{
			base.InitData();
			_itemEffectPath = GetCommonItemEffectPath();
			// With a single effect instance, InitGameData can take index 0 of _itemEffectTrans as
			// the only flying effect.
			_itemEffectNum = 1;

			_characterAnim = FindObjectInGame<Animator>("路径/多宝");
		}

		protected override async UniTask Load()
		{
			// SuppressCancellationThrow swallows cancellation, so the animator load below is still
			// attempted if the base load was cancelled.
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
			// The flying effect is hidden once the right-answer sound plays.
			_itemEffectTran.gameObject.SetActive(false);
			PlayItemEffectRightSound();
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			// The base answer handling is deferred until the coroutine finishes its walk sequence.
			item.SpecialHide();
			AddCoroutine(ItemEffectFly(item));
		}

		IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
		{
			PlayItemEffectFlySound();
			// The waypoint is indexed by the current round, so wps needs at least RoundCount
			// entries.
			_pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
			_itemEffectTran.transform.position = item.transform.position;
			_itemEffectTran.gameObject.SetActive(true);
			_itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
			yield return Coro.Wait(1f);
			_targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
			_targetEffect.SetActive(true);
			_targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
			// The disappear marker is placed now but stays hidden until the walk is almost over.
			_targetDisapearEffect.SetActive(false);
			PlayDuoBaoWalkEffectSound(true);
			yield return Coro.Wait(0.5f);
			_characterAnim.SetTrigger("Walk");
			PlayDuoBaoWalkSound(true);
			_characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
			// The path moves for 1.5 s; the waits of 1.1 s and 0.4 s below add up to that same
			// duration.
			_wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
			yield return Coro.Wait(1.1f);
			_targetEffect.SetActive(false);
			_targetDisapearEffect.SetActive(true);
			PlayDuoBaoWalkEffectSound(false);
			yield return Coro.Wait(0.4f);
			// Before the counter advances, the timing is 1 + 0.5 + 1.1 + 0.4 = 3 s after the
			// answer.
			_currentRoundCount++;
			PlayDuoBaoWalkSound(false);
			if (_currentRoundCount == RoundCount)
			{
				_characterAnim.SetTrigger("Happy");
				PlayDuoBaoHappySound();
				_characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f);
				_sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f);
				// The base answer handling runs only after the delayed camera move completes,
				// which is 1.5 s later.
				_sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).OnComplete(() =>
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
			_sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
			_cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
			_wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
			_targetEffect = FindObjectInGame("目标点标识");
			_targetDisapearEffect = FindObjectInGame("目标点标识消失");
		}
	}
}
