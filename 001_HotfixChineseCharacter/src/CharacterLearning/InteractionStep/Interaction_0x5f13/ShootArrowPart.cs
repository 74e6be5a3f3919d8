/*
 * Runs the arrow-shooting step: the player taps the screen or presses the remote's OK button, the
 * arrow flies to the balloon, and the cat falls before Finish. Init shows the bow picked by
 * lastIndex and enables the animator after 0.5 s. After tempTime it starts the hints, shows the
 * arrow, unlocks clicking and binds the TV button. Update polls mouse and touch every frame, and
 * both input paths call PlayAnimState, then Shot, then clear _isCanClick.
 */
using Babybus.Evo.RemoteControl;
using UnityEngine;
using Random = UnityEngine.Random;
using System;
using DG.Tweening;
using static Hotfix.Audio;
using Animancer;
using App.Common;
using static Hotfix.AppCore;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f13
{
	public class ShootArrowPart : BowPartStepBase
	{
		public CatAndBalloonController_007 catAndBalloon;
		/// <summary>
		/// Duration in seconds of the linear arrow tween onto the balloon.
		/// </summary>
		public float moveToBalloonTime = 0.3f;
		/// <summary>
		/// Delay in seconds before hints and input start. Being public, it can be changed before
		/// Init reads it.
		/// </summary>
		public float tempTime = 0.9f;

		private bool _isCanClick;

		public override void Init(Action<int> finishCallBack, Camera mainCam, AudioHintManagerWidget audioHintManage)
		{
			base.Init(finishCallBack, mainCam, audioHintManage);
			// BowType holds three entries, so lastIndex must be 0 to 2. FindOutside has to run
			// before Init, or BowType is still null.
			BowType[lastIndex].gameObject.SetActive(true);
			BowString.SetActive(true);

			ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () => { Anim.enabled = true; });
			//音效
			Sound.Play("z_0x5f13.seg/audio/sound/sfxcgxzgong09103.ogg");

			ChineseCharacterUtility.Invoke(RefSObject, tempTime, () =>
			{
				Hint();
				_isCanClick = true;
				ArrowIns.gameObject.SetActive(true);
				if (_isTv) BindTvButton();
			});

			// Registers Update as a per-frame callback from Init onward. Input is still ignored
			// until _isCanClick is set.
			gameObject.HandleUpdateEvent(Update);
		}

		protected override void BindTvButton()
		{
			base.BindTvButton();
			RemoteControlManager.Caster.Add("HandlePress", OnPressTvButton);
		}

		private void OnPressTvButton(object button)
		{
			RemoteControlButton btn = (RemoteControlButton)button;
			// Only OK fires. Binding happens in the tempTime callback, so OK works only after
			// clicking is unlocked, and the immediate unbind drops any further OK presses.
			if (btn == RemoteControlButton.OK)
			{
				PlayAnimState();
				Shot();
				_isCanClick = false;
				UnBindTvButton();
			}
		}

		protected override void UnBindTvButton()
		{
			base.UnBindTvButton();
			RemoteControlManager.Caster.Remove("HandlePress", OnPressTvButton);
		}

		private void PlayAnimState()
		{
			Anim.SetTrigger("Shoot");
		}

		private void Shot()
		{
			//音效
			Sound.Play("z_0x5f13.seg/audio/sound/sfxcgxzgong09104.ogg");

			App.Main.EffectManager.HideHolders(ShotEffect.name, ShotEffect);
			App.Main.EffectManager.ShowHolders(ShotEffect.name, ShotEffect);
			StopHint();

			// Reparenting under BalloonTrans and tweening the local position to zero moves the
			// arrow onto the balloon's origin. SetLink ties the tween to the arrow's GameObject.
			ArrowIns.SetParent(BalloonTrans);
			ArrowIns.DOLocalMove(Vector3.zero, moveToBalloonTime).SetEase(Ease.Linear).SetLink(ArrowIns.gameObject)
				.OnComplete(() =>
				{
					//音效
					Sound.Play("z_0x5f13.seg/audio/sound/sfxcgxzgong09105.ogg");

					Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
					CharacterEffect.SetActive(false);
					CharacterEffect.transform.position = new Vector3(-2f, 3, -4.1f);
					CharacterEffect.SetActive(true);
					// Once the arrow arrives it is destroyed. The bow root is parented to the
					// shelf, so scaling the shelf to zero over 0.3 s shrinks both together.
					UnityEngine.Object.Destroy(ArrowIns.gameObject);
					DisTrans[0].SetParent(DisTrans[1]);
					DisTrans[1].DOScale(0f, 0.3f)
						.SetLink(DisTrans[1].gameObject);
					// Both delays count from the end of the cat's fall: the sound and happy effect
					// at 0.5 s, Finish at 0.6 s.
					catAndBalloon.PlayFall(() =>
					{
						ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
						{
							//音效
							Sound.Play("z_0x5f13.seg/audio/sound/sfxcgxzgong09106.ogg");
							HappyEffect.SetActive(true);
						});
						ChineseCharacterUtility.Invoke(RefSObject, 0.6f, () => { Finish(); });
					});
				});
		}

		/// <summary>
		/// The voice and the audio hint use the same clip. FingerHint then shows a click guide at
		/// the cat-and-balloon position.
		/// </summary>
		private void Hint()
		{
			Voice.Play("z_0x5f13.seg/audio/voice/vxzgong006.ogg");

			_audioHintManage.StartHint("z_0x5f13.seg/audio/voice/vxzgong006.ogg", 0f);
			_audioHintManage.SetHintCallback(FingerHint, false);
		}

		private void StopHint()
		{
			_audioHintManage.StopHint(false);

			Facade.SendNotification("guidecmds_hide_guide");
		}

		private void FingerHint()
		{
			Facade.SendNotification("guidecmds_show_click_guide", catAndBalloon.transform.position);
		}

		private void Update()
		{
			// Returns early while the pointer is over UI, so taps on UI controls never fire. The
			// inner check repeats the same test.
			if (ChineseCharacterUtility.IsPointerOverUIObject())
			{
				return;
			}

			if (_isCanClick)
			{
				// Counts only the press frame: mouse button 0 going down, or the first touch in
				// its Began phase.
				if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
				{
					if (!ChineseCharacterUtility.IsPointerOverUIObject())
					{
						PlayAnimState();
						Shot();
						_isCanClick = false;
					}
				}
			}
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			if (_isTv) UnBindTvButton();
		}

		#region ui

		public GameObject ShotEffect { get; private set; }
		public GameObject HappyEffect { get; private set; }

		public GameObject CharacterEffect { get; private set; }

		public Transform BalloonTrans { get; private set; }

		public GameObject BowString { get; private set; }

		public Animator Anim { get; private set; }

		public Transform ArrowIns { get; private set; }

		public Transform[] BowType { get; private set; }
		public Transform[] DisTrans { get; private set; }

		protected ShootArrowPart(Transform transform) : base(transform) { }

		#endregion

		protected override void InitFinder()
		{
			base.InitFinder();

			ShotEffect = BaseView.FindObject(
				"弓/汉字新字教学@弓弦_NOani_0/总控制器/新汉字-新字教学-汉字弓-弓弦_1/新汉字-新字教学-汉字弓-弓弦_2/新汉字-新字教学-汉字弓-弓弦_3/箭_挂点/新汉字-新字教学-第9课道具-箭/箭飞出特效",
				transform);
			HappyEffect = BaseView.FindObject("猫和气球/猫/角色开心", transform);
			// The balloon target is the child named GameObject.
			BalloonTrans = BaseView.FindObject("GameObject", transform).transform;
			BowString = BaseView.FindObject("弓/汉字新字教学@弓弦_NOani_0/弓弦", transform);
			Anim = BaseView.FindObject("弓/汉字新字教学@弓弦_NOani_0", transform).GetComponent<Animator>();
			ArrowIns = BaseView.FindObject(
				"弓/汉字新字教学@弓弦_NOani_0/总控制器/新汉字-新字教学-汉字弓-弓弦_1/新汉字-新字教学-汉字弓-弓弦_2/新汉字-新字教学-汉字弓-弓弦_3/箭_挂点/新汉字-新字教学-第9课道具-箭",
				transform).transform;
			cameraPointTrans = BaseView.FindObject("相机位置", transform);
		}

		/// <summary>
		/// Looks up objects under an outer parent: the character effect, the three bow variants
		/// indexed by lastIndex, and DisTrans. DisTrans[0] is the bow root and DisTrans[1] the
		/// shelf that Shot shrinks.
		/// </summary>
		public void FindOutside(Transform outParent)
		{
			CharacterEffect = BaseView.FindObject("字特效", outParent);
			BowType = new Transform[]
			{
				BaseView.FindObject("GameController/射箭/弓/汉字新字教学@弓弦_NOani_0/弓1", outParent).transform,
				BaseView.FindObject("GameController/射箭/弓/汉字新字教学@弓弦_NOani_0/弓2", outParent).transform,
				BaseView.FindObject("GameController/射箭/弓/汉字新字教学@弓弦_NOani_0/弓3", outParent).transform,
			};
			DisTrans = new Transform[]
			{
				BaseView.FindObject("GameController/射箭/弓", outParent).transform,
				BaseView.FindObject("GameController/选择弓/BowShelf", outParent).transform,
			};
		}
	}
}
