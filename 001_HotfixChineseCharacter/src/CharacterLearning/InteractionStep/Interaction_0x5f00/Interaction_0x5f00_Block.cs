/*
 * Runs one interaction step: it sets the prefab and page texture paths, builds the widgets, wires
 * up a planting game and plays a scripted opening and ending around it. StartInteraction starts
 * StartTalk. StartTalk initialises the game, waits for the opening voice, and only then links
 * OnFinish and enters the game. OnFinish runs EndTalk, which ends in Finish, and CommonFinish
 * unbinds the bee AI's TV button before the base cleanup.
 */
using System.Collections;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using App.Common;
using ILRuntime.Redstone;
using UnityEngine;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f00
{
	public class Interaction_0x5f00_Block : InteractionBaseBlock
	{
		public new const string NAME = "Interaction_0x5f00_Block";
		private OpenGameControl _openGameControl;
		private Interaction_0x5f00_Widget _iw;
		private List<Transform> _flowerTransforms;

		public Interaction_0x5f00_Block(string mediatorName) : base(mediatorName) { }
		public Interaction_0x5f00_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

		protected override void SetInteractionInfo()
		{
			_interactionPrefabPath = "z_0x5f00.seg/prefab/interaction_0x5f00.prefab";
			_bookPageTexturePath = "z_0x5f00.seg/texture/bookpage.png";
		}

		protected override void InitWidget()
		{
			base.InitWidget();
			_interactionWidget = AddWidget<Interaction_0x5f00_Widget>(_interactionTrans);
			_iw = _interactionWidget as Interaction_0x5f00_Widget;
			_openGameControl = AddWidget<OpenGameControl>(_iw.GameStepTick.transform);

			_flowerTransforms = new List<Transform>();
			// Walks the last four children of PageItems from the end and inserts each at index 0,
			// so the list ends up in child order. With 10 children, i=0 takes child 9 and i=3
			// takes child 6, giving 6, 7, 8, 9. PageItems needs at least four children, and each
			// needs a 花位置 child that has a child.
			for (int i = 0; i < 4; i++)
			{
				Transform t = _iw.PageItems.transform.GetChild(_iw.PageItems.transform.childCount - (i + 1));
				_flowerTransforms.Insert(0,t.Find("花位置").GetChild(0));
			}
			// The seed widget and the game control each hold the other plus the same flower list,
			// so they share the four slots. InitFlower runs before InitPit.
			KaiPutFlowerSeed kaiPutFlowerSeed = AddWidget<KaiPutFlowerSeed>(_iw.GameStepTick.transform);
			kaiPutFlowerSeed.InitFlower(_flowerTransforms,_openGameControl,_character);
			_openGameControl.InitPit(_flowerTransforms,kaiPutFlowerSeed);

		}

		protected override void InitPageItem()
		{
			base.InitPageItem();
			SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5f00().pageItemInfoDic,
				_interactionWidget.PageItems);
		}

		protected override void GetAudioReady()
		{
			_audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5f00.z_0x5f00_seg.audio);
			base.GetAudioReady();
		}

		protected override void InitInteraction()
		{
			base.InitInteraction();
			// Set after base.InitInteraction, so it overrides whatever the base assigned.
			_isNeedInteractionCharacter = false;
		}

		protected override void StartInteraction()
		{
			base.StartInteraction();
			ChineseCharacterUtility.StartCor(RefSObject,StartTalk());
		}

		private IEnumerator StartTalk()
		{
			 SendNotification("scenecameracmds_enable_prop_camera");
			yield return Coro.Wait(0.6f);
			_openGameControl.GameInit();
			// Waits for the clip length plus 0.3 s, so a 2.5 s clip waits 2.8 s. finishAction is
			// assigned only after that, so OnFinish is linked just before EnterGame.
			yield return Coro.Wait(Voice.Play("z_0x5f00.seg/audio/voice/vxzkai001.ogg").Length + 0.3f);
			_openGameControl.finishAction = OnFinish;
			_openGameControl.EnterGame();
		}

		private void OnFinish()
		{
			ChineseCharacterUtility.StartCor(RefSObject,EndTalk());
		}

		private IEnumerator EndTalk()
		{
			AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
			// Waits for the closing voice plus 0.3 s and then another 0.3 s. It moves the camera
			// to CameraPoint over 0.3 s and stops the flower animations, then waits 0.5 s before
			// Finish.
			yield return Coro.Wait(Voice.Play("z_0x5f00.seg/audio/voice/vxzkai005.ogg").Length + 0.3f);
			yield return Coro.Wait(0.3f);
			AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _iw.CameraPoint.transform, 0.3f);
			_openGameControl.StopAllFlowerAnim();
			yield return Coro.Wait(0.5f);
			Finish();
		}

		public override void Finish()
		{
			base.Finish();
			SendNotification("scenecameracmds_disable_up_ui_camera");
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
		}

		protected override void CommonFinish()
		{
			// Null-conditional calls let the cleanup run even when InitWidget never created the
			// control or the bee AI is absent.
			_openGameControl?.kaiBeeDragAI?.UnbindTVButton();
			base.CommonFinish();
		}
	}
}
