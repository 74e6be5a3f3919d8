/*
 * Runs one lesson interaction step by overriding the base block's hooks. It sets the prefab and
 * page-texture paths, opens the screen-down check UI and creates the step's widget. It then sends
 * the page-item table and forwards every screen-down notice to the widget. Starting the step
 * enables the prop and upper UI cameras and runs an intro coroutine that ends by handing control
 * to the widget. The widget calls back into OnFinish, which runs the outro and then Finish.
 * ForceFinish undoes the camera and UI changes without the outro.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using Object = System.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6735
{
    public class Interaction_0x6735_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x6735_Block";

        /// <summary>
        /// Typed view of _interactionWidget, set in InitWidget; HandleNotices, StartTalk and
        /// EndTalk all dereference it, so it must be set before a screen-down notice arrives or the
        /// step starts.
        /// </summary>
        private Interaction_0x6735_Widget _interaction;

        public Interaction_0x6735_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x6735_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        
        public override List<string> ListenNotices()
        {
            // The base call fills _listenNotices first, so the screen-down notice is added to the
            // inherited list rather than replacing it.
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_2d_triggered");
            return _listenNotices;
        }
        
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            if (name == "screendowncmds_down_screen_event_2d_triggered")
            {
                // Each screen-down event becomes one OnDown call on the widget.
                _interaction.OnDown();
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x6735.seg/prefab/interaction_0x6735.prefab";
            _bookPageTexturePath = "z_0x6735.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // The screen-down check UI opened here is closed in both EndTalk and ForceFinish.
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            _interactionWidget = AddWidget<Interaction_0x6735_Widget>(_interactionTrans);
            _interaction = _interactionWidget as Interaction_0x6735_Widget;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Pairs the fixed per-item settings from PageItemInfo_0x6735 with the page items the
            // widget owns.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x6735().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6735.z_0x6735_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call so this step's false value wins over whatever the base
            // set.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            // Init must run before StartInteraction so the widget already holds OnFinish as its
            // completion callback.
            _interaction.Init(OnFinish, _character);
            _interaction.ShowFlower();
            yield return Coro.Wait(1f);
            // Waits for the length of the intro voice clip so the widget's interaction begins only
            // after it has played.
            yield return Coro.Wait(Audio.Voice.Play("z_0x6735.seg/audio/voice/vxzduo001.ogg", false).Length);
            _interaction.StartInteraction();
        }

        void OnFinish()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",
                _interaction.CameraPoint.transform, 0.5f);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            // Holds for the outro clip length plus 0.5 s; a 3 s clip gives 3.5 s before the flower
            // animation stops.
            yield return Coro.Wait(Audio.Voice.Play("z_0x6735.seg/audio/voice/vxzduo002.ogg", false).Length + 0.5f);
            _interaction.StopFlowerAnimation();
            yield return Coro.Wait(0.8f);
            // Disables the two cameras enabled in StartInteraction and closes the check UI before
            // Finish ends the step.
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            Finish();
        }

        public override  void ForceFinish()
        {
            // Same cleanup as the end of EndTalk, but with no outro voice or camera move and no
            // call to Finish here.
            base.ForceFinish();
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
        }
    }
}
