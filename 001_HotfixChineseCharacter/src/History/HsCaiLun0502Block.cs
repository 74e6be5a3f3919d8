/*
 * Runs a chase scene: the character pursues an enemy across a background that moves by itself. On
 * each right answer the boom effect is re-shown and the single item effect flies from the answered
 * item to its resting spot. The character then speeds up, surges forward by _chaseDistance and
 * eases back by the same distance before base handling runs. On the final round, GoCatch replaces
 * that cycle with a scripted ending. The ending stops the background, exhausts the enemy, moves
 * the camera to the end point, and has the character brake, close in and celebrate. _characterAni
 * is looked up in InitData because Load later swaps its controller.
 */
using System;
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Cysharp.Threading.Tasks;
using Random = UnityEngine.Random;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
	public class HsCaiLun0502Block : HsGameBaseBlock
	{
		#region Field

		public const string NAME = "HsCaiLun0502Block";

		private readonly float _catchDistance = 2.1f;
		private readonly float _chaseDistance = 2.0f;
		private readonly float _chaseTime = 1.5f;
		private readonly float _backTime = 2.0f;
		private readonly float _endEffectDelayTime = 0.7f;

		private Animator _characterAni;
		private Animator _enemyAnima;
		private Camera _sceneCamera;

		private Transform _cameraEndPoint;


		private GameObject _breatheEffect;
		private GameObject _normalRunEffect;
		private GameObject _enemyRunEffect;
		private GameObject _fastRunEffect;
		private GameObject _boomEffect;

		private ZhuiZhu_Street2Widget _sceneWidget;

		#endregion

		#region Lifecycle

		protected override void InitData()
		{
			base.InitData();
			_itemEffectPath = GetCommonPursueItemEffectPath();
			_itemEffectNum = 1;
			_characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
		}

		protected override void InitGameData()
		{
			base.InitGameData();
			_sceneWidget = AddWidget<ZhuiZhu_Street2Widget>(_sceneObj.transform);
			_sceneWidget.InitBackgroundAutoMove();
		}

		protected override void InitItems(System.Collections.Generic.List<string> words)
		{
			// Parent positions are set before base setup, so Items must already hold at least four
			// entries.
			Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
			Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
			Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
			Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
			base.InitItems(words);
		}

		protected override async UniTask Load()
		{
			await base.Load().SuppressCancellationThrow();
			IRes<RuntimeAnimatorController> runtimeAnimatorControllerRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
			// On a failed load or destruction the character keeps its current controller.
			if (runtimeAnimatorControllerRes.IsLoaded == false || Destroyed) return;
			var overrideController = new AnimatorOverrideController(runtimeAnimatorControllerRes.Result);
			_characterAni.runtimeAnimatorController = overrideController;
		}


		protected override void OnFirstInitItem()
		{
			PlayLoopRunSound();
			// Sets the resting point that the item effect's From() tween later returns to.
			_itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
		}

		protected override void PlayRightSound()
		{
			base.PlayRightSound();
			PlayItemEffectRightSound();
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			item.SpecialHide();
			// Unlike a later increment, counting up first lets the check below detect the final
			// round inside the same answer.
			_currentRoundCount += 1;
			PlayPursueFlyTrailEffectSound();
			App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
			App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
			Transform transform = _itemEffectTrans[0];
			GameObject tempGameObj = transform.gameObject;
			// Toggling the object off and on re-runs its enable logic before the fly tween starts.
			tempGameObj.SetActive(false);
			tempGameObj.SetActive(true);
			// From() makes the tween start at the answered item and end at the effect's current
			// position, over one second.
			transform.DOMove(item.transform.position, 1).From().SetLink(transform.gameObject).OnComplete(() =>
			{
				PlayPursueFlyFeedbackEffectSound();
				AddTimeOut(() =>
				{
					App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
					App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
					// RunSpeed climbs 0 to 1 over 0.5 s; the reach trigger fires only after it
					// arrives.
					DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1, 0.5f).SetEase(Ease.InOutQuad)
						.OnComplete(() => { _characterAni.SetTrigger("伸手"); }).SetLink(_characterAni.gameObject);
					PlayLoopRunSound(false);
					PlayRunSpeedUpSound();
					if (_currentRoundCount == RoundCount)
					{
						AddCoroutine(GoCatch(item));
						return;
					}

					AddTimeOut(() =>
					{
						PlayLoopRunSound();
					}, 2.228f);
					// Moves the character 2.0 units right over 1.5 s after a 0.4 s delay;
					// blendable moves sum, so this and SlowDown's return can overlap.
					_characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f)
						.SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
					_sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
					{
						// Returns the character by the same 2.0 units over 2.0 s, leaving zero net
						// displacement per round.
						SlowDown(_chaseDistance, _backTime, () =>
						{
							base.OnAnswerRight(item);
						});
					}, 2f, 1f);
				}, 0.5f);
			});
		}

		protected override void OnAnswerWrong(HsGameItemBaseWidget item)
		{
			base.OnAnswerWrong(item);
			_characterAni.SetTrigger("答错");
		}

		
		/// <summary>
		/// Loops until the coroutine is halted. After a 0.9 s start it shows the effect for 0.6 s
		/// and hides it for 1.0 s, giving a 1.6 s cycle.
		/// </summary>
		private IEnumerator PlayBreatheEffect()
		{
			yield return Coro.Wait(0.9f);
			while (true)
			{
				App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
				yield return Coro.Wait(0.6f);
				App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
				yield return Coro.Wait(1.0f);
			}
		}

		private void SlowDown(float dis, float time, Action action)
		{
			App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
			DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0, time).SetEase(Ease.InOutQuad)
				.SetLink(_characterAni.gameObject);
			// A negative distance reverses the forward chase move; the callback runs only once
			// this move completes.
			_characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad)
				.OnComplete(() =>
				{
					action?.Invoke();
				}).SetLink(_characterAni.gameObject);
		}

		public IEnumerator GoCatch(HsGameItemBaseWidget item)
		{
			_sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
			{
				_sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
			}, 1f, 1f);


			// The enemy drifts one unit right after a 0.4 s delay, finishing by the time the wait
			// below ends.
			_enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
			_enemyRunEffect.SetActive(false);
			yield return Coro.Wait(1);
			_enemyAnima.SetTrigger("累趴");
			AddCoroutine(PlayBreatheEffect());
			
			PlayLoopRunSound(false);
			// Rotation and position both take one second, so the camera settles at CameraEnd while
			// the brake steps below play.
			_sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1, RotateMode.Fast).SetLink(_sceneCamera.gameObject);
			_sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
			yield return Coro.Wait(0.5f);
			_characterAni.SetTrigger("刹车");
			PlayBrakeSound();
			yield return Coro.Wait(0.5f);
			// Covers _catchDistance + 1 = 3.1 units in 1.5 × 0.6 = 0.9 s; the wait then adds 0.2 s
			// so the move ends before the effects are hidden.
			_characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f).SetEase(Ease.Linear)
				.SetLink(_characterAni.gameObject);
			yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
			App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
			App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
			_characterAni.SetTrigger("Happy");
			PlayDuoBaoHappySound();
			// Looking at a point 10 units along negative z turns the character to face that
			// direction.
			_characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f)
				.SetLink(_characterAni.gameObject);
			yield return Coro.Wait(1.5f);
			// Base answer handling runs 1.5 s after the celebration starts, ending the final
			// round.
			base.OnAnswerRight(item);
		}

		#endregion

		#region Function

		
		protected override void FindGameObject()
		{
			base.FindGameObject();
			_enemyAnima = FindObjectInGame<Animator>("秋分_NOani_0");
			_sceneCamera = FindObjectInGame<Camera>("Camera");
			_cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");

			_breatheEffect = FindObjectInGame("秋分_NOani_0/喘气特效");
			_enemyRunEffect = FindObjectInGame("秋分_NOani_0/走路特效");
			_normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
			_fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
			_boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
		}

		#endregion
	}
}
