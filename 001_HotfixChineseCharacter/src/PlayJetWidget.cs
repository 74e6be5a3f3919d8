 /*
  * Drives a read-along step in which a jet on the page reacts to the learner's result. InitFinder
  * locates the jet, its two meshes, three battery cells, the flight waypoints and the effect
  * objects, and Init then caches the battery materials and waypoint positions and resets the jet
  * to its idle pose. PlayStart pulses the battery cells, plays an intro voice and then calls back.
  * On success, AfterHidePanel lights the batteries, swaps to the second mesh and flies the jet
  * along the cached waypoints; on failure, PlayBadFeedback lights red batteries and plays the fail
  * animation with smoke. Both result paths share LightBattery, which fires its callback once every
  * cell is lit and then starts the blink sequences.
  */
 using System;
using System.Collections;

using System.Collections.Generic;

using ILRuntime.Redstone;

using UnityEngine;

using DG.Tweening;

using static XPI.Res;

using static XPI.Aud;

using App.Main;

namespace Hotfix.ChineseCharacter
{
	
	public class PlayJetWidget : CharacterLearning.ReadStep.ReadInteractionBase			
	{
	/// <summary>
	/// Mesh shown during the intro; the success path hides it and enables superSkmr in its place,
	/// and Init turns it back on.
	/// </summary>
	public UnityEngine.SkinnedMeshRenderer skmr;
	public UnityEngine.SkinnedMeshRenderer superSkmr;
	public UnityEngine.Transform jet;
	public UnityEngine.Animator jetAnim;
	public UnityEngine.Animator jetAnimalAnim;
	/// <summary>
	/// InitFinder fills in exactly three cells, and StartCor, AfterHidePanel and PlayBadFeedback
	/// all address indices 0 to 2, so the charging board needs at least three children.
	/// </summary>
	public UnityEngine.MeshRenderer[] batteryCells;


	/// <summary>
	/// 电池
	/// </summary>

	private List<Material> _batteryMats;
	private List<Tween> _delayT;

    public Texture batteryGreen;

    public Texture batteryRed;

    /// <summary>
    /// Twelve waypoints filled by InitFinder; Init copies their world positions once, so moving
    /// them afterwards does not change the flight.
    /// </summary>
    public Transform[] path;


    /// <summary>
    /// 路径
    /// </summary>
    private List<Vector3> _pathV3;

    private List<Tween> _fadeTweenList;

    /// <summary>
    /// Handle of the delayed flight start, kept so OnDispose can cancel it if the widget goes away
    /// during the 1.5 s wait.
    /// </summary>
    private ITimeHandler _delayFly;

    public const string AB = "readstepplayjet.seg/prefab/playjet.prefab";
		
	
	public override void Init(UnityEngine.GameObject[] gotoShowSpriteEffectObjs = null)			
		{
			base.Init(gotoShowSpriteEffectObjs);
			// LoadTex blocks on each load's Result, so both textures are ready before
			// AfterHidePanel or PlayBadFeedback assigns them.
			LoadTex();
			_delayT = new List<Tween>();
			_batteryMats = new List<Material>();
			for (int i = 0; i < batteryCells.Length; i++)
			{
				// Reading Renderer.material gives each cell its own material instance, so fading
				// or retexturing one cell leaves the others alone.
				_batteryMats.Add(batteryCells[i].material);
			}

			_pathV3 = new List<Vector3>();
			for (int i = 0; i < path.Length; i++)
			{
				_pathV3.Add(path[i].position);
			}

			// The jet's world position at this moment becomes the last waypoint, so the flight
			// ends at that spot; it is read before the pose reset below.
			_pathV3.Add(jet.transform.position);
			_fadeTweenList = new List<Tween>();
			if (_delayT != null && _delayT.Count > 0)
			{
				for (int i = 0; i < _delayT.Count; i++)
				{
					_delayT[i].Kill(false);

				}
			}

			// Kills any tween still running on the jet, such as a flight path from an earlier run,
			// before the pose is forced back.
			jet.DOKill(false);
			jetAnim.SetTrigger("idle");
			jetAnimalAnim.SetTrigger("idle");
			// Idle pose; AfterHidePanel mirrors this position on x and z and turns the heading by
			// 180 degrees (-145 to 35).
			jet.localPosition = new Vector3(0.021f, 1.377f, 0.083f);
			jet.localEulerAngles = new Vector3(0, -145f, 0);


			for (int i = 0; i < batteryCells.Length; i++)
			{
				// Cells stay hidden until LightBattery activates them one by one.
				batteryCells[i].gameObject.SetActive(false);
			}

			splitPoint = new int[1];
			showCommonTailEffect = true;
			singleCommonTailEffect = true;
			// Normal mesh on and transformed mesh off, undoing the swap made by the success path.
			skmr.enabled = true;
			superSkmr.enabled = false;
		}
		
