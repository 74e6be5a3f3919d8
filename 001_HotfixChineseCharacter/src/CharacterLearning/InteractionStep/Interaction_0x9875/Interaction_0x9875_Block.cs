/*
 * Runs this character page's interaction step. It names the prefab, book page texture and audio
 * type, and shows a partition progress bar window. On start it enables two scene cameras, waits
 * one frame, starts the widget with FinishPlayPart as its completion callback, and moves the
 * camera to the widget's play point. When the widget reports completion, EndTalk waits 0.8
 * seconds, disables both cameras, closes the progress bar and calls Finish. ForceFinish does the
 * same cleanup without the wait.
 */
using System.Collections;
using UnityEngine;
using ILRuntime.Redstone;
using XPI;
using System;
using Babybus.Evo.DrawMask;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9875
{
    public class Interaction_0x9875_Block : InteractionBaseBlock
    {

        public const string NAME = "Interaction_0x9875_Block";
        private Interaction_0x9875_Widget _interaction = null;
        public Interaction_0x9875_Block(string mediatorName)
            : base(mediatorName)
        {
        }

        public Interaction_0x9875_Block(string mediatorName, BaseView view)
            : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            this._interactionPrefabPath = "z_0x9875.seg/prefab/interaction_0x9875.prefab";
            this._bookPageTexturePath = "z_0x9875.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            AppCore.UI.Show(UIs.WndPartitionProgressBar);
            // Sends the progress bar's position and the texture for its icon.
            SendNotification("interactionstepcmds_init_progress_bar", new Vector3(-725, 70, 0), "z_0x9875.seg/texture/汉字页.png");
            SendNotification("interactionstepcmds_init_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            _interactionWidget = AddWidget<Interaction_0x9875_Widget>(_interactionTrans);
            // The widget is also kept as its concrete type, so InitT and PlayCameraPoint can be
            // reached.
            _interaction = _interactionWidget as Interaction_0x9875_Widget;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // A fresh PageItemInfo_0x9875 supplies the per-item configuration, paired with the
            // widget's page items.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x9875().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x9875.z_0x9875_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call, so this step's value overrides anything the base
            // initialisation set.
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
            // Defers InitT by one frame after StartInteraction has returned.
            yield return null;
            _interaction.InitT(FinishPlayPart, _character);
            // Passed null, so MoveCamera only sends the move and waits.
            ChineseCharacterUtility.StartCor(RefSObject,MoveCamera(null));
        }
        private IEnumerator MoveCamera(Action callBack)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",_interaction.PlayCameraPoint.transform,0.5f);
            // The wait equals the 0.5-second duration sent with the move, so the callback would
            // run once the move has had time to finish.
            yield return Coro.Wait(0.5f);
            callBack?.Invoke();;
        }
        private void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.8f);
            // Cameras are disabled in the reverse order StartInteraction enabled them, before the
            // bar closes and Finish is called.
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.UI.Close(UIs.WndPartitionProgressBar);
            Finish();
        }

        /// <summary>
        /// Repeats EndTalk's camera and progress bar cleanup immediately; Finish is not called
        /// here.
        /// </summary>
        public override void ForceFinish()
        {
            base.ForceFinish();
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.UI.Close(UIs.WndPartitionProgressBar);
        }
    }
}
