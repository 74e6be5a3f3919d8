/*
 * Runs the bow-string step: the player pulls the string right and left, by swiping or with the
 * remote's LEFT and RIGHT buttons. Both input paths set _isRight or _isLeft and call DrawnString,
 * which fires the animation triggers and, once both flags are set, schedules the bow
 * transformation and Finish. The two complete flags are set only on pointer release. Hint and
 * StopHint switch the voice hint and the finger drag guide through the shared
 * AudioHintManagerWidget.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using UnityEngine;
using System;
using static Hotfix.Audio;
using App.Common;
using static Hotfix.AppCore;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f13
{
	public class DrawnBowStringPart : BowPartStepBase
	{
		private Vector2 _startPos;
		private bool _isRight, _isLeft, _isRightComplete, _isLeftComplete, _isShowHint;

		private bool _isFirstGuidance = true, _isFirstHint = true;

		public override void Init(Action<int> finishCallBack, Camera mainCam, AudioHintManagerWidget audioHintManage)
		{
			base.Init(finishCallBack, mainCam, audioHintManage);
			BowString.SetActive(true);
			Hint();
			AddWidget<DragEvent3DWidget>(transform).SetDrag(mainCam, OnPointerDown, null, OnPointerUp).SetUpdatePositionState(false);

			if (_isTv) BindTvButton();
		}

		public void DrawnString()
		{
			// A trigger fires only while its direction is set but not yet marked complete, and its
			// sound follows 0.8 s later.
			if (_isRight && !_isRightComplete)
			{
				ChineseCharacterUtility.Invoke(RefSObject, 0.8f, () =>
				{
					Sound.Play("z_0x5f13.seg/audio/sound/sfxcgxzgong09102.ogg");
				});
				Anim.SetTrigger("Right");
			}
			if (_isLeft && !_isLeftComplete)
			{
				ChineseCharacterUtility.Invoke(RefSObject, 0.8f, () =>
				{
					Sound.Play("z_0x5f13.seg/audio/sound/sfxcgxzgong09102.ogg");
				});
				Anim.SetTrigger("Left");
				// Left also raises animator layer 1 to full weight; Right leaves the layer weights
				// unchanged.
				Anim.SetLayerWeight(1, 1f);
			}

			// With both directions set, the collider is disabled and hints stop. At 0.8 s the
			// transform effect and its sound play. At 1.8 s the effect's first child is
			// repositioned and the closing voice starts, and after its length plus 0.3 s the bow
			// is hidden and Finish runs.
			if (_isRight && _isLeft)
			{
				Box.enabled = false;
				StopHint();
				ChineseCharacterUtility.Invoke(RefSObject, 0.8f, () =>
				{
					Sound.Play("z_0x5f13.seg/audio/sound/sfxcgxzgong09107.ogg");
					App.Main.EffectManager.HideHolders(ShowBowEffect.name, ShowBowEffect);
					App.Main.EffectManager.ShowHolders(ShowBowEffect.name, ShowBowEffect);
				});
				ChineseCharacterUtility.Invoke(RefSObject, 1.8f, () =>
				{
					Transform bowTemp = ShowBowEffect.transform.GetChild(0);
					bowTemp.transform.localPosition = new Vector3(0f, -0.3f, 0.1f);
					bowTemp.transform.localEulerAngles = Vector3.right * 36f;
					bowTemp.transform.localScale = Vector3.one * 2.5f;
					// j stays fixed at childCount - 1, so every child except the last is hidden.
					// With 4 children, 0 to 2 are hidden and 3 stays active.
					for (int j = bowTemp.childCount - 1, i = 0; i < j; i++)
					{
						bowTemp.GetChild(i).gameObject.SetActive(false);
					}
					ChineseCharacterUtility.Invoke(
						RefSObject,
						Voice.Play("z_0x5f13.seg/audio/voice/vxzgong005.ogg").Length + 0.3f,
						() =>
					{
						Bow.SetActive(false);
						Finish();

						if (_isTv) UnBindTvButton();
					});
				});
			}
		}

		protected override void BindTvButton()
		{
			base.BindTvButton();
			RemoteControlManager.Caster.Add("HandlePress", OnPressTvButton);
		}

		private void OnPressTvButton(object button)
		{
			StopHint();
			RemoteControlButton btn = (RemoteControlButton)button;
			// Each button sets its flag only once, so repeat presses of the same button never call
			// DrawnString again.
			if (btn == RemoteControlButton.LEFT)
			{
				if (!_isLeft)
				{
					_isLeft = true;
					DrawnString();
				}
			}
			else if (btn == RemoteControlButton.RIGHT)
			{
				if (!_isRight)
				{
					_isRight = true;
					DrawnString();
				}
			}
		}

		protected override void UnBindTvButton()
		{
			base.UnBindTvButton();
			RemoteControlManager.Caster.Remove("HandlePress", OnPressTvButton);
		}

		/// <summary>
		/// Any swipe with x &lt;= 0 counts as left, including a tap that ends where it started.
		/// </summary>
		private void CheckDir(Vector2 dis)
		{
			if(dis.x > 0)
			{
				_isRight = true;
			}
			else
			{
				_isLeft = true;
			}

			DrawnString();
		}

		public void OnPointerDown(DragEvent3D eventData)
		{
			StopHint();
			_startPos = eventData.PointerEventData.position;
		}

		public void OnPointerUp(DragEvent3D eventData)
		{
			Hint();
			CheckDir(eventData.PointerEventData.position - _startPos);
			// After CheckDir records the direction, the pronunciation and character effect play
			// only for a newly set direction. Swiping right twice plays it once, and a later left
			// swipe plays it again.
			if ((_isRight && !_isRightComplete) || (_isLeft && !_isLeftComplete))
			{
				if (_isRight)
				{
					_isRightComplete = true;
				}

				if (_isLeft)
				{
					_isLeftComplete = true;
				}

				ChineseCharacterUtility.Invoke(RefSObject, 0.8f, () =>
				{
					Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
					CharacterEffect.SetActive(false);
					CharacterEffect.transform.position = new Vector3(-1.84f, -0.62f, -0.92f);
					CharacterEffect.SetActive(true);
				});
			}
		}

		private void StopHint()
		{
			if (_isFirstHint)
			{
				_isFirstHint = false;
			}

			_isShowHint = false;
			_audioHintManage.StopHint(false);
			Facade.SendNotification("guidecmds_hide_guide");
		}


		private void Hint()
		{
			// Only the first call plays the instruction voice, registers FingerHint and shows the
			// drag guide at once. Every call then runs StartHint(null, 0f).
			if (_isFirstGuidance)
			{
				_isFirstGuidance = false;
				Voice.Play("z_0x5f13.seg/audio/voice/vxzgong004.ogg");

				_audioHintManage.SetHintCallback(FingerHint, false);
				_audioHintManage.StartHint("z_0x5f13.seg/audio/voice/vxzgong004.ogg", 0f);
				FingerHint();
			}

			_audioHintManage.StartHint(null, 0f);
		}

		private void FingerHint()
		{
			// _isShowHint keeps the guide from being sent twice until StopHint clears it.
			if (_isShowHint)
			{
				return;
			}
			
			_isShowHint = true;
			// Maps the string's world position to the screen with the scene camera, then back into
			// world space with the UI camera, and flattens z. The guide points 300 units to the
			// right until right is set, and to the left after that.
			Vector3 begin = AppCore.UI.UICamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(BowString.transform.position));
			int offset = _isRight ? -1 : 1;
			begin.z = 0f;
			Vector3 end = begin + offset * new Vector3(300, 0, 0);
			Facade.SendNotification("guidecmds_show_drag_guide", begin, end, true);
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			if (_isTv) UnBindTvButton();
		}

		#region ui

		public GameObject CharacterEffect { get; private set; }

		public GameObject Bow { get; private set; }

		public Animator Anim { get; private set; }

		public BoxCollider Box { get; private set; }

		public GameObject BowString { get; private set; }

		public GameObject ShowBowEffect { get; private set; }

		protected DrawnBowStringPart(Transform transform) : base(transform) { }

		#endregion

		protected override void InitFinder()
		{
			base.InitFinder();

			Bow = BaseView.FindObject("弓", transform);
			Anim = BaseView.FindObject("弓/汉字新字教学@弦_汉字-弓_向右套初始pose", transform)
				.GetComponent<Animator>();
			Box = BaseView.FindObject("弓/汉字新字教学@弦_汉字-弓_向右套初始pose/弓弦", transform)
				.GetComponent<BoxCollider>();
			BowString = BaseView.FindObject("弓/汉字新字教学@弦_汉字-弓_向右套初始pose/弓弦", transform);
			cameraPointTrans = BaseView.FindObject("相机位置", transform);
			ShowBowEffect = BaseView.FindObject("弓/通用变身效果01_场景层", transform);
		}

		/// <summary>
		/// CharacterEffect lives outside this part's transform. This call must come before any
		/// pointer release, because the delayed effect uses it.
		/// </summary>
		public void FindOutside(Transform outParent)
		{
			CharacterEffect = BaseView.FindObject("字特效", outParent);
		}
	}
}
