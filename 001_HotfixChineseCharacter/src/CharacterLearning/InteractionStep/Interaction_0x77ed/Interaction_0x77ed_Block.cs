/*
 * Runs one character-learning interaction step: it names this step's prefab, book page texture and
 * audio resources, builds the step widget, and sends out the page item settings for that widget.
 * When started, it enables the prop and upper UI cameras and moves the camera to the widget's
 * camera point. After 0.6 s it initialises the mini-game and starts it with a completion callback.
 * That callback runs a timed closing sequence of widget effects, a voice line, a finish effect and
 * another camera move, then turns both cameras off and calls Finish. A forced finish skips that
 * sequence and only turns the two cameras off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using XPI;
using static XPI.Aud;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77ed
{
#region Main

    public class Interaction_0x77ed_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x77ed_Block";
        /// <summary>
        /// Typed view of the same object stored in _interactionWidget; it is assigned in
        /// InitWidget, so it is null before that runs.
        /// </summary>
        private Interaction_0x77ed_Widget _interaction;

        #region Init

        public Interaction_0x77ed_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x77ed_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x77ed.seg/prefab/interaction_0x77ed.prefab";
            _bookPageTexturePath = "z_0x77ed.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = this.AddWidget<Interaction_0x77ed_Widget>(_interactionTrans);
            // The cast gives typed access to this step's widget members, while the base-class
            // field keeps the same object.
            _interaction = _interactionWidget as Interaction_0x77ed_Widget;
            _interaction.SetWord(_character);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            
            // A fresh PageItemInfo_0x77ed builds its settings table on construction; the table is
            // sent together with the widget's page items so a listener can apply the matching
            // settings to each item.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new Interaction_0x77ed.PageItemInfo_0x77ed().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call, so the base method runs with this step's generated
            // audio resource type already set.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x77ed.z_0x77ed_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so this value wins over anything the base method assigns to
            // the same field.
            _isNeedInteractionCharacter = false;
        }

        #endregion

        #region StartInteraction

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");
            ChineseCharacterUtility.StartCor(RefSObject,StartTalk());
        }

        private IEnumerator StartTalk()
        {
            // The camera is sent to the widget's camera point, and the 0.6 s wait gives the move
            // time before the game is set up.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",
                _interaction.CameraPoint.transform);
            yield return Coro.Wait(0.6f);
            _interaction.InitGame();
            StartInteractionGame();
        }
        
        private void StartInteractionGame()
        {
            // The callback is attached before StartGame, so it is already in place when the game
            // reports that it is done.
            _interaction.finishAction = OnFinishGame;
            _interaction.StartGame();
        }
        
        private void OnFinishGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        #endregion

        #region FinishInteraction

        private IEnumerator EndTalk()
        {
            // Each wait uses the duration returned by the widget call, so the next step starts
            // only after that effect's time.
            yield return Coro.Wait(_interaction.FireCornsEvent());
            _interaction.SetBoolAnim("Speak");
            //陈小希讲话
            var sound = Audio.Voice.Play($"z_0x77ed.seg/audio/voice/vxzduan002.ogg", false);
            // Waits for the clip's full length plus 0.3 s before the finish effect is shown.
            yield return Coro.Wait(sound.Length + 0.3f);
            SendNotification("characterlearningcmds_show_finish_effect");
            // 2 s for the finish effect plus the time returned by HideTigger.
            yield return Coro.Wait(2f + _interaction.HideTigger());
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",
                _interaction.CameraPoint.transform);
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            // Both cameras are switched off before Finish, undoing what StartInteraction switched
            // on.
            Finish();
        }

        public override void ForceFinish()
        {
            // Skips the EndTalk sequence and only switches off the two cameras that
            // StartInteraction switched on.
            base.ForceFinish();
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // The null-conditional call keeps this from throwing when the step ends before
            // InitWidget has assigned _interaction.
            _interaction?.UnBindTVButton();
        }

        #endregion
    }

#endregion
}
