/*
 * Runs one character-learning interaction step on top of InteractionBaseBlock. The overrides
 * supply the prefab, book-page texture and audio type, attach a LittleBoyControl and a
 * DropEyedropsControl to the loaded widget, and send the page-item layout out by notification.
 * When the step starts, the StartTalk coroutine shows the boy and plays the first voice line, then
 * hands control to the eyedrops control. That control's completion callback, OnFinishTreatment,
 * starts EndTalk, which plays the closing animation and voice, hides the boy and calls Finish.
 * Only one coroutine is tracked at a time, in _curCor, and both finish paths stop it before the
 * base class cleans up.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76ee
{
    public class Interaction_0x76ee_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x76ee_Block";
        public LittleBoyControl boy;
        public DropEyedropsControl dropEyedropsCtrl;

        /// <summary>
        /// Holds whichever of StartTalk or EndTalk was started last. Each StartCor call overwrites
        /// it, so only that coroutine can be stopped by Finish or ForceFinish.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _curCor;

        public Interaction_0x76ee_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x76ee_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x76ee.seg/prefab/interaction_0x76ee.prefab";
            _bookPageTexturePath = "z_0x76ee.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            _interactionWidget = AddWidget<Interaction_0x76ee_Widget>(_interactionTrans);

            // AddWidget's result is stored as the base widget type, so it is cast back here to
            // reach the Human and DropEye objects that the two controls attach to.
            var trans = _interactionWidget as Interaction_0x76ee_Widget;

            boy = AddWidget<LittleBoyControl>(trans.Human.transform);
            dropEyedropsCtrl = AddWidget<DropEyedropsControl>(trans.DropEye.transform);

            // Both controls must already exist here, because InitEyedropsTool is handed the boy
            // widget created above.
            dropEyedropsCtrl.FindOutside(trans.transform);
            dropEyedropsCtrl.InitEyedropsTool(boy);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();

            // A fresh PageItemInfo_0x76ee is built for its dictionary and sent together with the
            // widget's page items, so whichever command handles this notification applies the
            // layout.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x76ee().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x76ee.z_0x76ee_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Asks for the interaction character and moves only the x of its anchored position, to
            // -580, leaving y as it was.
            _isNeedInteractionCharacter = true;
            _interactionCharacterAnchoredPos.x = -580;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();

            SendNotification("scenecameracmds_enable_prop_camera");

            boy.Init();
            _curCor = RefSObject.StartCor(StartTalk());
        }

        private IEnumerator StartTalk()
        {
            boy.SetEye(true);

            boy.PlayEyeIdle();

            yield return Coro.Wait(0.6f);

            boy.Show();

            yield return Coro.Wait(0.6f);

            boy.PlayEyeTalk();
            // Waiting on the clip's Length keeps the eye-talk animation running for exactly as
            // long as the voice line before the boy returns to idle.
            yield return Coro.Wait(Audio.Voice.Play("z_0x76ee.seg/audio/voice/vxzmu001.ogg").Length);

            boy.PlayEyeIdle();

            StartDropEyedrops();
        }

        private void StartDropEyedrops()
        {
            var cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // The drop control receives the main scene camera, the boy, the inherited _character
            // and OnFinishTreatment as its completion callback. The block does nothing further
            // until that callback fires.
            dropEyedropsCtrl.Init(cameraProxy.mainCameraWidget.Self_Camera, boy, _character, OnFinishTreatment);
            dropEyedropsCtrl.StartInteraction();
        }

        private void OnFinishTreatment()
        {
            _curCor = RefSObject.StartCor(EndTalk());
        }

        private IEnumerator EndTalk()
        {
            boy.PlayHealthyIdle();

            // The same 0.7 is passed to the camera command and waited here, so the happy animation
            // does not start until that interval has passed.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point", 0.7f);
            yield return Coro.Wait(0.7f);

            // PlayHappy's return value is used as the wait time in seconds.
            yield return Coro.Wait(boy.PlayHappy());

            boy.PlayHealthyTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x76ee.seg/audio/voice/vxzmu002.ogg").Length);

            SendNotification("characterlearningcmds_show_finish_effect");
            boy.PlayHealthyIdle();
            yield return Coro.Wait(0.35f);
            SendNotification("interactionstepcmds_hide_interaction_character");
            boy.Hide();
            yield return Coro.Wait(0.8f);
            Finish();
        }

        public override void Finish()
        {
            // The tracked coroutine is removed before the base finish, so no pending wait in
            // StartTalk or EndTalk resumes afterward.
            if(_curCor != null)
            {
                _curCor.RemoveCor();
            }
            base.Finish();
        }

        public override void ForceFinish()
        {
            if (_curCor != null)
            {
                _curCor.RemoveCor();
            }
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