		private void LoadTex()
		{
			batteryGreen = AppCore.Res.Load<Texture>("readstepplayjet.seg/texture/batteryfullelectricitytex.png").Result;
			batteryRed = AppCore.Res.Load<Texture>("readstepplayjet.seg/texture/batteryemptyelectricitytex.png").Result;
		}

		public override void PlayStart(Action cb)
		{
			base.PlayStart(cb);
			ChineseCharacterUtility.StartCor(RefSObject, StartCor(cb));
		}
		
		private IEnumerator StartCor(Action callBack)
		{
			// Each of the three cell materials starts transparent and pulses in over 0.5 s and out
			// over 0.5 s, three times, about 3 s in all; the sequences run on their own while the
			// coroutine continues.
			for (int i = 0; i < 3; i++)
			{
				_batteryMats[i].SetColor("_Color", new Color(1, 1, 1, 0));
				//单次闪两次 ,闪三次   指示灯 闪烁
				var sTween = DOTween.Sequence()
					.Append(_batteryMats[i].DOFade(1.0f, 0.5f).SetLink(this.gameObject))
					.Append(_batteryMats[i].DOFade(0, 0.5f).SetLink(this.gameObject))
					.SetLoops(3)
					.SetLink(this.gameObject);
			}

			// Talk starts 0.5 s in, and the callback fires only after the full length of the voice
			// clip beyond that.
			yield return Coro.Wait(0.5f);
			jetAnim.SetTrigger("talk");
			jetAnimalAnim.SetTrigger("talk");
			yield return Coro.Wait(Audio.Voice.Play("readstepplayjet.seg/audio/voice/vxzty0801.ogg", false).Length);
			jetAnim.SetTrigger("idle");
			jetAnimalAnim.SetTrigger("idle");
			callBack?.Invoke();
		}

