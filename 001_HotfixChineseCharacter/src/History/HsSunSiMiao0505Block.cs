/*
 * Runs a round-based game block in which each right answer flies a single item effect from the
 * chosen item to the next point of a magic circle and lights that point. InitGameData turns on
 * black fog and starts a looping sound. Load then instantiates the circle under the game prefab
 * and a rain effect under the UI object. On the last round the circle plays its finish effect, the
 * rain stops, and the fog fades to white before that sound is stopped. _currentRoundCount is the
 * shared counter that picks the circle point and detects the final round.
 */
using static Hotfix.AppCore;
using XPI.Impl;
using System.Collections.Generic;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
public class HsSunSiMiao0505Block : HsGameBaseBlock
{
	private MagicCircleWidget _magicCircle;
	private UnityEngine.GameObject _rainEffect;
	
	public const string NAME = "HsSunSiMiao0505Block";
	/// <summary>
	/// Picks both the circle prefab loaded in Load and the item effect path and sound, so changing
	/// it changes all of them together.
	/// </summary>
	private HsGameBaseBlock.MagicCircleType _magicType = HsGameBaseBlock.MagicCircleType.水魔法阵;
	UnityEngine.Camera _sceneCamera;
	
	protected override void InitData()
	{
		base.InitData();
		_itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
		// Only one effect transform is used; OnAnswerRight moves and reuses _itemEffectTrans[0]
		// every round.
		_itemEffectNum = 1;
	}
	
	protected override void InitGameData()
	{
		base.InitGameData();
		UnityEngine.RenderSettings.fog = true;
		UnityEngine.RenderSettings.fogColor = UnityEngine.Color.black;
		UnityEngine.RenderSettings.fogStartDistance = -3;
		UnityEngine.RenderSettings.fogEndDistance = 25;
		// OnAnswerRight looks up this same path to stop the sound after the last round, so the two
		// strings must stay identical.
		Audio.Sound.PlayAsync("hscharactersunsimiao.seg/audio/sound/ssm0503002.ogg", base.Token, true);
	}
	
	protected override void InitItems(System.Collections.Generic.List<string> words)
	{
		// Kept hidden until a right answer places it at the chosen item and shows it.
		_itemEffectTrans[0].gameObject.SetActive(false);
		base.InitItems(words);
	}
	
	protected override async Cysharp.Threading.Tasks.UniTask Load()
	{
		// A cancelled base load does not throw here, so the Destroyed checks after each later
		// await are what stop work on a torn-down block.
		await base.Load().SuppressCancellationThrow();
		{
			var magicRes = await AppCore.Res.LoadAsync<UnityEngine.GameObject>(GetMagicCirclePath(_magicType), base.Token);
			if (Destroyed)
				return;
			if (magicRes is not null && magicRes.Result != null)
			{
				UnityEngine.GameObject go = UnityEngine.GameObject.Instantiate(magicRes.Result, _view.GamePrefab.transform);
				go.transform.localScale = UnityEngine.Vector3.one * 1.35f;
				go.transform.localEulerAngles = new UnityEngine.Vector3(-25, 0, 0);
				go.transform.localPosition = new UnityEngine.Vector3(0, -0.13f, -0.84f);
				// _magicCircle is only assigned when the circle prefab actually loads.
				_magicCircle = this.AddWidget<MagicCircleWidget>(go.transform);
			}
			var rainRes = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("historystory.seg/effect/下雨特效/下雨特效.prefab", base.Token);
			if (Destroyed)
				return;
			if (rainRes is not null && rainRes.Result != null)
			{
				_rainEffect = UnityEngine.GameObject.Instantiate(rainRes.Result, _uiProfile.uiObj.transform);
				_rainEffect.transform.localPosition = UnityEngine.Vector3.zero; 
				_rainEffect.transform.localEulerAngles = new UnityEngine.Vector3(90, 180, 0);
				_rainEffect.transform.localScale = UnityEngine.Vector3.one * 1.5f;
			}
		}
	}
	
	protected override void PlayRightSound()
	{
		base.PlayRightSound();
		PlayItemEffectRightSound();
	}
	
	protected override void OnAnswerRight(HsGameItemBaseWidget item)
	{
		PlayMagicCircleItemEffectSound(_magicType);
		_itemEffectTrans[0].position = item.transform.position;
		_itemEffectTrans[0].gameObject.SetActive(true);
		// The target is this round's circle point, converted through OnSetPos with the scene
		// camera. Because _currentRoundCount reaches RoundCount - 1, Points needs at least
		// RoundCount entries.
		_itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
		{
			_magicCircle.PlayPoint(_currentRoundCount);
			// With RoundCount 3, the first two answers raise the counter to 1 and 2 and take the
			// 0.8 s branch, and the third raises it to 3 and runs the finish branch.
			_currentRoundCount ++;
			if (_currentRoundCount == RoundCount)
			{
				_magicCircle.PlayFinishEffect();
				_rainEffect.GetComponent<UnityEngine.ParticleSystem>().Stop();
				var color = UnityEngine.RenderSettings.fogColor;
				// Tweens from the fog colour captured at this moment to white over 1 s, and only
				// stops the looping sound when the fade ends.
				DOTween.To(() => color, x => UnityEngine.RenderSettings.fogColor = x, UnityEngine.Color.white, 1).OnComplete(() =>
				{
					((XPI.Aud.IAudioControl)Audio.Sound.GetInfo("hscharactersunsimiao.seg/audio/sound/ssm0503002.ogg"))?.Stop(true, true);
				});
				// The 1.5 s delay outlasts the 1 s fog fade, so the base handler runs after the
				// sound has been stopped.
				AddTimeOut( () =>
				{
					base.OnAnswerRight(item);
				}, 1.5f);
			}
			else
			{
				AddTimeOut( () =>
				{
					base.OnAnswerRight(item);
				}, 0.8f);
			}
		});
	}
	
	protected override void FindGameObject()
	{
		base.FindGameObject();
		// Used in OnAnswerRight to map circle point positions for the effect's flight.
		_sceneCamera = this.FindObjectInGame<UnityEngine.Camera>("Camera");
	}
}
}
