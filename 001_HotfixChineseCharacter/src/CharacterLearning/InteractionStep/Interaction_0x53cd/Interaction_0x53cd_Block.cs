/*
 * Runs the interaction step for this segment. It sets the prefab, book-page texture and audio
 * type, creates the interaction widget, and sends that widget's page items together with the page
 * configuration. On start it enables the prop and upper UI cameras. One frame later it moves the
 * camera to the widget's play point, and once the move ends it hands control to the widget through
 * InitTwo. When the widget calls FinishPlayPart, the block waits 0.8 s, disables both cameras and
 * finishes. ForceFinish disables the same cameras, so skipping the step leaves the cameras in the
 * same state as a normal end.
 */
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cd
{
    public class Interaction_0x53cd_Block : InteractionBaseBlock
    {
        public const string NAME = nameof(Interaction_0x53cd_Block);

        Interaction_0x53cd_Widget _interaction;

        public Interaction_0x53cd_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x53cd_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            // Both paths are read by the base block, which is why this override only assigns them.
            _interactionPrefabPath = "z_0x53cd.seg/prefab/interaction_0x53cd.prefab";
            _bookPageTexturePath = "z_0x53cd.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x53cd_Widget>(_interactionTrans);
            // The typed reference lets this block call InitTwo and PlayCameraPoint without casting
            // each time.
            _interaction = _interactionWidget as Interaction_0x53cd_Widget;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            var pageItemInfoDic = new PageItemInfo_0x53cd().pageItemInfoDic;
            // Pairs each configured entry, looked up by its integer key, with the widget's page
            // items through a notification.
            SendNotification("interactionstepcmds_page_items_configuration_complete", pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call, so the base preparation works on this segment's audio
            // type.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x53cd.z_0x53cd_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so the base value is replaced with false.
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
            // Waiting one frame makes the camera move start a frame after the camera-enable
            // notifications sent in StartInteraction.
            yield return null;
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(() =>
            {
                // FinishPlayPart is passed as the completion callback, so the widget decides when
                // EndTalk begins.
                _interaction.InitTwo(FinishPlayPart, _character);

            }));
        }

        IEnumerator MoveCamera(System.Action callBack)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction.PlayCameraPoint.transform, 0.7f);
            // The wait equals the 0.7 s move duration, so the callback runs once the camera
            // arrives.
            yield return Coro.Wait(0.7f);

            callBack?.Invoke();
        }

        private void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.8f);
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            // Both cameras are disabled before Finish.
            Finish();
        }

        /// <summary>
        /// Skipping the step never runs EndTalk, so the camera notifications are repeated here.
        /// </summary>
        public override void ForceFinish()
        {
            base.ForceFinish();
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
        }
    }

}
