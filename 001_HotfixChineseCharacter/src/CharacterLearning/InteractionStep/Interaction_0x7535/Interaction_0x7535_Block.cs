/*
 * Runs the 0x7535 interaction step by overriding the base block's setup hooks. It sets the prefab
 * and page-texture paths, creates the widget, publishes the page layout and registers the audio
 * type. On start it turns on the prop and upper UI cameras, waits, moves the camera to the
 * widget's PlayCameraPoint, and then starts the widget with FinishPlayPart as its completion
 * callback. Completion shows the finish effect, turns the cameras off and calls Finish.
 * ForceFinish turns the cameras off and tells the widget's sprite controller the game is over.
 */
using System;
using System.Collections;

using UnityEngine;

using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7535
{
    public class Interaction_0x7535_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x7535_Block";

        private Interaction_0x7535_Widget _interaction;

        public Interaction_0x7535_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x7535_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            // Paths inside the 0x7535 asset segment.
            _interactionPrefabPath = "z_0x7535.seg/prefab/interaction_0x7535.prefab";
            _bookPageTexturePath = "z_0x7535.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x7535_Widget>(_interactionTrans);
            // The cast is cached so later steps can reach widget-specific members:
            // PlayCameraPoint, Init and spriteCtrl.
            _interaction = _interactionWidget as Interaction_0x7535_Widget;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the layout dictionary built by PageItemInfo_0x7535 together with the widget's
            // PageItems.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x7535().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call runs, so the base call sees this type.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7535.z_0x7535_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so this value replaces anything the base assigned.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();

            SendNotification("scenecameracmds_enable_prop_camera");

            SendNotification("scenecameracmds_enable_up_ui_camera");

            // The coroutine runs on RefSObject.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            // A 0.6 s pause before the camera starts to move.
            yield return Coro.Wait(0.6f);

            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(() =>
            {
                // Runs only after the camera move, so the widget starts with the camera already in
                // place.
                _interaction.Init(FinishPlayPart, _character);
            }));
        }

        IEnumerator MoveCamera(Action callBack)
        {
            // The camera move takes 0.5 s, the same as the wait below, so the callback runs when
            // the move should be done.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction.PlayCameraPoint.transform, 0.5f);

            yield return Coro.Wait(0.5f);

            callBack?.Invoke();
        }

        void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            SendNotification("characterlearningcmds_show_finish_effect");
            // The 0.8 s wait gives the finish effect time to play before the cameras are turned
            // off.
            yield return Coro.Wait(0.8f);

            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");

            SendNotification("scenecameracmds_disable_up_ui_camera");

            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // Null-conditional, so a forced finish before the widget or its sprite controller
            // exists does not throw.
            _interaction?.spriteCtrl?.GameFinish();
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
        }
    }
}
