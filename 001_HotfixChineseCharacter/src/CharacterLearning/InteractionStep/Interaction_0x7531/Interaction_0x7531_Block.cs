/*
 * Drives one interaction step. On init it creates the step's widget, turns on the prop and up-UI
 * cameras and sends the page-item layout. On start it waits 0.6 s, moves the scene camera to the
 * widget's PlayCameraPoint over 0.5 s, then hands the widget FinishPlayPart and _character. When
 * the widget reports back through FinishPlayPart, the finish effect shows; 0.8 s later both
 * cameras turn off and Finish runs. InitWidget must run before StartInteraction, because the
 * camera move and the widget call read _interaction.
 */
using System.Collections;
using static Hotfix.AppCore;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7531;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7531
{
    public class Interaction_0x7531_Block : InteractionBaseBlock
    {
        /// <summary>
        /// Hides the base NAME, so code that reads this type's constant gets this block's own name.
        /// </summary>
        public new const string NAME = "Interaction_0x7531_Block";

        private Interaction_0x7531_Widget _interaction;

        public Interaction_0x7531_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x7531_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x7531.seg/prefab/interaction_0x7531.prefab";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // _interactionWidget holds the base widget and _interaction holds the same object as its concrete
            // type, used for the camera point and spriteCtrl.
            _interactionWidget = AddWidget<Interaction_0x7531_Widget>(_interactionTrans);
            _interaction = _interactionWidget as Interaction_0x7531_Widget;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            SendNotification(SceneCameraCmds.ENABLE_UP_UI_CAMERA);
            // A new PageItemInfo_0x7531 is built on every call, and its dictionary goes out
            // together with the widget's PageItems.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, new PageItemInfo_0x7531().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before base.GetAudioReady, so the base call sees this step's audio type.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7531
                .z_0x7531_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so this value stands over anything base.InitInteraction
            // assigns.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            // Timeline: the 0.6 s wait in StartTalk plus the 0.5 s in MoveCamera means the widget
            // starts about 1.1 s after this call.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.6f);
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(()=>
            {
                _interaction.Init(FinishPlayPart, _character);
            }));
        }

        private IEnumerator MoveCamera(System.Action callBack)
        {
            Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, _interaction.PlayCameraPoint.transform, 0.5f);
            // Waits as long as the camera move takes, so the callback fires when the camera should
            // have arrived.
            yield return Coro.Wait(0.5f);
            callBack?.Invoke();
        }

        private void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            // Gives the finish effect 0.8 s before the cameras go off and the step ends.
            yield return Coro.Wait(0.8f);
            Facade.SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            Facade.SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // Null-conditional because ForceFinish can run before InitWidget has set _interaction;
            // unlike EndTalk, it does not call Finish.
            _interaction?.spriteCtrl?.GameFinish();
            Facade.SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            Facade.SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
        }
    }
}