		public override float AfterHidePanel()
		{
			// Start pose for the flight: the position is mirrored from Init's idle pose and the
			// heading turned by 180 degrees.
			jet.localPosition = new Vector3(-0.021f, 1.377f, -0.083f);
			jet.localEulerAngles = new Vector3(0, 35f, 0);
			EffectManager.ShowHolders("超级飞机拖尾", superPlaneTailEffect);
			var tailEffect = superPlaneTailEffect;
			EffectManager.ShowHolders("干冰喷雾大", dryIceEffect[2]);
			var finishAnim = "fly";
			var batteryNum = 3;
			float endTime = 5.5f;
			var smoke = dryIceEffect[0];
			// Smoke and tail are switched off here and switched back on inside the callback, once
			// all cells are lit.
			smoke.SetActive(false);
			tailEffect.SetActive(false);
			// A _level of -1 picks the red texture and makes the blinks use the failure sound; any
			// other level gives green with the success sound.
			var texColor = _level == -1 ? batteryRed : batteryGreen;
			for (int i = 0; i < batteryNum; i++)
			{
				_batteryMats[i].SetTexture("_MainTex", texColor);
			}

			// Timing trace: three cells at 0.3 s each put the callback at about 0.9 s, the flight
			// starts 1.5 s later (about 2.4 s), and the 4 s path ends near 6.4 s, while the method
			// reports 5.5 s.
			ChineseCharacterUtility.StartCor(RefSObject, LightBattery(batteryNum, _level != -1, () =>
			{
				EffectManager.DestoryHolders("干冰喷雾大", dryIceEffect[2]);
				if (null != smoke)
					smoke.SetActive(true);
				var ap = Audio.Sound.Play("readstepplayjet.seg/audio/sound/sfxcgxzty153.ogg");
				_soundList.Add(ap);
				if (null != tailEffect)
				{
					tailEffect.SetActive(true);
					ap = Audio.Sound.Play("readstepplayjet.seg/audio/sound/sfxcgxzty150.ogg");
					_soundList.Add(ap);
				}

				skmr.enabled = false;
				superSkmr.enabled = true;
				EffectManager.ShowHolders("飞机变身特效", planeChangeEffect);
				ap = Audio.Sound.Play("readstepplayjet.seg/audio/sound/sfxcgxzty115.ogg");
				_soundList.Add(ap);

				planeChangeEffect.SetActive(true);
				jetAnim.SetTrigger(finishAnim);
				jetAnimalAnim.SetTrigger(finishAnim);

				_delayFly = ChineseCharacterUtility.Invoke(RefSObject, () =>
				{
					EffectManager.DestoryHolders("飞机变身特效", planeChangeEffect);
					// Linear path through the twelve waypoints and the recorded end point;
					// SetLookAt(0.1f) keeps the jet facing a point 10% further along the path.
					jet.DOPath(_pathV3.ToArray(), 4, PathType.Linear)
						.SetLookAt(0.1f).SetLink(jet.gameObject).OnComplete(() =>
						{
							EffectManager.DestoryHolders("超级飞机拖尾", superPlaneTailEffect);
						});
				}, 1.5f);
			}));
			// No end voice key is set for this path, unlike PlayBadFeedback.
			_endVoiceKey = null;
			return endTime;
		}

		/// <summary>
		/// Makes the first batteryNum cells opaque and visible, one every 0.3 s from index 0, then
		/// invokes callBack and starts a blink sequence on each lit cell. batteryNum must not
		/// exceed the cell count; with 0, the callback runs at once and nothing blinks.
		/// </summary>
		private IEnumerator LightBattery(int batteryNum, bool isSuccess, Action callBack)
		{
			var lightNum = 0;
			while (batteryNum - lightNum > 0)
			{
				_batteryMats[lightNum].SetColor("_Color", new Color(1, 1, 1, 1));
				batteryCells[lightNum].gameObject.SetActive(true);
				lightNum++;
				yield return Coro.Wait(0.3f);
			}

			callBack?.Invoke();
			for (int i = 0; i < batteryNum; i++)
			{
				FadeEffect(batteryCells[i].gameObject, isSuccess);
			}

			yield break;
		}

