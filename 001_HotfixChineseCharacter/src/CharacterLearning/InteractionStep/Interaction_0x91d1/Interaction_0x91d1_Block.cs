/*
 * Runs one lesson step: it sets the step's prefab, page texture and audio type, builds the
 * interaction widget and a GetGoldControl on its BunningForGold child, and writes the lesson
 * character into five text labels. On start it sends notices to enable the prop and up-UI cameras
 * and runs StartTalk as a coroutine. StartTalk shows the items, waits out a voice clip, then hands
 * the control a completion callback and the main scene camera. That callback runs EndTalk, which
 * hides the boy and calls Finish after 0.8 seconds. CommonFinish disables both cameras and closes
 * the mask window if it is showing.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91d1
{
    using System.Collections;
    using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x91d1;
    using ILRuntime.Redstone;
    using TMPro;
    using UnityEngine;

    public class Interaction_0x91d1_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x91d1_Block";

        public GetGoldControl interactionControl;
        /// <summary>
        /// Cached at the end of InitWidget; StartChangeToDoctor reads its main camera, so
        /// InitWidget has to have run before the talk sequence reaches it.
        /// </summary>
        private SceneCameraProxy _cameraProxy;

        protected Interaction_0x91d1_Widget _interactionWidget;

        public Interaction_0x91d1_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x91d1_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x91d1.seg/prefab/interaction_0x91d1.prefab";
            _bookPageTexturePath = "z_0x91d1.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x91d1_Widget>(_interactionTrans);
            // The control is created after the widget because it sits on the widget's
            // BunningForGold object and searches the widget's transform.
            interactionControl = AddWidget<GetGoldControl>(_interactionWidget.BunningForGold.transform);
            interactionControl.FindOutside(_interactionWidget.transform);
            interactionControl.OnStart(AddWidget<AudioHintManagerWidget>(_interactionWidget.transform));
            // All five labels get the same character.
            _interactionWidget.Word1_TextMeshPro.text = _character;
            _interactionWidget.Word2_TextMeshPro.text = _character;
            _interactionWidget.Word3_TextMeshPro.text = _character;
            _interactionWidget.Word4_TextMeshPro.text = _character;
            _interactionWidget.Word5_TextMeshPro.text = _character;
            _cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x91d1().pageItemInfoDic,
                _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before the base call so the value is already in place when base.GetAudioReady
            // runs.
            _audioType = typeof(z_0x91d1_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call, so this false holds whatever the base method set.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");
            RefSObject.StartCor(StartTalk());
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
            SendNotification("scenecameracmds_disable_prop_camera");
            SendNotification("scenecameracmds_disable_up_ui_camera");
            if (AppCore.UI.IsShowing(UIs.Wnd0x91d1Mask))
            {
                AppCore.UI.Close(UIs.Wnd0x91d1Mask);
            }
        }

        private IEnumerator StartTalk()
        {
            interactionControl.ShowItems();
            // Waits the voice clip length plus 0.3 seconds, so a 2.5 s clip gives a 2.8 s pause
            // before StartChangeToDoctor.
            yield return Coro.Wait(Audio.Voice.Play("z_0x91d1.seg/audio/voice/vxzjin001.ogg").Length + 0.3f);
            StartChangeToDoctor();
        }

        private void StartChangeToDoctor()
        {
            // Init comes before StartInteraction so the control already holds its completion
            // callback and camera when the interaction begins.
            interactionControl.Init(
                () => { RefSObject.StartCor(EndTalk()); },
                _cameraProxy.mainCameraWidget.Self_Camera
            );
            interactionControl.StartInteraction();
        }

        private IEnumerator EndTalk()
        {
            interactionControl.HideBoy();
            yield return Coro.Wait(0.8f);
            Finish();
        }
    }
}
