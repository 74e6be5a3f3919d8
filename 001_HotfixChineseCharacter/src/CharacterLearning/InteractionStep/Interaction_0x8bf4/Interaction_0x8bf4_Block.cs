/*
 * Sets up the 0x8bf4 interaction step: it names the prefab and book page texture, attaches the
 * game widget, registers page items and audio, and turns off the separate interaction character.
 * When the step starts it enables the prop camera and waits one frame. It then moves the camera to
 * the widget's PlayCameraPoint over half a second and only after that starts the game with
 * InitTwo. The game's finish callback waits 0.8 seconds, disables the up-UI and prop cameras and
 * calls Finish; ForceFinish disables the same cameras.
 */
using XPI;
using static XPI.Aud;
using static XPI.Log;
using static Hotfix.AppCore;
using static XPI.Res;
using UnityEngine;
using DG.Tweening;
using Babybus.Evo.Caching;
using System.Collections;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Hotfix.ChineseCharacter;
using System.Collections.Generic;
using System;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bf4
{
    public class Interaction_0x8bf4_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x8bf4_Block";

        private Interaction_0x8bf4_Widget _interaction;

        public Interaction_0x8bf4_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x8bf4_Block(string mediatorName,BaseView view):base(mediatorName, view)
        {

        }

        protected override void SetInteractionInfo ()
        {
			_interactionPrefabPath = "z_0x8bf4.seg/prefab/interaction_0x8bf4.prefab";
            _bookPageTexturePath = "z_0x8bf4.seg/texture/bookpage.png";
        }

        protected override void InitWidget ()
        {
			base.InitWidget ();
			// _interactionWidget keeps the base-typed reference that InitPageItem uses. _interaction is the same
			// object, cast so game-specific members can be called.
			_interactionWidget = this.AddWidget<Interaction_0x8bf4_Widget> (_interactionTrans);
            _interaction = _interactionWidget as Interaction_0x8bf4_Widget;
        }


        protected override void InitPageItem()
        {
            base.InitPageItem();
            //UI信息注册
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x8bf4().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before base.GetAudioReady so the base works with this step's audio type.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8bf4.z_0x8bf4_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction ()
        {
			base.InitInteraction ();
			// Assigned after base.InitInteraction so it overrides whatever the base set.
			_isNeedInteractionCharacter = false;
		}

        protected override void StartInteraction()
        {
            base.StartInteraction();
            //启动互动
			SendNotification ("scenecameracmds_enable_prop_camera");
			ChineseCharacterUtility.StartCor (RefSObject, StartTalk ());

		}
        private IEnumerator StartTalk()
        {
            yield return null;
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(() =>
            {
                // _character is passed as the word that the game's character effect shows.
                _interaction.InitTwo(FinishPlayPart,_character);
            }));
		}

        private IEnumerator MoveCamera(Action callBack)
        {
            // The 0.5-second wait below matches the duration sent here, so InitTwo runs once the
            // camera move has had its full time.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",_interaction.PlayCameraPoint.transform,0.5f);
            yield return Coro.Wait(0.5f);
            callBack?.Invoke();
        }

		private void FinishPlayPart()
        {
			ChineseCharacterUtility.StartCor (RefSObject, EndTalk ());
		}

		private IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.8f);
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
			Finish ();
		}

		public override void ForceFinish()
        {
			base.ForceFinish ();
			// Repeats EndTalk's camera shutdown so a forced exit also leaves both cameras
			// disabled.
			AppCore.Facade.SendNotification ("scenecameracmds_disable_up_ui_camera");
			AppCore.Facade.SendNotification ("scenecameracmds_disable_prop_camera");
		}
	}
}
