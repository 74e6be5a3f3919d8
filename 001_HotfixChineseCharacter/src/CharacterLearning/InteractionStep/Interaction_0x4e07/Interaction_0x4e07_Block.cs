/*
 * Runs one character-learning step built around a WanGameManager. InitWidget adds the step widget,
 * attaches the manager to its WanInteraction child, and gives it the character and five prop
 * parents taken from the Di_zuo children. StartInteraction enables the prop camera and runs
 * StartTalk, which sets up the game, plays the opening voice and then starts the game. The game
 * reports completion through OnFinish, which runs EndTalk: the player moves to the camera point,
 * the closing voice and finish effect play, and the step ends through Finish.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Main;
using ILRuntime.Redstone;
using Babybus.CodingTools;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e07
{
    public class Interaction_0x4e07_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x4e07_Block";

        private WanGameManager _wanGameManager;
        public Interaction_0x4e07_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x4e07_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4e07.seg/prefab/interaction_0x4e07.prefab";
            _bookPageTexturePath = "z_0x4e07.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x4e07_Widget>(_interactionTrans);

            // The cast exposes WanInteraction, Di_zuo and CameraPoint, so it relies on the widget
            // just added being an Interaction_0x4e07_Widget.
            var f = _interactionWidget as Interaction_0x4e07_Widget;
            _wanGameManager = AddWidget<WanGameManager>(f.WanInteraction.transform);
            _wanGameManager.character = _character;
            // Children 1 to 5 of Di_zuo fill propParent[0] to propParent[4] in order, and child 0
            // is skipped, so Di_zuo needs at least six children.
            _wanGameManager.propParent = new Transform[5];
            _wanGameManager.propParent[0] = f.Di_zuo.transform.GetChild(1);
            _wanGameManager.propParent[1] = f.Di_zuo.transform.GetChild(2);
            _wanGameManager.propParent[2] = f.Di_zuo.transform.GetChild(3);
            _wanGameManager.propParent[3] = f.Di_zuo.transform.GetChild(4);
            _wanGameManager.propParent[4] = f.Di_zuo.transform.GetChild(5);

        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Hands the step's page item configuration, together with the widget's page items, to
            // whatever handles this notification.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x4e07().pageItemInfoDic, _interactionWidget.PageItems);
        }
        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e07.z_0x4e07_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Cleared after base.InitInteraction, so this value is the one in place when that call
            // returns.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }
        private System.Collections.IEnumerator StartTalk()
        {
            // The game is set up after 0.6 s, then 1 s passes, then the voice plays; the speaking
            // animation is stopped only after the voice length plus 0.3 s.
            yield return Coro.Wait(0.6f);
            _wanGameManager.InitGameParmater(1f);
            yield return Coro.Wait(1f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e07.seg/audio/voice/vxzwan001.ogg").Length + 0.3f);
            _wanGameManager.StopSpeakAnim();
            // The callback is assigned before StartGame so it is already in place by the time the
            // game can report completion.
            _wanGameManager.finishAction = OnFinish;
            _wanGameManager.StartGame();

        }
        private void OnFinish()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }
        private System.Collections.IEnumerator EndTalk()
        {
            // From here Finish runs about 2.5 s plus the closing voice length later (1.3 + voice +
            // 0.3 + 0.3 + 0.1 + 0.8).
            _wanGameManager.PlayerMoveToEnd(0.5f, ((_interactionWidget as Interaction_0x4e07_Widget).CameraPoint.transform));
            yield return Coro.Wait(1.3f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e07.seg/audio/voice/vxzwan002.ogg").Length + 0.3f);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(0.3f);
            _wanGameManager.StopSpeakAnim();
            yield return Coro.Wait(0.1f);
            _wanGameManager.ShowDisappearEF();
            yield return Coro.Wait(0.8f);
            Finish();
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
