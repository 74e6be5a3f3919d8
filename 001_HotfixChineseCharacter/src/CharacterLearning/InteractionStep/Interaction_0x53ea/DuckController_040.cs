/*
 * Drives one 3D duck through a drag-to-target interaction. Init and FindOutside gather the duck's
 * renderers, animators and scene anchors: jump points, right-side slots, bath and feeding spots,
 * and water effects. SetTarget stores the target name, and for "沐浴盆" it applies the dirty overlay
 * texture. DragInit then arms dragging and shows the frame. On release, CheckUpTarget raycasts for
 * a collider named like Target and runs PlayBath or PlayEat; on a miss it tweens the duck back. On
 * TV builds, the release calls the action given to SetTvDragUp, and AutoMoveToTarget replays the
 * success path using the object from SetTargetGameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53ea
{
	public class DuckController_040 : BaseWidgetWithSObject
	{
		/// <summary>
		/// Compared with collider names in CheckUpTarget and matched against "沐浴盆" or "饲料盆" to
		/// choose the bath or eat branch.
		/// </summary>
		public string Target { get; private set; }
		public GameObject DisEffect { get; private set; }
		public GameObject WaterThrowEffect { get; private set; }
		public GameObject EatEffect { get; private set; }
		public GameObject BathGo { get; private set; }
		public GameObject EatGo { get; private set; }
		/// <summary>
		/// Five effects filled by FindOutside. PlayBath shows indices 0–2 at once and 3–4 after
		/// waitPawTime. It hides index 3 after waitThrowWater, and SetDis hides index 4.
		/// </summary>
		public GameObject[] waterEffects;

		/// <summary>
		/// Loaded lazily by ChangeState when null, so a texture assigned beforehand skips the load.
		/// </summary>
		public Texture dirtyTex;

		public Texture clearTex;

		public BoxCollider Box { get; private set; }
		public Animator Anim { get; private set; }

		public Animator BathAreaAnim { get; private set; }
		public Animator BathBallAnim { get; private set; }

		public DragEvent3D dragEvent;

		public Transform SecondPartOriTrans { get; private set; }
		public Transform BathTrans { get; private set; }
		public Transform[] JumpTrans { get; private set; }
		public Transform[] RightTransArr { get; private set; }
		public Transform[] EatTrans { get; private set; }
		/// <summary>
		/// Seven renderers. Init sets "_MainTex" on each one's first material, and ChangeState sets
		/// "_MainTex2".
		/// </summary>
		public SkinnedMeshRenderer[] Skmrs { get; private set; }
		public bool isMoveRight;

		/// <summary>
		/// Set right away when the duck is fed, but only 6.5 seconds after a bath starts.
		/// </summary>
		public bool isBathOver;

		private Transform _thisTrans;

		/// <summary>
		/// Position recorded in DragInit; a missed drop tweens back here.
		/// </summary>
		private Vector3 _oriVec3;

		private Action _dragCorrectCallBack;
		private Action _downCallBack;
		private Action _upCallBack;

		/// <summary>
		/// The only tween added to _tweenList, so it is the only one OnDispose kills explicitly.
		/// </summary>
		private Tween _partOneMoveT;

		private List<Tween> _tweenList;

		private Camera _sceneCamera;

		private Transform _fuXiangKuang;

		private FantasyFrame _fantasyFrame;

		private GameObject _characterEffect;

		private GameObject _targetGo;

		private IAudioPlaybackInfo _audioPlaybackInfo;

		private List<ITimeHandler> _soundHandlers;

		private Action _dragUpTvAction;

		private IAudioPlaybackInfo _eatAudioPlaybackInfo;

		/// <summary>
		/// Seconds after PlayBath starts before effect 3 is hidden and the closing sounds play.
		/// </summary>
		public float waitThrowWater = 5.4f;

		/// <summary>
		/// Seconds after PlayBath starts before effects 3–4 appear; the dirty texture is cleared
		/// 0.1 s later.
		/// </summary>
		public float waitPawTime = 2.8f;

		protected DuckController_040(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			// Paths are relative to this widget's transform, so the model hierarchy must keep
			// these exact names.
			WaterThrowEffect = FindObject("汉字新字教学@小鸭子_NOani_0/Rectangle001/Rectangle002/Point001/Point002/pelvis/Spine1/ribcage/Neck1/head/鸭子甩水特效", transform);
			EatEffect =
				FindObject("汉字新字教学@小鸭子_NOani_0/Rectangle001/Rectangle002/Point001/Point002/pelvis/Spine1/ribcage/Neck1/head/Jaw1/Point003/shetou01/shetou02/鸭子咀嚼特效", transform);
			Box = gameObject.GetComponent<BoxCollider>();
			Anim = FindObject("汉字新字教学@小鸭子_NOani_0", transform).GetComponent<Animator>();
			Transform trans = Anim.transform;
			// Fixed size of seven matches the seven Find calls. Transform.Find returns null for a
			// missing child, and the GetComponent call on it then throws.
			Skmrs = new SkinnedMeshRenderer[7];
			Skmrs[0] = trans.Find("小鸭子-L眼球").GetComponent<SkinnedMeshRenderer>();
			Skmrs[1] = trans.Find("小鸭子-L眼盖").GetComponent<SkinnedMeshRenderer>();
			Skmrs[2] = trans.Find("小鸭子-L眼盖 1").GetComponent<SkinnedMeshRenderer>();
			Skmrs[3] = trans.Find("小鸭子-R眼球").GetComponent<SkinnedMeshRenderer>();
			Skmrs[4] = trans.Find("小鸭子-R眼盖").GetComponent<SkinnedMeshRenderer>();
			Skmrs[5] = trans.Find("小鸭子-R眼睛").GetComponent<SkinnedMeshRenderer>();
			Skmrs[6] = trans.Find("新汉字-新字教学-第11课角色-小鸭-黄").GetComponent<SkinnedMeshRenderer>();
		}

		public void Init(Texture tex)
		{
			// Must run before MoveToWaitArea or DragInit, which use _tweenList and _thisTrans.
			_tweenList = new List<Tween>();
			_thisTrans = transform;
			for (int i = 0; i < Skmrs.Length; i++)
			{
				// Renderer.materials returns per-renderer material instances, so the texture
				// changes only this duck.
				Skmrs[i].materials[0].SetTexture("_MainTex", tex);
			}

			// This camera provides the drag plane, the drop raycast and the final facing point in
			// MoveRightTrans.
			_sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
		}

		public void SetData(GameObject character, Transform fuxiang)
		{
			_characterEffect = character;
			_fuXiangKuang = fuxiang;
		}

		public void FindOutside(Transform outParent, int index)
		{
			BathAreaAnim = FindObject("照顾鸭子/沐浴盆/汉字新字教学@泳池_NOani_0", outParent).GetComponent<Animator>();
			BathBallAnim = FindObject("照顾鸭子/沐浴盆/汉字新字教学@浴球_NOani_0", outParent).GetComponent<Animator>();
			// index selects a numbered anchor; for example, index 1 finds "照顾鸭子/第二阶段位置1".
			SecondPartOriTrans = FindObject("照顾鸭子/第二阶段位置" + index, outParent).transform;
			BathTrans = FindObject("照顾鸭子/沐浴盆/沐浴盆鸭子位置", outParent).transform;
			Transform childs1 = FindObject("捉迷藏/落点s", outParent).transform;
			// Sized to the child count and filled in child order; MoveToWaitArea indexes it with
			// num.
			JumpTrans = new Transform[childs1.childCount];
			for (int i = 0; i < childs1.childCount; i++)
			{
				JumpTrans[i] = childs1.GetChild(i);
			}

			// Three fixed slots, so MoveRightTrans accepts num values 0 to 2.
			RightTransArr = new Transform[3];
			RightTransArr[0] = FindObject("右边位置", outParent).transform;
			RightTransArr[1] = FindObject("右边位置1", outParent).transform;
			RightTransArr[2] = FindObject("右边位置2", outParent).transform;
			// Two feeding slots. PlayEat takes the second one when the first already holds a
			// child.
			EatTrans = new Transform[2];
			EatTrans[0] = FindObject("照顾鸭子/饲料盆/饲料盆鸭子位置", outParent).transform;
			EatTrans[1] = FindObject("照顾鸭子/饲料盆/饲料盆鸭子位置1", outParent).transform;
			waterEffects = new[]
			{
				FindObject("照顾鸭子/沐浴盆/汉字新字教学@浴球_NOani_0/Rectangle001/Rectangle002/Point001/Point003/沐浴球泡泡特效", outParent)
				   .gameObject,
				FindObject("照顾鸭子/沐浴盆/汉字新字教学@浴球_NOani_0/Rectangle001/Rectangle002/Point001/Point002/Point006/沐浴球泡泡特效", outParent)
				   .gameObject,
				FindObject("照顾鸭子/沐浴盆/汉字新字教学@浴球_NOani_0/Rectangle001/Rectangle002/Point001/Point004/沐浴球泡泡特效", outParent)
				   .gameObject,
				FindObject(
					"照顾鸭子/沐浴盆/汉字新字教学@泳池_NOani_0/新汉字-新字教学-第40课道具-沐浴盆_1/新汉字-新字教学-第40课道具-沐浴盆_2/新汉字-新字教学-第40课道具-沐浴盆_3/新汉字-新字教学-第40课道具-沐浴盆_4/新汉字-新字教学-第40课道具-沐浴盆_5/新汉字-新字教学-第40课道具-沐浴盆_6/新汉字-新字教学-第40课道具-沐浴盆_7/新汉字-新字教学-第40课道具-沐浴盆_8/淋浴头喷水特效",
					outParent).gameObject,
				FindObject("照顾鸭子/沐浴盆/汉字新字教学@泳池_NOani_0/泳池水波纹特效", outParent).gameObject
			};
		}

		/// <summary>
		/// async void, so callers don't wait. The first call may await loads, and if a load yields
		/// null it returns without touching any renderer.
		/// </summary>
		private async void ChangeState(bool isDirty)
		{
			if (dirtyTex == null)
			{
				var res = await AppCore.Res.LoadAsync<Texture>("z_0x53ea.seg/texture/新汉字-新字教学-第40课角色-小鸭子-污渍 1.png", Token);
				if (res == null || res.Result == null) return;
				dirtyTex = res.Result;
			}

			if (clearTex == null)
			{
				var res = await AppCore.Res.LoadAsync<Texture>("z_0x53ea.seg/texture/全透贴图.png", Token);
				if (res == null || res.Result == null) return;
				clearTex = res.Result;
			}
			var effectTex = isDirty ? dirtyTex : clearTex;

			for (int i = 0; i < Skmrs.Length; i++)
			{
				Skmrs[i].materials[0].SetTexture("_MainTex2", effectTex);
			}
		}

		public void MoveToWaitArea(int num)
		{
			// Only num 0 takes the jump branch. Any other num walks straight to JumpTrans[num] in
			// 0.3 s without reparenting.
			bool isRight = num == 0;
			// The effect is switched off, moved 0.5 units above the duck, then switched on again.
			_characterEffect.SetActive(false);
			_characterEffect.transform.position = _thisTrans.position + new Vector3(0, 0.5f, 0);
			_characterEffect.SetActive(true);
			isMoveRight = true;
			Sequence s = DOTween.Sequence().SetLink(gameObject);
			s.Append(_thisTrans.DOScale(1, 0.3f).SetLink(gameObject));
			if (isRight)
			{
				// The look target keeps the duck's own height, so it turns only around the
				// vertical axis.
				s.Append(_thisTrans.DOLookAt(new Vector3(JumpTrans[num].position.x,
					_thisTrans.position.y, JumpTrans[num].position.z), 0.1f)).SetLink(gameObject);
				s.AppendCallback(() =>
				{
					PlayAnimState("jump");
					_thisTrans.SetParent(JumpTrans[num]);
					ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () => { });
					// After reparenting, a jump to local zero lands exactly on JumpTrans[num].
					_thisTrans.DOLocalJump(Vector3.zero, 0.3f, 1, 1.2f).SetLink(_thisTrans.gameObject).OnComplete(() =>
					{
						PlayAnimState("idle");
					});
				});
			}
			else
			{
				s.AppendCallback(() => { PlayAnimState("walk"); });
				s.Append(_thisTrans.DOMove(JumpTrans[num].position, 0.3f).SetLink(gameObject));
				s.AppendCallback(() => { PlayAnimState("idle"); });
			}

			s.SetLink(gameObject);
			// Stored in _tweenList so OnDispose can kill it.
			_partOneMoveT = s;
			_tweenList.Add(_partOneMoveT);
		}

		/// <summary>
		/// Counts frames while layer 0 is still in the named state, then hands the count to
		/// callBack.
		/// </summary>
		IEnumerator WaitJumpOver(Action<int> callBack)
		{
			int waitTime = 0;
			while (Anim.GetCurrentAnimatorStateInfo(0).IsName("小鸭子_汉字-只_跳出"))
			{
				yield return new WaitForEndOfFrame();
				waitTime += 1;
			}

			callBack?.Invoke(waitTime);
		}

		public void MoveRightTrans(int num)
		{
			// maxTime is a 2-second budget. Frames waited times the current Time.deltaTime is
			// subtracted, and the walk time scales distance / 2.37 by what remains. For example,
			// 30 frames at 0.02 s gives 1.4, so 4.74 units take 2 × 1.4 = 2.8 s.
			float maxTime = 2f;
			ChineseCharacterUtility.StartCor(RefSObject, WaitJumpOver(t =>
			{
				PlayHappy();
				Audio.Sound.Play("z_0x53ea.seg/audio/sound/sfxcgxzzhi15211.ogg", PlayPolicy.SameInterrupt, true);
				ChineseCharacterUtility.Invoke(RefSObject, 1.5f, () =>
				{
					Audio.Sound.GetInfo("z_0x53ea.seg/audio/sound/sfxcgxzzhi15211.ogg")?.Stop();
					PlayAnimState("idle");
					maxTime -= t * Time.deltaTime;
					float buildT = Vector3.Distance(RightTransArr[num].position, _thisTrans.position) / 2.37f *
					               maxTime;
					Sequence s = DOTween.Sequence().SetLink(gameObject);
					s.AppendCallback(() =>
					{
						PlayAnimState("walk");
						_audioPlaybackInfo = Audio.Sound.Play("z_0x53ea.seg/audio/sound/sfxcgxzzhi15208.ogg", true);
						_thisTrans.DOLookAt(RightTransArr[num].position, 0.3f).SetLink(gameObject);
						// Reparenting first lets the following DOLocalMove to zero end exactly on
						// the slot.
						_thisTrans.SetParent(RightTransArr[num]);
					});
					s.Append(_thisTrans.DOLocalMove(Vector3.zero, buildT).SetEase(Ease.Linear).SetLink(gameObject));
					s.AppendCallback(() =>
					{
						_audioPlaybackInfo?.Stop();
						PlayAnimState("idle");
					});
					// Faces a point 6 units below the camera rather than the camera itself.
					s.Append(_thisTrans.DOLookAt(_sceneCamera.transform.position - new Vector3(0, 6f, 0), 0.2f)
					   .SetEase(Ease.Linear).SetLink(gameObject));
				});
			}));
		}

		private void PlayAnimState(string stateName)
		{
			// Triggers only. The names must exist as parameters in the Animator controller.
			Anim.SetTrigger(stateName);
		}

		public void SetTarget(string target)
		{
			Target = target;
			// Only the bath target gets the dirty overlay; feeding leaves the textures unchanged.
			if (Target.Contains("沐浴盆"))
			{
				ChangeState(true);
			}
		}

		public void DragInit(Action correctCallBack, Action downCallBack, Action upCallBack)
		{
			_oriVec3 = _thisTrans.position;
			_thisTrans.DOScale(1, 0.3f).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject);
			_dragCorrectCallBack = correctCallBack;
			_downCallBack = downCallBack;
			_upCallBack = upCallBack;
			// The feeding target starts a sound repeated every 3.266 s. The handlers are kept so
			// PlayEat can cancel them.
			switch (Target)
			{
				case "饲料盆":
					Anim.SetTrigger("waitEat");
					_soundHandlers = ChineseCharacterUtility.InvokeRepeating(RefSObject, () =>
					{
						Audio.Sound.Play("z_0x53ea.seg/audio/sound/sfxcgxzzhi15213.ogg");
					}, 0, 3.266f, 0);
					break;
				case "沐浴盆":
					break;
			}

			Box.enabled = true;
			dragEvent = AddWidget<DragEvent3DWidget>(_thisTrans).SetDrag(_sceneCamera, OnDown, OnDrag, OnUp);
			// The drag plane faces Vector3.forward through the duck, so dragging keeps its current
			// depth.
			dragEvent.SetPlane(new Plane(Vector3.forward, _thisTrans.position));
			// The frame widget is created on the first DragInit and reused after that.
			if (_fantasyFrame == null)
			{
				_fantasyFrame = AddWidget<FantasyFrame>(_fuXiangKuang.transform);
			}

			_fantasyFrame.Show();
			_fantasyFrame.SetItem(Target, true);
			// The frame sits 1 unit right and 1.5 units above the duck.
			_fuXiangKuang.position = _thisTrans.position + new Vector3(1.0f, 1.5f, 0);
			_fuXiangKuang.gameObject.SetActive(true);
		}

		public void PlayHappy()
		{
			Anim.SetTrigger("happy");
		}


		public void SetTvDragUp(Action action)
		{
			_dragUpTvAction = action;
		}

		private void OnDown(DragEvent3D dragEvent3D)
		{
			// Layer 12 while held; both outcomes restore layer 8.
			ChineseCharacterUtility.ChangeLayer(transform, 12);
			_downCallBack?.Invoke();
			_fantasyFrame.Hide();
			// The collider stays off until a miss tween completes or for good after a hit.
			Box.enabled = false;
		}

		private void OnDrag(DragEvent3D dragEvent3D)
		{
		}

		private void OnUp(DragEvent3D dragEvent3D)
		{
			// Runs the caller's release hook before the hit test, whatever the outcome.
			_upCallBack?.Invoke();
			CheckUpTarget();
		}

		private void CheckUpTarget()
		{
			if (ChineseCharacterUtility.IsTV())
			{
				_dragUpTvAction?.Invoke();
				return;
			}

			// Casts through every collider under the pointer. A hit on any collider named Target
			// counts, whatever its order.
			RaycastHit[] raycasthits = Physics.RaycastAll(_sceneCamera.ScreenPointToRay(Input.mousePosition));
			bool result = false;
			for (int i = 0; i < raycasthits.Length; i++)
			{
				if (raycasthits[i].collider.name == Target)
				{
					result = true;
				}
			}

			if (result)
			{
				ChineseCharacterUtility.ChangeLayer(transform, 8);
				// Disabling the box prevents a second drag after a correct drop.
				Box.enabled = false;
				switch (Target)
				{
					case "沐浴盆":
						PlayBath();
						ChineseCharacterUtility.Invoke(RefSObject, 6.5f, () => { isBathOver = true; });
						break;
					case "饲料盆":
						isBathOver = true;
						PlayEat();
						break;
				}

				_characterEffect.SetActive(false);
				_characterEffect.transform.position = _thisTrans.position + new Vector3(0, 0.5f, 0);
				_characterEffect.SetActive(true);
				_dragCorrectCallBack?.Invoke();
			}
			else
			{
				// Miss: the duck tweens back for 0.3 s, and only then are the layer, frame and
				// collider restored.
				_thisTrans.DOMove(_oriVec3, 0.3f).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject).OnComplete(() =>
				{
					ChineseCharacterUtility.ChangeLayer(transform, 8);
					_fantasyFrame.Show();
					Box.enabled = true;
				});
			}
		}

		public void PlayIdle()
		{
			PlayAnimState("idle");
		}

		private void PlayEat()
		{
			// Stops the repeating waiting sound and any current play of it before the eating loop
			// starts.
			ChineseCharacterUtility.CancelInvokeRepeating(_soundHandlers);
			Audio.Sound.GetInfo("z_0x53ea.seg/audio/sound/sfxcgxzzhi15213.ogg")?.Stop();
			_eatAudioPlaybackInfo = Audio.Sound.Play("z_0x53ea.seg/audio/sound/sfxcgxzzhi15212.ogg", true);
			App.Main.EffectManager.ShowHolders(EatEffect.name, EatEffect);
			// A duck already parented to slot 0 pushes this one to slot 1, so two ducks can eat
			// side by side.
			if (EatTrans[0].childCount > 0)
			{
				_thisTrans.SetParent(EatTrans[1]);
			}
			else
			{
				_thisTrans.SetParent(EatTrans[0]);
			}

			_thisTrans.localPosition = Vector3.zero;
			Anim.SetTrigger("eat");
			// Two seconds later the eat loop and chewing effect stop.
			ChineseCharacterUtility.Invoke(RefSObject, 2, () =>
			{
				_eatAudioPlaybackInfo?.Stop();
				App.Main.EffectManager.HideHolders(EatEffect.name, EatEffect);
			});
		}

		/// <summary>
		/// Hides the throw effect and effect index 4, which PlayBath leaves showing, then
		/// deactivates the duck.
		/// </summary>
		public void SetDis()
		{
			App.Main.EffectManager.HideHolders(WaterThrowEffect.name, WaterThrowEffect);
			App.Main.EffectManager.HideHolders(waterEffects[4].name, waterEffects[4]);
			gameObject.SetActive(false);
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			// Only listed tweens are killed here. Other tweens end through SetLink, which by
			// default kills them when the linked object is destroyed.
			if (_tweenList != null && _tweenList.Count > 0)
			{
				for (int i = 0; i < _tweenList.Count; i++)
				{
					Tween t = _tweenList[i];
					if (t == null)
					{
						continue;
					}

					t.Kill();
				}
			}
		}

		/// <summary>
		/// Timeline: at 0 it shows effects 0–2 and 4, plus bubbles and the looped 15204 sound. At
		/// waitPawTime it shows 3–4, and 0.1 s later it stops the loop, clears the overlay and
		/// hides the bubbles. At waitThrowWater it hides effect 3.
		/// </summary>
		private void PlayBath()
		{
			App.Main.EffectManager.ShowHolders(waterEffects[4].name, waterEffects[4]);
			Audio.Sound.Play("z_0x53ea.seg/audio/sound/sfxcgxzzhi15203.ogg");
			App.Main.EffectManager.ShowHolders("鸭子泡泡特效_氛围泡泡", gameObject);
			App.Main.EffectManager.ShowHolders("鸭子泡泡特效", gameObject);
			for (int i = 0; i < 3; i++)
			{
				App.Main.EffectManager.ShowHolders(waterEffects[i].name, waterEffects[i]);
			}

			Audio.Sound.Play("z_0x53ea.seg/audio/sound/sfxcgxzzhi15204.ogg", true);
			App.Main.EffectManager.ShowHolders(WaterThrowEffect.name, WaterThrowEffect);
			ChineseCharacterUtility.Invoke(RefSObject, waitPawTime, () =>
			{
				Audio.Sound.Play("z_0x53ea.seg/audio/sound/sfxcgxzzhi15205.ogg");
				for (int i = 3; i < 5; i++)
				{
					App.Main.EffectManager.ShowHolders(waterEffects[i].name, waterEffects[i]);
				}

				ChineseCharacterUtility.Invoke(RefSObject, 0.1f, () =>
				{
					Audio.Sound.GetInfo("z_0x53ea.seg/audio/sound/sfxcgxzzhi15204.ogg")?.Stop();
					ChangeState(false);
					App.Main.EffectManager.HideHolders("鸭子泡泡特效_氛围泡泡", gameObject);
					App.Main.EffectManager.HideHolders("鸭子泡泡特效", gameObject);
				});
			});

			ChineseCharacterUtility.Invoke(RefSObject, waitThrowWater, () =>
			{
				Audio.Sound.Play("z_0x53ea.seg/audio/sound/sfxcgxzzhi15206.ogg");
				Audio.Sound.Play("z_0x53ea.seg/audio/sound/sfxcgxzzhi15207.ogg");
				App.Main.EffectManager.HideHolders(waterEffects[3].name, waterEffects[3]);
			});

			// Snaps the duck onto the bath anchor before the bath animation starts.
			_thisTrans.SetParent(BathTrans);
			_thisTrans.localPosition = Vector3.zero;
			Anim.SetTrigger("bath");
			BathAreaAnim.enabled = true;
			BathBallAnim.gameObject.SetActive(true);
		}

		public void SetTargetGameObject(GameObject go)
		{
			// A null object is only logged and is still stored.
			if (go == null)
			{
				XPI.Log.Info("Tv版本没有正确设置target物体", Color.green);
			}

			_targetGo = go;
		}

		public void AutoMoveToTarget()
		{
			_fantasyFrame.Hide();
			ChineseCharacterUtility.ChangeLayer(transform, 12);


			// Repeats the success branch of CheckUpTarget without a raycast, moving straight to
			// the target in 0.5 s.
			transform.DOMove(_targetGo.transform.position, 0.5f).SetEase(Ease.Linear).SetLink(gameObject)
			   .OnComplete(() =>
				{
					ChineseCharacterUtility.ChangeLayer(transform, 8);
					switch (Target)
					{
						case "沐浴盆":
							PlayBath();
							ChineseCharacterUtility.Invoke(RefSObject, 6.5f, () => { isBathOver = true; });
							break;
						case "饲料盆":
							isBathOver = true;
							PlayEat();
							break;
					}

					_characterEffect.SetActive(false);
					_characterEffect.transform.position = _thisTrans.position + new Vector3(0, 0.5f, 0);
					_characterEffect.SetActive(true);
					_dragCorrectCallBack?.Invoke();
				});
		}
	}
}