		/// <summary>
		/// Switches one cell off and on five times with gaps of 0.3, 0.3, 0.6, 0.3, 0.3, 0.2, 0.2,
		/// 0.2 and 0.1 s (about 2.5 s in all), playing the chosen sound at each turn-on and ending
		/// visible. SetLink ties the sequence to the cell's GameObject, so destroying the cell
		/// kills it.
		/// </summary>
		private void FadeEffect(GameObject go, bool isSuccess)
		{
			var key = isSuccess
				? "readstepplayjet.seg/audio/sound/sfxcgxzty116.ogg"
				: "readstepplayjet.seg/audio/sound/sfxcgxzty120.ogg";
			var sTween = DOTween.Sequence()
				.AppendCallback(() =>
				{
					go.SetActive(false);
				}).AppendInterval(0.3f)
				.AppendCallback(() =>
				{
					Audio.Sound.Play(key);
					go.SetActive(true);
				}).AppendInterval(0.3f)
				.AppendCallback(() =>
				{
					go.SetActive(false);
				}).AppendInterval(0.6f)
				.AppendCallback(() =>
				{
					Audio.Sound.Play(key);
					go.SetActive(true);
				}).AppendInterval(0.3f)
				.AppendCallback(() =>
				{
					go.SetActive(false);
				}).AppendInterval(0.3f)
				.AppendCallback(() =>
				{
					Audio.Sound.Play(key);
					go.SetActive(true);
				}).AppendInterval(0.2f)
				.AppendCallback(() =>
				{
					go.SetActive(false);
				}).AppendInterval(0.2f)
				.AppendCallback(() =>
				{
					Audio.Sound.Play(key);
					go.SetActive(true);
				}).AppendInterval(0.2f)
				.AppendCallback(() =>
				{
					go.SetActive(false);
				}).AppendInterval(0.1f)
				.AppendCallback(() =>
				{
					Audio.Sound.Play(key);
					go.SetActive(true);
				})
				.SetLink(go);
			_fadeTweenList.Add(sTween);
		}

		public override float PlayBadFeedback()
		{
			// Failure always uses three red cells, regardless of _level.
			for (int i = 0; i < 3; i++)
			{
				_batteryMats[i].SetTexture("_MainTex", batteryRed);
			}

			ChineseCharacterUtility.StartCor(RefSObject, LightBattery(3, false, FailJetShow));
			_endVoiceKey = "readstepplayjet.seg/audio/voice/vxzty0802.ogg";
			// The reported duration is 2 s, while the smoke stays up until about 4.9 s (0.9 s of
			// lighting plus FailJetShow's 4 s hide delay).
			return 2f;
		}
		
		private void FailJetShow()
		{
			jetAnim.SetTrigger("fail");
			jetAnimalAnim.SetTrigger("fail");
			_soundList.Add(Audio.Sound.Play("readstepplayjet.seg/audio/sound/sfxcgxzty123.ogg"));
			// Both delays count from this call: smoke and two crash sounds at 0.5 s, smoke hidden
			// at 4 s.
			ChineseCharacterUtility.Invoke(RefSObject, () =>
			{
				EffectManager.HideHolders("飞机黑烟特效", failBlackSmokeEffect);
			}, 4f);

			ChineseCharacterUtility.Invoke(RefSObject, () =>
			{
				_soundList.Add(Audio.Sound.Play("readstepplayjet.seg/audio/sound/sfxcgxzty121.ogg"));
				_soundList.Add(Audio.Sound.Play("readstepplayjet.seg/audio/sound/sfxcgxzty122.ogg"));
				EffectManager.ShowHolders("飞机黑烟特效", failBlackSmokeEffect);
			}, 0.5f);
		}

		/// <summary>
		/// Children of the ground node in child order; index 0 is toggled as the smoke and index 2
		/// is shown before lighting and destroyed in the callback, so the node needs at least three
		/// children.
		/// </summary>
		public UnityEngine.GameObject[] dryIceEffect;

		/// <summary>
		/// 飞机爆炸
		/// </summary>
		public UnityEngine.GameObject failBlackSmokeEffect;
		public UnityEngine.GameObject planeChangeEffect;
		public UnityEngine.GameObject superPlaneTailEffect;

		protected override void OnDispose()
		{
			base.OnDispose();
			// Only the pending flight start is cancelled here; a path tween that is already
			// running is tied to the jet by SetLink.
			if (_delayFly != null)
			{
				ChineseCharacterUtility.CancelInvoke(_delayFly);
			}
		}


