/*
 * Runs one interaction step as a block: it names the prefab, book page texture and audio set,
 * creates the step's widget, and after start moves the camera before handing control to that
 * widget. The widget reports back through FinishPlayPart, which plays the finish effect and turns
 * the extra cameras off before calling Finish. ForceFinish takes the same cameras down without
 * waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7533 {
	public class Interaction_0x7533_Block : InteractionBaseBlock {
		public new const string NAME = "Interaction_0x7533_Block";

		private Interaction_0x7533_Widget _interaction;



		public Interaction_0x7533_Block(string mediatorName) : base(mediatorName) {
		}

		public Interaction_0x7533_Block(string mediatorName, BaseView view) : base(mediatorName, view) {
		}
		
		protected override void SetInteractionInfo() {
			_interactionPrefabPath = "z_0x7533.seg/prefab/interaction_0x7533.prefab";
			_bookPageTexturePath = "z_0x7533.seg/texture/bookpage.png";
		}
		protected override void InitWidget() {
			base.InitWidget();
			_interactionWidget = AddWidget<Interaction_0x7533_Widget>(_interactionTrans);
			// The cast keeps a typed reference for members the base field does not expose, such as
			// PlayCameraPoint and spriteCtrl.
			_interaction = _interactionWidget as Interaction_0x7533_Widget;
		}
		protected override void InitPageItem() {
			base.InitPageItem();
			SendNotification("scenecameracmds_enable_prop_camera");
			// Sends the position table from PageItemInfo_0x7533 together with the widget's page
			// items.
			SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x7533().pageItemInfoDic, _interactionWidget.PageItems);
		}
		protected override void GetAudioReady() {
			_audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7533.z_0x7533_seg.audio);
			base.GetAudioReady();
		}
		protected override void InitInteraction() {
			base.InitInteraction();
			// This is set after the base call, so only code that reads it later sees false.
			_isNeedInteractionCharacter = false;
		}
		
		protected override void StartInteraction() {
			base.StartInteraction();
			SendNotification("scenecameracmds_enable_prop_camera");
			RefSObject.StartCor(StartTalk());
		}

		/// <summary>
		/// Timing from start: a 0.6 s wait, then the camera move, then 0.5 s more, so the widget's
		/// Init runs about 1.1 s after StartInteraction.
		/// </summary>
		private IEnumerator StartTalk() {
			yield return Coro.Wait(0.6f);
			RefSObject.StartCor(MoveCamera(() => {
				_interaction.Init(FinishPlayPart,_character);
			}));
		}
		
		private IEnumerator MoveCamera(Action callBack) {
			AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction.PlayCameraPoint.transform, 0.5f);
			yield return Coro.Wait(0.5f);
			callBack?.Invoke();
		}
		
		private void FinishPlayPart() {
			RefSObject.StartCor(EndTalk());
		}
		private IEnumerator EndTalk() {
			SendNotification("characterlearningcmds_show_finish_effect");
			yield return Coro.Wait(0.8f);
			
			AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
			AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
			Finish();
		}
		
		
		public override void ForceFinish() {
			base.ForceFinish();
			// Skips the GameFinish call when the widget or its spriteCtrl was never set.
			_interaction?.spriteCtrl?.GameFinish();
			AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
			AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
		}
	}
}
