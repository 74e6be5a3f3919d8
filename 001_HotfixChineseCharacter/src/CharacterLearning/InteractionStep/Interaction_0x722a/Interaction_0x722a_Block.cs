/*
 * Builds one character-learning interaction step from a prefab and a book-page texture, then runs
 * a Claw_GameTick mini-game inside it. StartInteraction turns on the prop and up-UI cameras and
 * starts StartTalk. StartTalk waits one frame, then MoveCamera sends the camera to
 * _iw.PlayCameraTrans. When the move time has passed, a sound plays and gameStepTick.Init starts
 * the game with FinishPlayPart as its callback. When that callback fires, EndTalk waits 0.8 s,
 * turns off the up-UI camera and finishes the step.
 */
using System;
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x722a
{
	public class Interaction_0x722a_Block : InteractionBaseBlock
	{
		public new const string NAME = "Interaction_0x722a_Block";
		public Claw_GameTick gameStepTick;
		private Interaction_0x722a_Widget _iw;
		public float moveCameraTime = 0.5f;
		public Interaction_0x722a_Block(string mediatorName) : base(mediatorName)
		{
		}

		public Interaction_0x722a_Block(string mediatorName, BaseView view) : base(mediatorName, view)
		{
		}
		
		protected override void SetInteractionInfo()
		{
			_interactionPrefabPath = "z_0x722a.seg/prefab/interaction_0x722a.prefab";
			_bookPageTexturePath = "z_0x722a.seg/texture/bookpage.png";
		}
		
		protected override void InitWidget()
		{
			base.InitWidget();
			_interactionWidget = this.AddWidget<Interaction_0x722a_Widget>(_interactionTrans);
			_iw = _interactionWidget as Interaction_0x722a_Widget;
			// This needs _iw to be set on the line before, because the tick is attached to
			// _iw.Game and receives the current _character.
			gameStepTick =this.AddWidget<Claw_GameTick>(_iw.Game.transform);
			gameStepTick.character = _character;
		}

		//对PageItems进行相关的设置
		protected override void InitPageItem()
		{
			// The base setup runs first, then the PageItemInfo_0x722a dictionary and the widget's
			// PageItems are sent together in one configuration notification.
			base.InitPageItem();
			//格式设置
			SendNotification("interactionstepcmds_page_items_configuration_complete",new PageItemInfo_0x722a().pageItemInfoDic, _interactionWidget.PageItems);
		}

		protected override void GetAudioReady()
		{
			//音频引用类型
			_audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x722a.z_0x722a_seg.audio);
			base.GetAudioReady();
		}

		protected override void InitInteraction()
		{
			base.InitInteraction();
			// Because this is set after the base call, it overrides any value the base method
			// assigns.
			_isNeedInteractionCharacter = false;
		}
		
		private IEnumerator StartTalk()
		{
			// Skips one frame before the camera move starts.
			yield return null;
			RefSObject.StartCor(MoveCamera(()=>
			{
				Audio.Sound.Play("z_0x722a.seg/audio/sound/sfxcgxzzhua16104.ogg");

				// The game only starts after the camera has arrived; FinishPlayPart is the only
				// route from the game back to this block.
				gameStepTick.Init(FinishPlayPart);
			}));
		}

		private void FinishPlayPart()
		{
			RefSObject.StartCor(EndTalk());
		}

		private IEnumerator MoveCamera(Action callBack)
		{
			//移动相机
			AppCore.Facade.SendNotification("scenecameracmds_move_to_point",_iw.PlayCameraTrans.transform, moveCameraTime);
			// The wait uses the same moveCameraTime that is passed to the camera move, so the
			// callback fires as the move ends (0.5 s by default).
			yield return ILRuntime.Redstone.Coro.Wait(moveCameraTime);
			callBack?.Invoke();
		}
		
		private IEnumerator EndTalk()
		{
			yield return ILRuntime.Redstone.Coro.Wait(0.8f);
			SendNotification("scenecameracmds_disable_up_ui_camera");
			Finish();
		}
		
		protected override void StartInteraction()
		{
			//进入交互
			base.StartInteraction();
			// Both cameras are turned on here; EndTalk turns the up-UI camera off again before
			// Finish.
			SendNotification("scenecameracmds_enable_prop_camera");
			SendNotification("scenecameracmds_enable_up_ui_camera");
			RefSObject.StartCor(StartTalk());
		}
		
		public override void Finish()
		{
			base.Finish();
		}
		
		public override void ForceFinish()
		{
			base.ForceFinish();
		}
		
		protected override void CommonFinish()
		{
			base.CommonFinish();
		}
	}
}
