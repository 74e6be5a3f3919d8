/*
 * Runs a drag-to-walk mini-game for a girl character on a NavMesh, where the player drags her (or
 * holds TV move buttons) toward NPCs and shoe pickups. FindOutside must run before Init, because
 * Init reads OriPos, GroundObj, ChineseEF and DisappearEF; InitPlay then scales her in, and
 * StartInitDrag turns on input and hints. Trigger collisions start either a scare sequence or a
 * timed shoe-change chain, and the third shoe ends the game through zouGameControl.finishAction.
 * isGamePlaying and isTriggerShoes gate all input. SetBoolAnim drives the animators, walk sound
 * and walk-effect coroutine, and the _hander/_handerList timers replay idle drag hints.
 */
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8d70
{
	public class ZouGirlControl : MonoUpdateGesture
	{
		public GameObject GroundObj { get; private set; }

		public GameObject ShadowObj { get; private set; }

		public GameObject OriPos { get; private set; }

		public GameObject QuadTF { get; private set; }

		public GameObject ZouGameControlObj { get; private set; }

		public Transform CameraPosTF { get; private set; }

		public Transform ChinesePos { get; private set; }

		public GameObject ChineseEF { get; private set; }

		public GameObject EndShowPos { get; private set; }

		public GameObject MaskObj { get; private set; }

		public GameObject DisappearEF { get; private set; }

		public GameObject HappyEF { get; private set; }

		public EffectHolder WearChangeEF { get; private set; }

		public EffectHolder TurnAroundEF { get; private set; }

		public EffectHolder StepEF { get; private set; }


		/// <summary>
		/// Animator on the model at transform.GetChild(0).GetChild(0), found in Init.
		/// </summary>
		private Animator _anim;

		/// <summary>
		/// Three extra animators at model child indices 11 to 13; while active, they receive the
		/// same bools as _anim.
		/// </summary>
		private Animator[] _anims;

		private NavMeshAgent _agent;

		private Material _groundMat;

		/// <summary>
		/// Shadow's authored scale, saved in Init before the shadow is zeroed, so InitPlay can
		/// tween it back.
		/// </summary>
		private Vector3 _shadowScale;

		public GameObject[] shoesObj;

		public ZouGameControl zouGameControl;

		public Renderer[] girlHeadRenders;

		private bool _isClickPlayer;

		private bool _isWalk;

		public bool isGamePlaying;

		public bool isGuideOver;

		public bool isTriggerShoes;

		public GameObject[] shoesChangeEF;

		public EffectHolder shoesEF;

		/// <summary>
		/// Replaced by _agent.speed in Init and used for manual agent.Move steps.
		/// </summary>
		private float _moveSpeed = 2.5f;

		/// <summary>
		/// Looked up by the entering collider's GameObject name in OnTriggerEnter; a missing key
		/// throws KeyNotFoundException.
		/// </summary>
		public Dictionary<string, ZouNpcItem> _npcDic;

		public Dictionary<string, ZouShoesItem> _shoseDic;

		/// <summary>
		/// Completed shoe changes; reaching 3 ends the game.
		/// </summary>
		private int _getShoesNum;

		/// <summary>
		/// Clip lengths read in Init; each falls back to 0.93 s when the lookup returns 0.
		/// </summary>
		private float _animChangeShoesTime;

		private float _animScareTime;

		private float _animWalkTime;

		/// <summary>
		/// Loop flag for PlayWalkChineseEF: 0 keeps the loop running, and 2 (set for any non-walk
		/// animation) ends it.
		/// </summary>
		private int _animWalkNum;

        /// <summary>
        /// Model's local Euler angles, captured once the scale-in tween finishes; LookAtUsMethod
        /// rotates back to these.
        /// </summary>
        private Vector3 _girlModleOriRVec;

        private Transform _girlModle;

		private Camera _mainCamera;

		private CoroutineID _coroutine;

		private ITimeHandler _hander;

		private List<ITimeHandler> _handerList;

		private bool _isTV;

		/// <summary>
		/// Walking time accumulated in 0.05 s ticks; it is not cleared when walking stops, so the
		/// next walk resumes from the remainder.
		/// </summary>
		private float _curWalkTime;

		/// <summary>
		/// Keeps a single ChineseEF showing until its 1 s hide callback runs.
		/// </summary>
		private bool _isPlayChineseEF;

		/// <summary>
		/// Reused out-parameter for NavMesh.SamplePosition in OnTVMove.
		/// </summary>
		private NavMeshHit _navMeshHit;

        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;

		protected ZouGirlControl(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			ShadowObj = BaseView.FindObject("影子", transform);
			CameraPosTF = BaseView.FindObject("CameraPos", transform).transform;
			ChinesePos = BaseView.FindObject("ChinesePos", transform).transform;
			HappyEF = BaseView.FindObject("女童_NOani_0/角色开心 (1)", transform);
			WearChangeEF = BaseView.FindObject("女童_NOani_0/汉字新字教学@新公主2_NOani_0/变身特效", transform).GetComponent<EffectHolder>();
			TurnAroundEF = BaseView.FindObject("女童_NOani_0/汉字新字教学@新公主2_NOani_0/转圈特效", transform).GetComponent<EffectHolder>();
			StepEF = BaseView.FindObject("女童_NOani_0/汉字新字教学@新公主2_NOani_0/踩地特效", transform).GetComponent<EffectHolder>();
		}

		/// <summary>
		/// Finds scene objects outside the character's hierarchy under outParent; Init depends on
		/// these.
		/// </summary>
		public void FindOutside(Transform outParent)
		{
			GroundObj = BaseView.FindObject("PageItems/第41课场景-汉字走-云墙/Groud", outParent);
			OriPos = BaseView.FindObject("Zou_interaction/OriPosParent/PlayerOriPos", outParent);
			QuadTF = BaseView.FindObject("PageItems/底座/PlaneNav/Quad", outParent);
			ZouGameControlObj = BaseView.FindObject("Zou_interaction", outParent);
			ChineseEF = BaseView.FindObject("Zou_interaction/CameraPos/红色字", outParent);
			EndShowPos = BaseView.FindObject("Zou_interaction/OriPosParent/PlayerShowPos", outParent);
			DisappearEF = BaseView.FindObject("Zou_interaction/Game/牛消失特效 (3)", outParent);
		}

		/// <summary>
		/// Fills shoesObj so that each index equals a walkShoesType value cast to int, as
		/// ChangeGirlShoes expects; the trigger handler registered here is removed in OnDispose.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			shoesObj = new GameObject[4];
			shoesObj[0] = transform.Find("女童_NOani_0/汉字新字教学@新公主2_NOani_0/公主2_鞋子").gameObject;
            shoesObj[1] = transform.Find("女童_NOani_0/汉字新字教学@新公主2_NOani_0/汉字新字教学@新公主2_鞋子2_NOani_0").gameObject;
            shoesObj[2] = transform.Find("女童_NOani_0/汉字新字教学@新公主2_NOani_0/汉字新字教学@新公主2_鞋子3_NOani_0").gameObject;
            shoesObj[3] = transform.Find("女童_NOani_0/汉字新字教学@新公主2_NOani_0/汉字新字教学@新公主2_鞋子4_NOani_0").gameObject;
			girlHeadRenders = new Renderer[3];
			girlHeadRenders[0] = transform.Find("女童_NOani_0/汉字新字教学@新公主2_NOani_0/头").GetComponent<Renderer>();
            girlHeadRenders[1] = transform.Find("女童_NOani_0/汉字新字教学@新公主2_NOani_0/公主2_头发").GetComponent<Renderer>();
            girlHeadRenders[2] = transform.Find("女童_NOani_0/汉字新字教学@新公主2_NOani_0/眼睛").GetComponent<Renderer>();
            shoesEF = transform.Find("女童_NOani_0/汉字新字教学@新公主2_NOani_0/绿鞋花朵特效").GetComponent<EffectHolder>();
			gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
		}

		/// <summary>
		/// Prepares the character while it is still hidden; InitPlay reveals it afterwards.
		/// </summary>
		public void Init()
		{
			LoadCharacterEffect("走", ChineseEF.transform);
			_mainCamera = Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            _girlModle = transform.GetChild(0).GetChild(0);
            _agent = transform.GetComponent<NavMeshAgent>();
			_anim = _girlModle.GetComponent<Animator>();
			_anims = new Animator[3];
			for (int i = 0; i < _anims.Length; i++)
			{
				_anims[i] = _girlModle.GetChild(11 + i).GetComponent<Animator>();
			}
			_animWalkTime = ChineseCharacterUtility.GetAnimatorLength(_anim, "女童_汉字-走_走路动作");
			_animChangeShoesTime = ChineseCharacterUtility.GetAnimatorLength(_anim, "女童_汉字-走_换鞋");
			_animScareTime = ChineseCharacterUtility.GetAnimatorLength(_anim, "女童_汉字-走_惊吓");
			// A zero length is replaced with 0.93 s so the timed callbacks never fire after zero
			// delay.
			if (_animWalkTime == 0f)
			{
				_animWalkTime = 0.93f;
			}
			if (_animChangeShoesTime == 0f)
			{
				_animChangeShoesTime = 0.93f;
			}
			if (_animScareTime == 0f)
			{
				_animScareTime = 0.93f;
			}
			// The agent stays off while the character is teleported to OriPos, and InitPlay
			// re-enables it.
			_agent.enabled = false;
			transform.position = OriPos.transform.position;
			_shadowScale = ShadowObj.transform.localScale;
			ShadowObj.transform.localScale = Vector3.zero;
			// Ground uses queue 1990 and shadow 1991, so the shadow draws after the ground; head
			// renderers go to 3050, and GirlShow later raises the ground to 2000.
			ShadowObj.GetComponent<Renderer>().material.renderQueue = 1991;
			_groundMat = GroundObj.GetComponent<Renderer>().material;
			_groundMat.renderQueue = 1990;
			_groundMat.SetTexture("_MainTex", Res.Load<Texture>("z_0x8d70.seg/texture/bookpage.png").Result);
			for (int i = 0; i < girlHeadRenders.Length; i++)
			{
				girlHeadRenders[i].material.renderQueue = 3050;
			}
			// Zero model scale keeps the girl invisible until InitPlay tweens it to one.
			transform.GetChild(0).localScale = Vector3.zero;
			_moveSpeed = _agent.speed;
			// Loops to Length - 1, so shoesObj[3] stays active as the starting pair.
			for (int i = 0; i < shoesObj.Length - 1; i++)
			{
				shoesObj[i].SetActive(false);
			}
			DisappearEF.SetActive(false);
			HappyEF.SetActive(false);
			WearChangeEF.Hide();
			TurnAroundEF.Hide();
			StepEF.Hide();
			_isTV = ChineseCharacterUtility.IsTV();
			AddTVInput();
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			if (UI.IsShowing(UIs.Wnd0x8d70Mask))
			{
				UI.Close(UIs.Wnd0x8d70Mask);
			}
			gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
		}

		/// <summary>
		/// The agent is enabled but stopped during the 0.3 s scale-in; the completion callback
		/// releases it and records the facing that LookAtUsMethod restores.
		/// </summary>
		public void InitPlay()
		{
			_agent.enabled = true;
			_agent.isStopped = true;
			ShadowObj.transform.DOScale(_shadowScale, 0.3f).SetLink(ShadowObj.gameObject);
			transform.GetChild(0).DOScale(Vector3.one, 0.3f).SetLink(transform.gameObject).OnComplete(delegate
			{
				_agent.isStopped = false;
				_girlModleOriRVec =  _girlModle.localEulerAngles;
			});
		}

		public void StartInitDrag()
		{
			isGamePlaying = true;
			TVButtonListenSwitch(true);
			FirstNoOperateTip();
		}

		/// <summary>
		/// Input is accepted only during play and outside a shoe-change sequence; the TV button
		/// handlers use this same check.
		/// </summary>
		protected override bool IsCanGestureUpdate()
		{
			return isGamePlaying && !isTriggerShoes;
		}

		/// <summary>
		/// Measures the angle between the two Euler-angle triples taken as vectors and rotates at
		/// 0.005 s per degree (90 gives 0.45 s), playing Walk during the turn and Idle afterwards,
		/// then runs callback.
		/// </summary>
		private void LookAtUsMethod(TweenCallback callback = null)
		{
			float angle = Vector3.Angle(_girlModle.localEulerAngles, _girlModleOriRVec);
			XPI.Log.Info("旋转面向屏幕。angel:" + angle);
			SetBoolAnim("Walk");
			_girlModle.DOLocalRotate(_girlModleOriRVec, angle * 0.005f).SetLink(_girlModle.gameObject).OnComplete(delegate
			{
				SetBoolAnim("Idle");
				callback?.Invoke();
			});
		}

		/// <summary>
		/// The press counts as grabbing the girl when any raycast hit belongs to a collider whose
		/// GameObject name equals this transform's name; a grab then kills position tweens and
		/// cancels hints.
		/// </summary>
		protected override void OnDown()
		{
			if (isTriggerShoes)
			{
				return;
			}
			RaycastHit[] rays;
			Ray r = _mainCamera.ScreenPointToRay(Input.mousePosition);
			rays = Physics.RaycastAll(r);
			RaycastHit[] array = rays;
			for (int i = 0; i < array.Length; i++)
			{
				RaycastHit hit = array[i];
				if (hit.collider.gameObject.name == transform.name)
				{
					_isClickPlayer = true;
					break;
				}
			}
			if (_isClickPlayer)
			{
				_agent.isStopped = false;
				SetBoolAnim("Idle");
				transform.DOKill();
				CancleNoOperateTip();
			}
		}

		/// <summary>
		/// Only hits on QuadTF steer. The hit point is flattened to the character's height, and
		/// moves under 0.5 units are ignored to prevent jitter; at 2.5 speed and 0.016 s per frame
		/// the agent moves 0.04 units.
		/// </summary>
		protected override void OnDrag()
		{
			if (_isClickPlayer && !isTriggerShoes)
			{
				Ray r = _mainCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit[] rays = Physics.RaycastAll(r);
				RaycastHit[] array = rays;
				for (int i = 0; i < array.Length; i++)
				{
					RaycastHit hit = array[i];
					if (hit.collider.gameObject.name == QuadTF.name)
					{
						Vector3 hitPos = new Vector3(hit.point.x, transform.position.y, hit.point.z);
						if (Mathf.Abs(Vector3.Distance(transform.position, hitPos)) > 0.5f)
						{
							// Walk is set only when it is not already playing, so the looped sound
							// and the coroutine are not restarted every frame.
							if (!_anim.GetCurrentAnimatorStateInfo(0).IsName("女童_汉字-走_走路动作") && !_isWalk)
							{
								SetBoolAnim("Walk");
							}
							PlayerRotation(hitPos);
							Vector3 normalized = (hitPos - transform.position).normalized;
							_agent.Move(normalized * _moveSpeed * Time.deltaTime);
						}
					}
				}
			}
		}

		/// <summary>
		/// Release stops the agent and schedules hints: 5 s after the guide is over, otherwise the
		/// first hint after 1 s.
		/// </summary>
		protected override void OnUp()
		{
			if (_isClickPlayer && !isTriggerShoes)
			{
				_isClickPlayer = false;
				_agent.isStopped = true;
				SetBoolAnim("Idle");
				if (isGuideOver)
				{
					XPI.Log.Info("up:开启5s手指提示");
					InvokeNoOperateTip();
				}
				else
				{
					XPI.Log.Info("up:首次5s手指提示");
					FirstNoOperateTip(1f);
				}
			}
		}

		/// <summary>
		/// Vector3.Angle is unsigned, so the dot product with transform.right picks the turn side;
		/// a target 90° to the right yields Euler(0, 90, 0). Lerping with deltaTime * 10 eases the
		/// model toward it over several frames.
		/// </summary>
		private void PlayerRotation(Vector3 target)
		{
			Vector3 to = target - transform.position;
			float a = Vector3.Angle(to, transform.forward);
			to = to.normalized;
			if (Vector3.Dot(to, transform.right) > 0f)
			{
				Quaternion rotateTarget = Quaternion.Euler(0f, a, 0f) * transform.localRotation;
				_girlModle.localRotation = Quaternion.Lerp(_girlModle.localRotation, rotateTarget, Time.deltaTime * 10f);
			}
			else
			{
				Quaternion rotateTarget2 = Quaternion.Euler(0f, 0f - a, 0f) * transform.localRotation;
				_girlModle.localRotation = Quaternion.Lerp(_girlModle.localRotation, rotateTarget2, Time.deltaTime * 10f);
			}
		}

		/// <summary>
		/// Tag "Respawn" marks an NPC, and a name containing the given character marks a shoe;
		/// isTriggerShoes stops a second shoe from starting while a sequence runs.
		/// </summary>
		public void OnTriggerEnter(object obj)
		{
			if (!isGamePlaying)
			{
				return;
			}
			Collider collider = obj as Collider;
			if (collider.tag.Equals("Respawn"))
			{
				TVButtonListenSwitch(false);
				// NPC contact disables TV input and stops the agent, turns to face the camera,
				// then plays the scare sound and animation for _animScareTime before resuming.
				_npcDic[collider.gameObject.name].TriggerEvent();
				_agent.isStopped = true;
				LookAtUsMethod(delegate
				{
					Sound.Play("z_0x8d70.seg/audio/sound/sfxcgxzzou15402.ogg");
					SetBoolAnim("Scare");
					ChineseCharacterUtility.Invoke(RefSObject, delegate
					{
						_agent.isStopped = false;
						SetBoolAnim("Idle");
						TVButtonListenSwitch(true);
					}, _animScareTime);
				});
			}
			else if (collider.name.Contains("鞋") && !isTriggerShoes)
			{
				// Set before anything else, so gestures and further shoe triggers are blocked for
				// the whole chain.
				isTriggerShoes = true;
				TVButtonListenSwitch(false);
				_agent.isStopped = true;
				ZouShoesItem shoesItem = _shoseDic[collider.name];
				zouGameControl.RemoveFindShoes(shoesItem);
				shoesItem.TriggerEvent();
				if (!isGuideOver)
				{
					isGuideOver = true;
				}
				XPI.Log.Info("IsGuideOver提示" + isGuideOver);
				// Timed chain: turn, wait 0.3 s, move the camera to CameraPosTF, wait 0.8 s, swap
				// shoes with effects for _animChangeShoesTime, move the camera back, wait 0.8 s,
				// then release control.
				LookAtUsMethod(delegate
				{
					ChineseCharacterUtility.Invoke(RefSObject, delegate
					{
						Facade.SendNotification("scenecameracmds_move_to_point", CameraPosTF, 0.8f);
						ChineseCharacterUtility.Invoke(RefSObject, delegate
						{
							XPI.Log.Info("换鞋");
							WearChangeEF.Hide();
							WearChangeEF.Show();
							Sound.Play("z_0x8d70.seg/audio/sound/sfxcgxzzou15405.ogg");
							ChangeGirlShoes(shoesItem);
							SetBoolAnim("ChangeShoes");
							StepEF.Show();
							TurnAroundEF.Show();
							ChineseCharacterUtility.Invoke(RefSObject, delegate
							{
								TurnAroundEF.Hide();
								StepEF.Hide();
								Facade.SendNotification("scenecameracmds_move_to_point", zouGameControl.CameraPosTF, 0.8f);
								ChineseCharacterUtility.Invoke(RefSObject, delegate
								{
									isTriggerShoes = false;
									_agent.isStopped = false;
									SetBoolAnim("Idle");
									InvokeNoOperateTip();
									// The third completed change disables input and hints, clears
									// isGamePlaying and invokes finishAction; otherwise TV input
									// is turned back on.
									_getShoesNum++;
									if (_getShoesNum >= 3)
									{
										TVButtonListenSwitch(false);
										CancleNoOperateTip();
										isGamePlaying = false;
										zouGameControl.finishAction?.Invoke();
									}
									else
									{
										TVButtonListenSwitch(true);
									}
								}, 0.8f);
							}, _animChangeShoesTime);
						}, 0.8f);
					}, 0.3f);
				});
			}
		}

		/// <summary>
		/// Raises the ground queue to 2000, turns off the agent so the tweens can move her freely,
		/// sets layer 13, enables the upper UI camera, and tweens her to EndShowPos at double
		/// scale.
		/// </summary>
		public void GirlShow()
		{
			_groundMat.renderQueue = 2000;
			_agent.enabled = false;
			Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.UpUI_Cam_Camera.enabled = true;
			ChineseCharacterUtility.ChangeLayer(transform, 13);
			UI.Show(UIs.Wnd0x8d70Mask);
			transform.DOKill();
			transform.GetChild(0).DOLocalRotate(new Vector3(-10f, 0f, 0f), 0.4f).SetLink(transform.gameObject);
			transform.DOMove(EndShowPos.transform.position, 0.4f).SetLink(transform.gameObject);
			transform.DOScale(2f, 0.5f).SetLink(transform.gameObject);
		}

		public void PlayHappyFinalEf()
		{
			SetBoolAnim("Happy");
			HappyEF.SetActive(true);
		}

		/// <summary>
		/// Places the disappear effect at her position, hides model and shadow, and returns her to
		/// layer 0.
		/// </summary>
		public void HideGameOverShow()
		{
			DisappearEF.transform.position = transform.position;
			DisappearEF.SetActive(true);
			ShadowObj.transform.DOScale(Vector3.zero, 0.3f).SetLink(ShadowObj.gameObject);
			transform.GetChild(0).localScale = Vector3.zero;
			ChineseCharacterUtility.ChangeLayer(transform, 0);
			HappyEF.SetActive(false);
			if (UI.IsShowing(UIs.WndBlackMask))
			{
				UI.Close(UIs.WndBlackMask);
			}
		}

		/// <summary>
		/// Shows only the pair whose index equals walkShoesType; an index outside 0 to 3 hides
		/// every pair.
		/// </summary>
		private void ChangeGirlShoes(ZouShoesItem shoesItem)
		{
			int index = (int)shoesItem.walkShoesType;
			for (int i = 0; i < shoesObj.Length; i++)
			{
				if (index == i)
				{
					shoesObj[index].SetActive(true);
				}
				else
				{
					shoesObj[i].gameObject.SetActive(false);
				}
			}
			shoesEF.Show();
		}

		/// <summary>
		/// Clears all six state bools on the main animator and on active extra animators.
		/// </summary>
		public void ResetAnim()
		{
			_anim.SetBool("Speak", value: false);
			_anim.SetBool("Walk", value: false);
			_anim.SetBool("Idle", value: false);
			_anim.SetBool("ChangeShoes", value: false);
			_anim.SetBool("Scare", value: false);
			_anim.SetBool("Happy", value: false);
			for (int i = 0; i < _anims.Length; i++)
			{
				if (_anims[i].gameObject.activeSelf)
				{
					_anims[i].SetBool("Speak", value: false);
					_anims[i].SetBool("Walk", value: false);
					_anims[i].SetBool("Idle", value: false);
					_anims[i].SetBool("ChangeShoes", value: false);
					_anims[i].SetBool("Scare", value: false);
					_anims[i].SetBool("Happy", value: false);
				}
			}
		}

		/// <summary>
		/// Makes animName the only true bool. Walk starts the looped footstep sound and the effect
		/// coroutine; any other name stops the sound, sets _animWalkNum to 2 and removes the
		/// coroutine.
		/// </summary>
		public void SetBoolAnim(string animName)
		{
			_isWalk = false;
			if (animName == "Walk")
			{
				_isWalk = true;
				Sound.Play("z_0x8d70.seg/audio/sound/sfxcgxzzou15401.ogg", PlayPolicy.Loop, loop: true);
				_animWalkNum = 0;
				_coroutine = ChineseCharacterUtility.StartCor(RefSObject, PlayWalkChineseEF());
			}
			else
			{
				((IAudioControl)Sound.GetInfo("z_0x8d70.seg/audio/sound/sfxcgxzzou15401.ogg"))?.Stop(false, true);
				_animWalkNum = 2;
				ChineseCharacterUtility.RemoveCor(_coroutine);
			}
			ResetAnim();
			_anim.SetBool(animName, value: true);
			for (int i = 0; i < _anims.Length; i++)
			{
				if (_anims[i].gameObject.activeSelf)
				{
					_anims[i].SetBool(animName, value: true);
				}
			}
		}

		/// <summary>
		/// Ticks every 0.05 s and shows the character effect each time the accumulated walk time
		/// passes 1 s, roughly once per second of walking.
		/// </summary>
		private IEnumerator PlayWalkChineseEF()
		{
			while (_animWalkNum < 1)
			{
				yield return Coro.Wait(0.05f);
				_curWalkTime += 0.05f;
				if (_curWalkTime > 1f)
				{
					_curWalkTime = 0f;
					ShowChineseEF();
				}
			}
		}

		/// <summary>
		/// Offsets the effect 2 units right once local x is at least 2.5, toggles it off and on to
		/// restart it, and hides it after 1 s if the object still exists.
		/// </summary>
		public void ShowChineseEF()
		{
			if (!_isPlayChineseEF)
			{
				_isPlayChineseEF = true;
				if (transform.localPosition.x >= 2.5f)
				{
					ChineseEF.transform.position = ChinesePos.position + Vector3.right * 2f;
				}
				else
				{
					ChineseEF.transform.position = ChinesePos.position;
				}
				Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
				ChineseEF.SetActive(false);
				ChineseEF.SetActive(true);
				ChineseCharacterUtility.Invoke(RefSObject, delegate
				{
					if ((bool)ChineseEF)
					{
						ChineseEF.SetActive(false);
					}
					_isPlayChineseEF = false;
				}, 1f);
			}
		}

		/// <summary>
		/// Replaces any pending timers: NoOperateTip fires once after time, and PlayTipSound
		/// repeats every 5 s.
		/// </summary>
		public void FirstNoOperateTip(float time = 0f)
		{
			if (_hander != null)
			{
				ChineseCharacterUtility.CancelInvoke(_hander);
			}
			if (_handerList != null)
			{
				ChineseCharacterUtility.CancelInvokeRepeating(_handerList);
			}
			_hander = ChineseCharacterUtility.Invoke(RefSObject, NoOperateTip, time);
			_handerList = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipSound, time, 5f);
		}

		/// <summary>
		/// Same scheduling as FirstNoOperateTip, but with a fixed 5 s delay.
		/// </summary>
		public void InvokeNoOperateTip()
		{
			CancleNoOperateTip();
			_hander = ChineseCharacterUtility.Invoke(RefSObject, NoOperateTip, 5f);
			_handerList = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipSound, 5f, 5f);
		}

		/// <summary>
		/// Also hides any guide currently shown.
		/// </summary>
		public void CancleNoOperateTip()
		{
			ChineseCharacterUtility.CancelInvoke(_hander);
			ChineseCharacterUtility.CancelInvokeRepeating(_handerList);
			Facade.SendNotification("guidecmds_hide_guide");
		}

		/// <summary>
		/// Hints toward the first shoe still in noFindShoesList; TV mode and an empty list get no
		/// hint.
		/// </summary>
		private void NoOperateTip()
		{
			if (!_isTV && zouGameControl.noFindShoesList.Count != 0)
			{
				GestureTip(transform, zouGameControl.noFindShoesList[0].transform);
			}
		}

		/// <summary>
		/// Appends the shoe at the first corner's height, measures the world-space length (corners
		/// (0,0,0) and (3,0,4) give 5), then sends the converted points and half that length, 2.5.
		/// </summary>
		private void ShowGesturPath()
		{
			Transform transform = zouGameControl.noFindShoesList[0].transform;
			if (transform != null)
			{
				List<Vector3> pathPos = GetPathPos(transform);
				if (pathPos == null || pathPos.Count == 0)
				{
					return;
				}
				pathPos.Add(new Vector3(transform.position.x, pathPos[0].y, transform.position.z));
				float pathDistance = GetPathDistance(pathPos.ToArray());
				pathPos = ChangePath(pathPos);
				Facade.SendNotification("guidecmds_show_drag_guide_path", pathPos.ToArray(), pathDistance * 0.5f);
			}
		}

		/// <summary>
		/// Converts each point in place from world to screen through the main camera, then into
		/// UI-camera world space.
		/// </summary>
		private List<Vector3> ChangePath(List<Vector3> path)
		{
			int count = path.Count;
			for (int i = 0; i < count; i++)
			{
				Vector3 v = UI.uiCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(path[i]));
				path[i] = v;
			}
			return path;
		}

		/// <summary>
		/// Sums segment lengths; fewer than two points give 0.
		/// </summary>
		public float GetPathDistance(Vector3[] path)
		{
			float distance = 0f;
			for (int i = 0; i < path.Length - 1; i++)
			{
				distance += Vector3.Distance(path[i], path[i + 1]);
			}
			return distance;
		}

		/// <summary>
		/// The target is flattened to the character's height before path calculation; the returned
		/// list holds the path corners and may be empty, which ShowGesturPath checks.
		/// </summary>
		public List<Vector3> GetPathPos(Transform targetTF)
		{
			Vector3 target = new Vector3(targetTF.position.x, transform.position.y, targetTF.position.z);
			NavMeshPath navMeshPath = new NavMeshPath();
			List<Vector3> list = new List<Vector3>();
			_agent.CalculatePath(target, navMeshPath);
			list.AddRange(navMeshPath.corners);
			XPI.Log.Info(list.Count.ToString() + "获取提示的路径点" + navMeshPath.corners.Length);
			return list;
		}

		/// <summary>
		/// Before the guide is over, shows a straight drag from startTF to endTF in UI space;
		/// afterwards it shows the NavMesh path. The hint voice plays either way.
		/// </summary>
		private void GestureTip(Transform startTF, Transform endTF)
		{
			if (isGuideOver)
			{
				ShowGesturPath();
			}
			else
			{
				Vector3 start = UI.uiCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(startTF.position));
				Vector3 end = UI.uiCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(endTF.position));
				Facade.SendNotification("guidecmds_show_drag_guide", start, end, true);
			}
			Voice.Play("z_0x8d70.seg/audio/voice/vxzzou003.ogg");
		}

		private void PlayTipSound()
		{
			if (!_isTV)
			{
				int count = zouGameControl.noFindShoesList.Count;
			}
		}

		protected override void VirOnDisable()
		{
		}

		/// <summary>
		/// Instantiates the effect prefab under pos, sets up the character with a red face and
		/// white outline, then deactivates pos; ShowChineseEF reactivates it when walking.
		/// </summary>
		private void LoadCharacterEffect(string character, Transform pos)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, pos.transform);
			CharacterEffectWidget characterEffectWidget = this.AddWidget<CharacterEffectWidget>(gameObject.transform);
			characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
			characterEffectWidget.SetFaceColor(ColorType.红色);
			characterEffectWidget.SetOutLineColor(Color.white);
			pos.gameObject.SetActive(false);
		}

        
        /// <summary>
        /// Only TV mode shows the input window and registers the move button press and release
        /// handlers.
        /// </summary>
        private void AddTVInput()
        {
            if (_isTV)
            {
				UI.Show(UIs.WndPlayerInput);
                _playerInputProxy =  Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
            }
        }

        /// <summary>
        /// The direction is read once on press, but the hold callback re-adds it to the current
        /// position, so she keeps walking in that fixed direction.
        /// </summary>
        private void OnPressTVButton()
        {
			if(!IsCanGestureUpdate())
			{
				return;
			}
            Vector3 pos = _playerInputProxy.GetMoveDirection3D(0.1f);
            CancleNoOperateTip();
            SetBoolAnim("Walk");
            PlayerRotation(transform.position + pos);
            _playerInputWidget.SetHoldMoveButtonCallBack(delegate
            {
                OnTVMove(transform.position + pos);
            });
        }

        private void OnReleaseTVButton()
        {
			if(!IsCanGestureUpdate())
			{
				return;
			}
            StopWalk();
        }

        /// <summary>
        /// isStopped is touched only while the agent is enabled, and animation and hints change
        /// only during play.
        /// </summary>
        private void StopWalk()
        {
            if (_agent.enabled)
            {
                _agent.isStopped = true;
            }
            if (isGamePlaying)
            {
                SetBoolAnim("Idle");
                if (isGuideOver)
                {
                    InvokeNoOperateTip();
                }
                else
                {
                    FirstNoOperateTip(1f);
                }
            }
        }

        /// <summary>
        /// When a NavMesh point lies within 0.5 of the target, the target is pushed 0.5 further
        /// toward it. The step is fixed per call, not per frame time: 2.5 × 0.02 gives 0.05 units.
        /// </summary>
        private void OnTVMove(Vector3 targetPos)
        {
            if (NavMesh.SamplePosition(targetPos, out _navMeshHit, 0.5f, -1))
            {
                targetPos += (_navMeshHit.position - transform.position).normalized * 0.5f;
            }
            Vector3 normalized = (targetPos - transform.position).normalized;
            _agent.Move(normalized * _moveSpeed * 0.02f);
            PlayerRotation(targetPos);
        }

        /// <summary>
        /// Disabling stops the agent; enabling leaves it as it is.
        /// </summary>
        private void OnEnableAction(bool enable)
        {
            if (!enable && _agent.enabled)
            {
                _agent.isStopped = true;
            }
        }

        /// <summary>
        /// Has no effect outside TV mode.
        /// </summary>
        private void TVButtonListenSwitch(bool enable)
        {
            if (_isTV)
            {
                Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
                OnEnableAction(enable);
            }
        }
        
	}
}
