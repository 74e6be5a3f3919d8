/*
 * Runs a chase round over a scrolling forest background, where the character pursues an enemy.
 * Load replaces the character's animator controller with an override of a loaded chase controller.
 * On each right answer an energy effect flies from the item to the character, and the character
 * speeds up. On rounds before the last, the character dashes forward and then slows back to where
 * it started before the base answer handling runs. On the final round, GoCatch stops the
 * background, makes the enemy collapse and breathe, and moves the camera to an end point. The
 * character then brakes, runs in to catch the enemy and celebrates before the base handler is
 * called.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Playables;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{

public class HsBinMaYong0502Block : HsGameBaseBlock
{
	private readonly float _catchDistance = 2.1f;

	/// <summary>
	/// The 2-unit dash takes _chaseTime (1.5 s) and the 2-unit return takes _backTime (2 s). The
	/// net move per round is zero.
	/// </summary>
	private readonly float _chaseDistance = 2f;

	private readonly float _chaseTime = 1.5f;

	private readonly float _backTime = 2f;

	private readonly float _endEffectDelayTime = 0.7f;

	public const string NAME = "HsBinMaYong0502Block";

	private Animator _characterAni;

	private Animator _enemyAnima;

	private Camera _sceneCamera;

	private Transform _cameraEndPoint;

	private GameObject _breatheEffect;

	private GameObject _normalRunEffect;

	private GameObject _fastRunEffect;

	private GameObject _boomEffect;

	private ZhuiZhu_ForestWidget _sceneWidget;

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
		_sceneWidget = AddWidget<ZhuiZhu_ForestWidget>(_sceneObj.transform);
		_sceneWidget.InitBackgroundAutoMove();
	}

	protected override void InitItems(List<string> words)
	{
		// Places the parents of four items, so Items needs at least four entries. This must happen
		// before base.InitItems.
		Items[0].transform.parent.localPosition = new Vector3(-200f, 530f, 0f);
		Items[1].transform.parent.localPosition = new Vector3(0f, 440f, 0f);
		Items[2].transform.parent.localPosition = new Vector3(75f, 245f, 0f);
		Items[3].transform.parent.localPosition = new Vector3(0f, 50f, 0f);
		base.InitItems(words);
	}

	protected override async UniTask Load()
	{
		await base.Load().SuppressCancellationThrow();
		IRes<RuntimeAnimatorController> res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
		// The loaded controller is applied only if it actually loaded and the block still exists.
		if (res.IsLoaded && !Destroyed)
		{
			AnimatorOverrideController controller = new AnimatorOverrideController(res.Result);
			_characterAni.runtimeAnimatorController = controller;
		}
	}

	protected override void OnFirstInitItem()
	{
		PlayLoopRunSound();
		// This screen position is where the item effect ends when it flies in during
		// OnAnswerRight.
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
		_currentRoundCount++;
		PlayPursueFlyTrailEffectSound();
		// Hiding and then showing the holders restarts the burst effect, even if it is still
		// showing from the last answer.
		App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
		App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
		Transform transform = _itemEffectTrans[0];
		GameObject gameObject = transform.gameObject;
		// Turning the object off and on resets the effect before it flies again.
		gameObject.SetActive(value: false);
		gameObject.SetActive(value: true);
		// From() makes the tween start at the item's position and end at the effect's current
		// spot, the boom effect's screen position.
		transform.DOMove(item.transform.position, 1f).From().SetLink(gameObject)
			.OnComplete(delegate
			{
				PlayPursueFlyFeedbackEffectSound();
				AddTimeOut(delegate
				{
					App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
					App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
					// RunSpeed rises from 0 to 1 over 0.5 s; the "伸手" trigger fires when it
					// reaches 1.
					DOTween.To(() => 0f, delegate(float x)
					{
						_characterAni.SetFloat("RunSpeed", x);
					}, 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(delegate
					{
						_characterAni.SetTrigger("伸手");
					})
						.SetLink(_characterAni.gameObject);
					PlayLoopRunSound(false);
					PlayRunSpeedUpSound();
					// The count was already raised at the start of this method, so equality here
					// marks the last round.
					if (_currentRoundCount == RoundCount)
					{
						AddCoroutine(GoCatch(item));
					}
					else
					{
						AddTimeOut(delegate
						{
							PlayLoopRunSound();
						}, 2.228f);
						_characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetEase(Ease.InOutQuad).SetDelay(0.4f)
							.SetLink(_characterAni.gameObject);
						_sceneWidget.backgroundAutoMoveCtrl.OnSpeed(delegate
						{
							SlowDown(_chaseDistance, _backTime, delegate
							{
								base.OnAnswerRight(item);
							});
						}, 2f);
					}
				}, 0.5f);
			});
	}

	protected override void OnAnswerWrong(HsGameItemBaseWidget item)
	{
		base.OnAnswerWrong(item);
		_characterAni.SetTrigger("答错");
	}

	/// <summary>
	/// Loops until the coroutine is stopped. After a 0.9 s delay, it shows the effect for 0.6 s and
	/// hides it for 1 s, a 1.6 s cycle.
	/// </summary>
	private IEnumerator PlayBreatheEffect()
	{
		yield return Coro.Wait(0.9f);
		while (true)
		{
			App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
			yield return Coro.Wait(0.6f);
			App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
			yield return Coro.Wait(1f);
		}
	}

	/// <summary>
	/// Brings RunSpeed from 1 to 0 while moving back by dis over the same time. The callback runs
	/// when the movement ends.
	/// </summary>
	private void SlowDown(float dis, float time, System.Action action)
	{
		App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
		DOTween.To(() => 1f, delegate(float x)
		{
			_characterAni.SetFloat("RunSpeed", x);
		}, 0f, time).SetEase(Ease.InOutQuad)
			.SetLink(_characterAni.gameObject);
		_characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (0f - dis), time).SetEase(Ease.InOutQuad).OnComplete(delegate
		{
			action?.Invoke();
		})
			.SetLink(_characterAni.gameObject);
	}

	/// <summary>
	/// The waits add up to 1 + 0.5 + 0.5 + 1.1 + 1.5 = 4.6 s before the base handler runs.
	/// </summary>
	public IEnumerator GoCatch(HsGameItemBaseWidget item)
	{
		_sceneWidget.backgroundAutoMoveCtrl.OnSpeed(delegate
		{
			_sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
		});
		_enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f).SetEase(Ease.InOutQuad).SetDelay(0.4f)
			.SetLink(_enemyAnima.gameObject);
		yield return Coro.Wait(1f);
		_enemyAnima.transform.DOMoveY(0f, 0.5f).SetLink(_enemyAnima.gameObject);
		_enemyAnima.SetTrigger("累趴");
		AddCoroutine(PlayBreatheEffect());
		PlayLoopRunSound(false);
		_sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
		_sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
		yield return Coro.Wait(0.5f);
		_characterAni.SetTrigger("刹车");
		PlayBrakeSound();
		yield return Coro.Wait(0.5f);
		// Runs _catchDistance + 1 = 3.1 units in 0.9 s. The following wait of 1.1 s lets the move
		// finish.
		_characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1f), _chaseTime * 0.6f).SetEase(Ease.Linear)
			.SetLink(_characterAni.gameObject);
		yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
		App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
		App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
		_characterAni.SetTrigger("Happy");
		PlayDuoBaoHappySound();
		// Turns the character toward a point 10 units along -z from where it stands.
		_characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0f, 0f, -10f), 0.3f).SetLink(_characterAni.gameObject);
		yield return Coro.Wait(1.5f);
		base.OnAnswerRight(item);
	}

	protected override void FindGameObject()
	{
		base.FindGameObject();
		_enemyAnima = FindObjectInGame<Animator>("清明_NOani_0 (1)");
		// The enemy starts running as soon as it is found.
		_enemyAnima.SetTrigger("Run");
		_sceneCamera = FindObjectInGame<Camera>("Camera");
		_cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
		_breatheEffect = FindObjectInGame("清明_NOani_0 (1)/喘气特效");
		_normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
		_fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
		_boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
	}
}
}
