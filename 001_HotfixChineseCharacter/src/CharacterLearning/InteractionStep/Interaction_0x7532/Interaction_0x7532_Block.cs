/*
 * Drives the 0x7532 interaction step through the base block's lifecycle overrides.
 * SetInteractionInfo supplies the prefab and page texture paths, and InitWidget creates the
 * interaction widget and opens its window. InitPageItem enables the prop camera and publishes the
 * page item layout together with the widget's items. StartInteraction begins a chain of
 * coroutines: wait 0.6 s, move the scene camera to the widget's play point over 0.5 s, then call
 * InitTwo with FinishPlayPart as the completion callback. FinishPlayPart shows the finish effect,
 * disables both cameras, closes the option bar and calls Finish, while ForceFinish does the same
 * teardown at once and also ends the sprite game.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532
{
    public class Interaction_0x7532_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x7532_Block";

        Interaction_0x7532_Widget _interaction;

        public Interaction_0x7532_Block(string mediatorName) : base(mediatorName)
        {

        }

        public Interaction_0x7532_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {

        }


        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x7532.seg/prefab/interaction_0x7532.prefab";
            _bookPageTexturePath = "z_0x7532.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // _interactionWidget must be set before InitPageItem, which sends its PageItems.
            _interactionWidget = this.AddWidget<Interaction_0x7532_Widget>(_interactionTrans);
            // The typed reference serves InitTwo, PlayCameraPoint and spriteCtrl; it is null until
            // InitWidget runs, which is why ForceFinish reaches it through null-conditional
            // access.
            _interaction = _interactionWidget as Interaction_0x7532_Widget;

            AppCore.UI.Show(UIs.Wnd0x7532);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x7532().pageItemInfoDic,
                _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7532.z_0x7532_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so that whatever the base assigns is overwritten with false.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            
            SendNotification("scenecameracmds_enable_prop_camera");

            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.6f);
            // The camera move runs as its own coroutine, and the interaction only starts from the
            // callback it invokes.
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(() =>
            {
                _interaction.InitTwo(FinishPlayPart, _character);
            }));
        }

        IEnumerator MoveCamera(Action callBack)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction.PlayCameraPoint.transform, 0.5f);
            // The wait matches the 0.5 s passed with the move notification, so the callback runs
            // once the camera move time has passed.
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
            // The 0.8 s delay lets the finish effect show before the cameras are turned off and
            // Finish is called.
            yield return Coro.Wait(0.8f);
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.UI.Close(UIs.WndCommonOptionBar);
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // spriteCtrl is reached through null checks because a forced finish can arrive before
            // InitWidget or InitTwo has set these up.
            _interaction?.spriteCtrl?.GameFinish();
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.UI.Close(UIs.WndCommonOptionBar);
        }
    }
}