		protected PlayJetWidget(Transform transform) : base(transform)
		{
		}
		protected override void InitFinder()
		{
			base.InitFinder();
			// These lookups use fixed hierarchy paths under the prefab root, so the paths must
			// match the prefab exactly.
			skmr = BaseView.FindObject("书页内容/飞机/汉字新字教学@猛豹_跟读_飞机_NOani_0/跟读玩法3-喷气飞机", transform).transform.GetComponent<UnityEngine.SkinnedMeshRenderer>();
			superSkmr = BaseView.FindObject("书页内容/飞机/汉字新字教学@猛豹_跟读_飞机_NOani_0/跟读玩法3-超级飞机", transform).transform.GetComponent<UnityEngine.SkinnedMeshRenderer>();
			jet = BaseView.FindObject("书页内容/飞机", transform).transform;
			jetAnim = BaseView.FindObject("书页内容/飞机/汉字新字教学@猛豹_跟读_飞机_NOani_0", transform).transform.GetComponent<UnityEngine.Animator>();
			jetAnimalAnim = BaseView.FindObject("书页内容/飞机/汉字新字教学@猛豹_跟读_NOani_0", transform).transform.GetComponent<UnityEngine.Animator>();

			// The cells are the first three children of the charging board, in child order.
			batteryCells = new UnityEngine.MeshRenderer[3];
			var battery = BaseView.FindObject("书页内容/新汉字-新字教学-跟读开飞机-充电板", transform).transform;
			for (int i = 0; i < batteryCells.Length; i++)
			{
				batteryCells[i] = battery.GetChild(i).GetComponent<UnityEngine.MeshRenderer>();
			}

			// The waypoints are the first twelve children of the waypoint node, and the flight
			// visits them in that order.
			path = new Transform[12];
			var line = BaseView.FindObject("绕场点", transform).transform;
			for (int i = 0; i < path.Length; i++)
			{
				path[i] = line.GetChild(i);
			}

			farCameraPoint = BaseView.FindObject("远机位", transform).transform;
			pageItem = BaseView.FindObject("书页内容", transform);
			infoDic = new Dictionary<int, CharacterLearning.PageItemInfo>();
			for (int i = 0; i < pageItem.transform.childCount; i++)
			{
				// Every direct child of the page content scales in centred, 0.05 s later per index
				// (child 4 starts at 0.2 s), growing from 0 up to its own x scale.
				infoDic.Add(i, new CharacterLearning.PageItemInfo
				{
					side = CharacterLearning.PageItemSide.中间,
					showType = CharacterLearning.PageItemShowType.缩放,
					showDelay = i * 0.05f,
					sizeRange = new Vector2(0, pageItem.transform.GetChild(i).localScale.x)
				});
			}
			var boardEffect = BaseView.FindObject("书页内容/新字教学-跟读玩法3场景-地面", transform).transform;
			dryIceEffect = new GameObject[boardEffect.childCount];
			for (int i = 0; i < boardEffect.childCount; i++)
			{
				dryIceEffect[i] = boardEffect.GetChild(i).gameObject;
			}

			failBlackSmokeEffect = BaseView
				.FindObject("飞机黑烟特效", jetAnim.transform)
				.gameObject;
			planeChangeEffect = BaseView
				.FindObject("飞机变身特效", jetAnim.transform)
				.gameObject;
			superPlaneTailEffect = BaseView
				.FindObject("跟读玩法3-杆/zuoyi_01/zuoyi_02/zuoyi_03/zuoyi_05/feiji2_01/feiji2_05/超级飞机拖尾", jetAnim.transform).gameObject;
			// FindObject runs on every pass; the first five children of the "path" node become the
			// tail-effect route.
			tailEffectMovePath = new Transform[5];
			for (int i = 0; i < 5; i++)
			{
				tailEffectMovePath[i] = BaseView.FindObject("path", transform).transform.GetChild(i);
			}

			tailMoveLastPoint = new Transform[1];
			// The tail-effect route ends at the middle battery cell.
			tailMoveLastPoint[0] = batteryCells[1].transform;
		}
		}
}
