/*
 * Drives the whole interaction step. InitWidget builds the widgets and gives the cure control its
 * fluoroscope, spray and laser, and StartInteraction enables the prop camera and runs StartTalk.
 * StartTalk brings the elephant in and plays its voice line, then StartCure begins the treatment
 * with OnFinishCure as the callback. EndTalk plays the happy ending, hides the elephant and calls
 * Finish 0.8 s later.
 */
using ILRuntime.Redstone;
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8c61
{
    public class Interaction_0x8c61_Block : InteractionBaseBlock
    {
        public const string NAME = nameof(Interaction_0x8c61_Block);

        public ElephantControl elephant;
        public CureNasalCongestionControl cureControl;

        public Interaction_0x8c61_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x8c61_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            // Paths from which the base block loads the interaction prefab and the book page
            // texture.
            _interactionPrefabPath = "z_0x8c61.seg/prefab/interaction_0x8c61.prefab";
            _bookPageTexturePath = "z_0x8c61.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            // The cure control's tool fields are filled here, so they must exist before StartCure
            // calls cureControl.Init.
            _interactionWidget = AddWidget<Interaction_0x8c61_Widget>(_interactionTrans);
            var widget = _interactionWidget as Interaction_0x8c61_Widget;
            elephant = AddWidget<ElephantControl>(widget.Elephant.transform);
            cureControl = AddWidget<CureNasalCongestionControl>(widget.TreatNose.transform);
            cureControl._character = _character;
            cureControl.fluoroscopy = AddWidget<FluoroscopyControlWidget>(widget.Fluoroscope.transform);
            cureControl.sprayTool = AddWidget<SprayTool>(widget.Spray.transform);
            cureControl.laserTool = AddWidget<LaserTool>(widget.LaserMachine.transform);
        }

        
        protected override void InitPageItem()
        {
            base.InitPageItem();

            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x8c61().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before the base call so the base method sees this step's audio type.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8c61.z_0x8c61_seg.audio);

            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Cleared only after the base call, so base.InitInteraction still runs with the
            // earlier value.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");

            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        /// <summary>
        /// After 0.6 s the elephant scales to 0.8 with OutBack over 0.5 s while in SitIdle, then
        /// switches to SitTalk 1 s later. It waits the voice clip's length plus 1 s, returns to
        /// SitIdle, and starts the cure after another 0.5 s.
        /// </summary>
        private IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.6f);
            elephant.transform.DOScale(0.8f, 0.5f).SetEase(Ease.OutBack).SetLink(elephant.gameObject);
            elephant.PlaySitIdle();
            yield return Coro.Wait(1f);
            elephant.PlaySitTalk();

            yield return Coro.Wait(Audio.Voice.Play("z_0x8c61.seg/audio/voice/vxzxiang002.ogg").Length + 1f);

            elephant.PlaySitIdle();

            yield return Coro.Wait(0.5f);
            StartCure();
        }

        private void StartCure()
        {
            // The tools receive the main camera widget's Self_Camera as their camera.
            cureControl.Init(AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera, OnFinishCure, _character);
            cureControl.StartInteraction();
            elephant.StopBreathEffect();
        }

        private void OnFinishCure()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        /// <summary>
        /// The three waits add up to the voice clip, 1.1 + 1.02 + (clipLength − 2.12) = clipLength,
        /// and the sound effect plays 1.1 s in. For example, a 4 s clip puts the finish effect at 4
        /// s, the disappearance at 4.5 s and Finish at 5.3 s.
        /// </summary>
        private IEnumerator EndTalk()
        {
            elephant.PlayHappy();
            elephant.SprayWaterToScreen();
            float clipLength = Audio.Voice.Play("z_0x8c61.seg/audio/voice/vxzxiang003.ogg").Length;

            yield return Coro.Wait(1.1f);

            Audio.Sound.Play("z_0x8c61.seg/audio/sound/sfxcgxzxiang11701.ogg");

            yield return Coro.Wait(1.02f);

            yield return Coro.Wait(clipLength - 2.12f);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            elephant.PlayIdle();

            yield return Coro.Wait(0.5f);
            elephant.Hide();
            ChineseCharacterUtility.Invoke(RefSObject, Finish, 0.8f);
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
