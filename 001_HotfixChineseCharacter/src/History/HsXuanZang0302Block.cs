/*
 * Runs a round-based answer block. Each right answer sends one flying effect from the chosen item
 * toward the current waypoint of a DOTweenPath, then walks the character there. _currentRoundCount
 * picks the waypoint for the round and is increased only after the walk, so rounds use wps[0],
 * wps[1] and so on in order. On the last round the character turns and plays its happy animation,
 * and the camera rig moves to an end point. The base right-answer handling waits for that move to
 * end; on earlier rounds it runs right after the walk.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
	public class HsXuanZang0302Block : HsGameBaseBlock
	{
		public new const string NAME = "HsXuanZang0302Block";


		private Camera        _sceneCamera;
		private Transform     _cameraEndPoint;
		private Animator      _characterAnim;
		private DOTweenPath   _wayPointsPath;
		private Transform     _itemEffectTran;
		private GameObject    _targetEffect;
		private GameObject    _targetDisapearEffect;
		private Vector3       _pos;

		protected override void InitData()
		{
			base.InitData();
			_itemEffectPath = GetCommonItemEffectPath();
			_itemEffectNum  = 1;
			_characterAnim  = FindObjectInGame<Animator>("路径/多宝");
		}


		protected override async UniTask Load()
		{
			await base.Load().SuppressCancellationThrow();

			await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
		}

		protected override void InitGameData()
		{
			base.InitGameData();
			// Index 0 is the only entry used, matching the effect count of one set in InitData.
			_itemEffectTran = _itemEffectTrans[0];
		}

		protected override void PlayRightSound()
		{
			base.PlayRightSound();
			_itemEffectTran.gameObject.SetActive(false);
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
			_pos                               = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
			_itemEffectTran.transform.position = item.transform.position;
			_itemEffectTran.gameObject.SetActive(true);
			// The 1-second move matches the 1-second wait below, so the target markers appear as
			// the effect arrives.
			_itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
			yield return Coro.Wait(1);
			_targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
			_targetEffect.SetActive(true);
			_targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
			_targetDisapearEffect.SetActive(false);
			PlayDuoBaoWalkEffectSound(true);
			yield return Coro.Wait(0.5f);
			_characterAnim.SetTrigger("Walk");
			PlayDuoBaoWalkSound(true);
			_characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
			// Moves the path object itself for 1.8 seconds. The waits of 1.4 and 0.4 seconds below
			// add up to the same 1.8, so the round counter is increased as the walk ends.
			_wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f).SetLink(_wayPointsPath.gameObject);
			yield return Coro.Wait(1.4f);
			_targetEffect.SetActive(false);
			_targetDisapearEffect.SetActive(true);
			PlayDuoBaoWalkEffectSound(false);
			yield return Coro.Wait(0.4f);
			_currentRoundCount++;
			PlayDuoBaoWalkSound(false);

			// With RoundCount 3, rounds use wps[0] to wps[2], and the third increase brings the
			// counter to 3, which takes this branch.
			if (_currentRoundCount == RoundCount)
			{
				_characterAnim.SetTrigger("Happy");
				PlayDuoBaoHappySound();
				_characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
				// 转向
				_sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
				// The base handler waits for this move, which is a 0.5-second delay plus 1 second.
				_sceneCamera.transform.parent.DOMove(_cameraEndPoint.position,      1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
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
			_sceneCamera   = FindObjectInGame<Camera>("路径/Camera/Camera");
			_cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
			_wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
			_targetEffect        = FindObjectInGame("目标点标识");
			_targetDisapearEffect = FindObjectInGame("目标点标识消失");
		}
	}
}
