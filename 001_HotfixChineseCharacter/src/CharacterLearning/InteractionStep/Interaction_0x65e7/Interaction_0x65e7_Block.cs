/*
 * Runs one character-learning interaction step: it loads the step's prefab and book-page texture,
 * builds the scene widget, and hooks a Past_SugarPointsController onto the widget's points object.
 * StartInteraction enables the prop camera, shows the old-panel window and starts a timed chain.
 * That chain waits 0.6 s, moves the scene camera to the widget's play camera over 0.7 s, then
 * starts the sugar-point game. When the game reports it is done through FinishJumping, Finish
 * runs. Both Finish and ForceFinish disable the up UI camera before handing over to the base
 * class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.Coro;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e7
{
    /// <summary>
    /// The base class calls these overrides. InitWidget must run before StartInteraction, because
    /// the game chain reads sugarPointCtrl and playCameraTrans, which only InitWidget assigns.
    /// </summary>
    public class Interaction_0x65e7_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x65e7_Block";
        /// <summary>
        /// The camera target for this step, taken from the widget's play camera in InitWidget.
        /// </summary>
        public Transform playCameraTrans;
        /// <summary>
        /// The controller for the sugar-point game. It is attached to the widget's points object
        /// and only started once the camera move has ended.
        /// </summary>
        public Past_SugarPointsController sugarPointCtrl;
        
        public Interaction_0x65e7_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x65e7_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        protected override void SetInteractionInfo()
        {
            // Both paths are relative to this step's asset bundle folder. The base class is
            // expected to load them.
            _interactionPrefabPath = "z_0x65e7.seg/prefab/interaction_0x65e7.prefab";
            _bookPageTexturePath = "z_0x65e7.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // _interactionTrans is expected to be ready once base.InitWidget has run. The cast on
            // the next line relies on this call creating an Interaction_0x65e7_Widget.
            _interactionWidget = AddWidget<Interaction_0x65e7_Widget>(_interactionTrans);
            var widget = _interactionWidget as Interaction_0x65e7_Widget;
            // The sugar-point controller is attached to the widget's points object, not to the
            // interaction root, so it only finds children under that object.
            sugarPointCtrl = AddWidget<Past_SugarPointsController>(widget.DjPoints.transform);
            playCameraTrans = widget.PlayCamera.transform;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends this step's page item animation table, together with the widget's page item
            // objects, so that a command elsewhere can set up the book page.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x65e7().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // The audio type has to be set before base.GetAudioReady, which presumably uses
            // _audioType to prepare the clips.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x65e7.z_0x65e7_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so this value overrides whatever the base initialisation
            // chose.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // The coroutine runs on RefSObject, so its timing follows that object's lifetime.
            RefSObject.StartCor(StartTalk());
            AppCore.UI.Show(UIs.WndOldPanel0x65e7);
        }

        private IEnumerator StartTalk()
        {
            // A short pause of 0.6 s after the step starts, before the camera begins to move.
            yield return Wait(0.6f);
            StarGame();
        }

        protected void StarGame()
        {
            // The game is only set up after the camera has reached its point, so the controller
            // gets the UI camera once the view is settled.
            RefSObject.StartCor(MoveCamera(()=> {
                // FinishJumping is the completion callback, and _character passes the current
                // character on to the game.
                sugarPointCtrl.Init(AppCore.UI.uiCamera, FinishJumping, _character);
            }));
        }
        
        private IEnumerator MoveCamera(Action callBack)
        {
            // The wait below matches this 0.7 s move duration, so callBack fires as the camera
            // arrives.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", playCameraTrans, 0.7f);
            yield return Wait(0.7f);
            callBack?.Invoke();
        }
        private void FinishJumping()
        {
            RefSObject.StartCor(EndTalk());
            
        }

        private IEnumerator EndTalk()
        {

            // Finish runs at once. The short wait after it only keeps this method a coroutine.
            Finish();
            yield return Wait(0.01f);
        }

        public override void Finish()
        {
           // The up UI camera is disabled before base.Finish, so the camera state is restored
           // before the base step reports completion.
           AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            base.Finish();
        }

        public override void ForceFinish()
        {
             // A forced finish also closes the normal bar window, which the regular Finish path
             // leaves alone.
             AppCore.UI.Close(UIs.WndNormalBar);
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            base.ForceFinish();
        }
    }
}
