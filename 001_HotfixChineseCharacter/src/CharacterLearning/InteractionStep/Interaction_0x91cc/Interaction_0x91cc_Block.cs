/*
 * Runs one interaction step: a talking gift box introduces the swallow game, the game runs, and
 * finishing it ends the step. InitWidget builds the step's widget and attaches the swallow game
 * and the box to objects it exposes. StartInteraction enables the prop and upper UI cameras and
 * starts StartTalk, which shows the box, plays its intro voice and then calls StartGame. Finish
 * and ForceFinish both disable the upper UI camera. ForceFinish also sets the game's quit flag, so
 * later falls are ignored.
 */
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91cc
{
    public class Interaction_0x91cc_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x91cc_Block";

        public BoxForGiftControl box;
        public BoxSwallowAllControl interactionControl;
        public Transform playerCamera;

        public Interaction_0x91cc_Block(string mediatorName) : base(mediatorName)
        {

        }

        public Interaction_0x91cc_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {

        }

        protected override void InitWidget()
        {
            base.InitWidget();

            // _interactionWidget has to be created first, because the two controls below are attached to objects
            // found through it.
            _interactionWidget = AddWidget<Interaction_0x91cc_Widget>(_interactionTrans);
            Interaction_0x91cc_Widget vpfy = _interactionWidget as Interaction_0x91cc_Widget;
            interactionControl = AddWidget<BoxSwallowAllControl>(vpfy.SmallGame.transform);
            box = AddWidget<BoxForGiftControl>(vpfy.Gift.transform);
            playerCamera = vpfy.CameraPoint.transform;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification(
                "interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x91cc().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(global::Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x91cc.z_0x91cc_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // This step runs without the shared interaction character.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            // The box scale-in starts at 0.6 s and lasts 0.3 s, ending by 0.9 s. The talk trigger
            // comes at 1.0 s, idle follows when the intro voice ends, and the game starts 0.3 s
            // after that.
            yield return Coro.Wait(0.6f);
            box.Show();
            yield return Coro.Wait(0.4f);
            box.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x91cc.seg/audio/voice/vxzli001.ogg", false).Length);
            box.PlayIdle();
            yield return Coro.Wait(0.3f);
            StartGame();
        }

        protected void StartGame()
        {
            // The game's finish callback routes into Finish.
            interactionControl.Init(_character, box, () => {
                Finish();
            });
            interactionControl.StartInteraction();
        }

        public override void Finish()
        {
            base.Finish();
            SendNotification("scenecameracmds_disable_up_ui_camera");
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // Sets the quit flag after the base handling. Items that fall afterwards are ignored,
            // so the game's own finish path is not reached through falls.
            interactionControl.ForceQuit();
            SendNotification("scenecameracmds_disable_up_ui_camera");
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }

}
