/*
 * Runs interaction step 0x5988 and hands the game itself to a Mother_GameTick widget. InitWidget
 * builds the interaction widget and then the game tick, which sits under the widget's MotherGame
 * object. StartInteraction enables the prop camera and starts a chain of coroutines: wait one
 * frame, move the camera, start the game tick. When the game tick reports completion, a short
 * pause follows and then Finish runs. While the step is live, listened notices such as confirm,
 * select or drop, hint, and option-bar press/drag/release are passed to the game tick.
 * _currentCorutine holds the latest coroutine, so Finish or ForceFinish can cancel it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Hotfix;
using XPI;
using static XPI.Aud;
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Patterns.Mediator;
using UnityEngine.UI;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5988.z_0x5988_seg;
using Animancer;
using UnityEngine.Events;
using UnityEngine.Playables;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5988
{
	public class Interaction_0x5988_Block : InteractionBaseBlock
    {
		public const string NAME = nameof(Interaction_0x5988_Block);

		/// <summary>
		/// Created in InitWidget; every notice handler below calls it, so notices that arrive
		/// before InitWidget have nothing to call.
		/// </summary>
		public Mother_GameTick gameStepTick;
		/// <summary>
		/// Overwritten each time a new coroutine in the chain starts, so it always names the latest
		/// one for Finish and ForceFinish to remove.
		/// </summary>
		private ILRSCoroutine.CoroutineID _currentCorutine;
		/// <summary>
		/// Reset on press and set on drag, so a release can tell a plain tap from a drag.
		/// </summary>
		private bool _isMouseDrag = false;

		public bool isShowCharacter = true;
		public float moveCameraTime = 0.5f;
		public Interaction_0x5988_Block(string mediatorName) : base(mediatorName) { }
		public Interaction_0x5988_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

		public override List<string> ListenNotices()
		{
			base.ListenNotices();
			_listenNotices.Add("interactionstepcmds_confirm_button_clicked");
			_listenNotices.Add("interaction_0x5988cmds_select_one");
			_listenNotices.Add("interactionstepcmds_common_option_hinted");
			_listenNotices.Add("interactionstepcmds_finish_init_common_bar");
			_listenNotices.Add("interactionstepcmds_up_common_option_item");
			_listenNotices.Add("interactionstepcmds_drag_common_option_item");
			_listenNotices.Add("interactionstepcmds_down_common_option_item");
			return _listenNotices;
		}

		/// <summary>
		/// The base class handles its notices first; then the step-specific names are routed to the
		/// game tick.
		/// </summary>
		public override void HandleNotices(string name, object[] args)
		{
			base.HandleNotices(name, args);
			switch (name)
			{
				case "interactionstepcmds_confirm_button_clicked":
					gameStepTick.OnClickConfirm();
					break;
				case "interaction_0x5988cmds_select_one":
					// args[0] chooses the action: true selects the option at index args[1], and
					// false drops it.
					if ((bool)args[0])
					{
						gameStepTick.OnSelect((int)args[1]);
					}
					else
					{
						gameStepTick.OnDrop((int)args[1]);
					}
					break;
				case "interactionstepcmds_common_option_hinted":
					gameStepTick.HintVoice();
					break;
				case "interactionstepcmds_finish_init_common_bar":
					gameStepTick.SetOptionsParent();
					break;
				case "interactionstepcmds_down_common_option_item":
					_isMouseDrag = false;
					break;
				case "interactionstepcmds_drag_common_option_item":
					_isMouseDrag = true;
					break;
				case "interactionstepcmds_up_common_option_item":
					// A release that follows a drag is left to the drag-and-drop path. Only a tap,
					// with no drag between press and release, places option args[1] automatically.
					if (_isMouseDrag) return;
					var index = (int)args[1];
					gameStepTick.AutoMakeUp(index);
					break;
			}
		}

		protected override void SetInteractionInfo()
		{
			_interactionPrefabPath = "z_0x5988.seg/prefab/interaction_0x5988.prefab";
			_bookPageTexturePath = "z_0x5988.seg/texture/bookpage.png";
		}
		/// <summary>
		/// The game tick is added to the widget's MotherGame transform, so the interaction widget
		/// has to exist first. FindOutside is given the widget root before InitLists reads the
		/// view.
		/// </summary>
		protected override void InitWidget()
		{
			base.InitWidget();
			_interactionWidget = AddWidget<Interaction_0x5988_Widget>(_interactionTrans);
			var view = _interactionWidget as Interaction_0x5988_Widget;
			gameStepTick = AddWidget<Mother_GameTick>(view.MotherGame.transform);
			gameStepTick.FindOutside(view.transform);
			gameStepTick.InitLists(view);
		}
		protected override void InitPageItem()
		{
			base.InitPageItem();
			var pageItemInfo_D_0x5988 = new PageItemInfo_0x5988();
			SendNotification("interactionstepcmds_page_items_configuration_complete", pageItemInfo_D_0x5988.pageItemInfoDic, _interactionWidget.PageItems);
		}
		protected override void GetAudioReady()
		{
			// Assigned before the base call, so the field already holds this step's audio type
			// when base.GetAudioReady runs.
			_audioType = typeof(audio);
			base.GetAudioReady();
		}
		protected override void InitInteraction()
		{
			base.InitInteraction();
			_isNeedInteractionCharacter = true;
			// Set after base.InitInteraction, so this x offset overrides any value the base call
			// assigns.
			_interactionCharacterAnchoredPos.x = -580f;
		}

		protected override void StartInteraction()
		{
			base.StartInteraction();
			SendNotification("scenecameracmds_enable_prop_camera");
			_currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
		}
		private IEnumerator StartTalk()
		{
			// Waits one frame before the camera moves. The camera coroutine then replaces this one
			// in _currentCorutine.
			yield return null;
			
			//移动相机				
			_currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(() => 
			{
				gameStepTick.Init(FinishPlayPart);
			}));
		}

		private IEnumerator MoveCamera(Action callBack)
		{
			// The camera move takes moveCameraTime seconds, and the coroutine waits the same time,
			// so the game tick only starts once the camera is in place.
			AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point", moveCameraTime);
			yield return Coro.Wait(moveCameraTime);
			callBack?.Invoke();
		}

		/// <summary>
		/// Passed to gameStepTick.Init as its completion callback.
		/// </summary>
		private void FinishPlayPart()
		{
			_currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
		}
		private IEnumerator EndTalk()
		{
			yield return Coro.Wait(0.8f);
			Finish();
		}
		
		public override void Finish()
		{
			// Cancels the pending coroutine, if there is one, before the step's three windows are
			// closed and the base finish runs.
			if (_currentCorutine != null) ChineseCharacterUtility.RemoveCor(_currentCorutine);
			AppCore.UI.Close(UIs.WndConfirmMark);
			AppCore.UI.Close(UIs.WndCommonOptionBar);
			AppCore.UI.Close(UIs.WndUIPart5988);
			base.Finish();
		}
		public override void ForceFinish()
		{
			AppCore.UI.Close(UIs.WndConfirmMark);
			AppCore.UI.Close(UIs.WndCommonOptionBar);
			AppCore.UI.Close(UIs.WndUIPart5988);
			if (_currentCorutine != null) ChineseCharacterUtility.RemoveCor(_currentCorutine);
			base.ForceFinish();
		}
	}
}
