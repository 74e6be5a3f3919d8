/*
 * Sets up and runs one character-learning interaction step. It supplies the prefab, page texture
 * and audio type, and builds the interaction widget plus a sun sprite point controller on that
 * widget. It also sends the page item layout from PageItemInfo_0x767d. On start it enables the
 * prop camera and waits 0.6 s. It then hands the controller FinishPlayPart as its completion
 * callback and moves the camera to the play point. Once the controller calls back, a voice line
 * plays to its end, the finish effect is requested, and after 0.8 s more the step calls Finish.
 */
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x767d
{
    public class Interaction_0x767d_Block:InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x767d_Block";
        public White_SunSpritePointController sunSpritePCtrl;
        public Transform playCameraTrans;

        public Interaction_0x767d_Block(string mediatorName)
            : base(mediatorName)
        {
        }

        public Interaction_0x767d_Block(string mediatorName, BaseView view)
            : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x767d.seg/prefab/interaction_0x767d.prefab";
            _bookPageTexturePath = "z_0x767d.seg/texture/bookpage.png";
        }
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x767d_Widget>(_interactionTrans);
            // _interactionWidget was just created as Interaction_0x767d_Widget, so this cast does not give null
            // here.
            var _widget = _interactionWidget as Interaction_0x767d_Widget;
            // The controller lives on the widget's SunSpritePoint and gets the character here,
            // before StartGame calls its Init.
            sunSpritePCtrl = AddWidget<White_SunSpritePointController>(_widget.SunSpritePoint.transform);
            sunSpritePCtrl.InitialCharacter(_character);
            playCameraTrans = _widget.PlayCameraPoint.transform;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Passes a freshly built layout dictionary together with the widget's page items so
            // the two can be paired up.
            SendNotification("interactionstepcmds_page_items_configuration_complete",new PageItemInfo_0x767d().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call so the base already sees this audio type when it runs.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x767d.z_0x767d_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so this value holds whatever the base assigns.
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
            StartGame();
        }

        protected void StartGame()
        {
            // The camera move runs beside the controller's play with an empty callback; only
            // FinishPlayPart ends the step.
            sunSpritePCtrl.Init(FinishPlayPart);
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(() => { }));
        }

        private void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }
        
        IEnumerator MoveCamera(System.Action callBack)
        {
            // The 0.5 s passed here matches the wait below, so callBack fires once the camera move
            // has had its time.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", playCameraTrans, 0.5f);
            yield return Coro.Wait(0.5f);
            callBack.Invoke();
        }
        
        IEnumerator EndTalk()
        {
            // Blocks for exactly the clip's Length, so the finish effect starts when the voice
            // line ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x767d.seg/audio/voice/vxzbai003.ogg").Length);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(0.8f);
            Finish();
        }
    }
}
