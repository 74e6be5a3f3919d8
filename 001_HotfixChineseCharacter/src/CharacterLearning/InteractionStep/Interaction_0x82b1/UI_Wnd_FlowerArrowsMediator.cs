/*
 * Mediator for the arrow window used while flowers are cut. It places an arrow hint on a flower
 * and schedules a repeating reminder voice and a one-time gesture hint. When all flowers are cut
 * it moves the camera, then after a delay moves the game to vase selection. It works with the
 * interaction block only through notices: it sends cut_one_flower and play_cut_tip_sound, and
 * reacts to change_to_next_flower. OnInitData must run before any notice arrives, because it
 * creates the gesture reference and the timer owner. Every timer handle is kept so OnRemoved can
 * cancel it.
 */
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using Hotfix;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
	public class UI_Wnd_FlowerArrowsMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_FlowerArrowsMediator";

		private readonly UI_Wnd_FlowerArrowsView _view;

		private Hua_UIAnimTip _animTip;
		private GameObject _gesture;
		private ISObject _refSObject;
		private ITimeHandler _gestureInvoke;
        private ITimeHandler _delayInvoke;
		/// <summary>
		/// Handles from InvokeRepeating; null until InvokeCutTip first runs on a non-TV device.
		/// </summary>
		private List<ITimeHandler> _tipSoundInvoke;

		private bool _isTV;
		/// <summary>
		/// Camera move duration and the delay before switching to vase selection; both are 0.8 s.
		/// </summary>
		private float _moveTime = 0.8f;
		private float _startTime = 0.8f;
		/// <summary>
		/// Only the first EnterStep starts the reminder timers.
		/// </summary>
		private bool _isFirstCut = true;

		public UI_Wnd_FlowerArrowsMediator(object viewComponent) : base("UI_Wnd_FlowerArrowsMediator", viewComponent)
		{
			_view = (viewComponent as UI_Wnd_FlowerArrowsView);
		}

		public override List<string> ListenNotices()
		{
			List<string> list = new List<string>();
			list.Add("interaction_0x82b1cmds_enter_step");
			list.Add("interaction_0x82b1cmds_init_cut_step");
			list.Add("interaction_0x82b1cmds_change_to_next_flower");
			list.Add("interaction_0x82b1cmds_hide_cut_tip");
			list.Add("interaction_0x82b1cmds_cancel_play_tip");
			return list;
		}

		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
			// Only the CutRepair step is handled here; other steps are ignored.
			case "interaction_0x82b1cmds_enter_step":
				if ((StepType)args[0] == StepType.CutRepair)
				{
					EnterStep();
				}
				break;
			case "interaction_0x82b1cmds_init_cut_step":
				SetCutTip((int)args[0]);
				break;
			case "interaction_0x82b1cmds_change_to_next_flower":
				ChangetoNextFlower();
				break;
			case "interaction_0x82b1cmds_hide_cut_tip":
				HideCutTip();
				break;
			// True stops the reminders; false restarts them from the beginning.
			case "interaction_0x82b1cmds_cancel_play_tip":
				if ((bool)args[0])
				{
					CancelPlayTip();
				}
				else
				{
					InvokeCutTip();
				}
				break;
			}
		}

		public override void OnInitData()
		{
			_view.Arrow.SetActive(value: false);
			_animTip = this.AddWidget<Hua_UIAnimTip>(_view.Arrow.transform);
			// The gesture hint is the first child of the arrow's ArrowUITF, shown and hidden by
			// ShowGesture and HideGesture.
			_gesture = _animTip.ArrowUITF.GetChild(0).gameObject;
			_refSObject = new SObjectInternal();
			_isTV = ChineseCharacterUtility.IsTV();
		}

		public override void OnInitWidget()
		{
		}

		protected override void OnRegistered()
		{
		}

		/// <summary>
		/// Copies the world position and rotation of the first child of flower slot index onto the
		/// arrow. Skipped on TV; index must be a valid child.
		/// </summary>
		private void SetCutTip(int index)
		{
			if (!_isTV)
			{
				_view.Arrow.SetActive(value: true);
				_view.Arrow.transform.position = _view.Flowers.transform.GetChild(index).GetChild(0).position;
				_view.Arrow.transform.eulerAngles = _view.Flowers.transform.GetChild(index).GetChild(0).eulerAngles;
			}
		}

		private void HideCutTip()
		{
			_view.Arrow.SetActive(value: false);
		}

		/// <summary>
		/// Stops the reminders and moves the camera to CameraPos over _moveTime. After _startTime
		/// it sends go_to_next_step with SelectVase, which the block handles.
		/// </summary>
		private void ChangetoNextFlower()
		{
			if (_isTV)
			{
				RemoteControlManager.IsShowCursor = false;
			}
			CancelPlayTip();
			SendNotification("scenecameracmds_move_to_point", _view.CameraPos.transform, _moveTime);
			_delayInvoke = ChineseCharacterUtility.Invoke(_refSObject, delegate
			{
				SendNotification("interaction_0x82b1cmds_go_to_next_step", StepType.SelectVase);
			}, _startTime);
		}

		/// <summary>
		/// Later calls skip the reminders and only ask the block to cut the next flower.
		/// </summary>
		public void EnterStep()
		{
			if (_isFirstCut)
			{
				_isFirstCut = false;
				InvokeCutTip();
			}
			SendNotification("interaction_0x82b1cmds_cut_one_flower");
		}

		public void CancelPlayTip()
		{
			if (_tipSoundInvoke != null)
			{
				ChineseCharacterUtility.CancelInvokeRepeating(_tipSoundInvoke);
			}
			if (_gestureInvoke != null)
			{
				ChineseCharacterUtility.CancelInvoke(_gestureInvoke);
			}
			HideGesture();
		}

		/// <summary>
		/// Cancels first so repeated calls do not stack timers. The reminder voice first plays
		/// after 5 s and then every 5 s, while the gesture appears once after 5 s. Does nothing on
		/// TV.
		/// </summary>
		public void InvokeCutTip()
		{
			if (!_isTV)
			{
				CancelPlayTip();
				_tipSoundInvoke = ChineseCharacterUtility.InvokeRepeating(_refSObject, PlayCutTipSound, 5f, 5f, 7f);
				_gestureInvoke = ChineseCharacterUtility.Invoke(_refSObject, ShowGesture, 5f);
			}
		}

		private void PlayCutTipSound()
		{
			SendNotification("interaction_0x82b1cmds_play_cut_tip_sound");
		}

		private void ShowGesture()
		{
			_gesture.SetActive(value: true);
		}

		private void HideGesture()
		{
			_gesture.SetActive(value: false);
		}

		/// <summary>
		/// Also cancels the pending switch to vase selection so it cannot fire after removal.
		/// </summary>
		protected override void OnRemoved()
		{
			if (_tipSoundInvoke != null)
			{
				ChineseCharacterUtility.CancelInvokeRepeating(_tipSoundInvoke);
			}
			if (_gestureInvoke != null)
			{
				ChineseCharacterUtility.CancelInvoke(_gestureInvoke);
			}
			if (_delayInvoke != null)
			{
				ChineseCharacterUtility.CancelInvoke(_delayInvoke);
			}
		}
	}
}
