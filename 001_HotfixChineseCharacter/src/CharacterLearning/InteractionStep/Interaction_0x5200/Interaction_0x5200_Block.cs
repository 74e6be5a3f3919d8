/*
 * Runs the knife interaction step and wires its widget to a Dao_Knife_GameController. InitWidget
 * sets up the camera, the widget and the controller. InitPageItem then uses that widget to publish
 * the page layout. StartInteraction then runs the StartTalk coroutine: intro voice, then the game.
 * When the controller reports completion through overFunction, EndTalk plays the closing voice and
 * calls Finish. _currentCorutine always holds the coroutine currently driving the step, so Finish
 * and ForceFinish can stop it.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5200
{
    public class Interaction_0x5200_Block : InteractionBaseBlock
    {
        public new const string NAME = nameof(Interaction_0x5200_Block);

        private Dao_Knife_GameController _gameController;

        private ILRSCoroutine.CoroutineID _currentCorutine;


        public Interaction_0x5200_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5200_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }


        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5200.seg/prefab/interaction_0x5200.prefab";
            _bookPageTexturePath = "z_0x5200.seg/texture/bookpage.png";
        }


        protected override void InitWidget()
        {
            base.InitWidget(); 
            // On TV builds the remote-control cursor is hidden for this step.
            if (ChineseCharacterUtility.IsTV())
            {
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
            }
            SendNotification("scenecameracmds_enable_prop_camera");
            // _interactionWidget is read again in InitPageItem, so this must run before the page items are
            // configured.
            _interactionWidget = AddWidget<Interaction_0x5200_Widget>(_interactionTrans);
            var temp = _interactionWidget as Interaction_0x5200_Widget;
            // The controller is attached to the widget's KnifeGame object. It gets the widget
            // root, the page items and the tower as reference transforms, together with the
            // inherited _character.
            _gameController = AddWidget<Dao_Knife_GameController>(temp.KnifeGame.transform);
            _gameController.FindOutside(temp.transform);
            _gameController.InitLayerObj(_character, temp.PageItems.transform, temp.transform,
                temp.Tower.transform);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x5200().pageItemInfoDic,
                _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5200.z_0x5200_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after base.InitInteraction so that this value, not whatever the base sets, is
            // the one in effect.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            // The coroutine id is kept so Finish or ForceFinish can cancel the intro if the step
            // ends early.
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            // The controller is initialised before the intro voice and started only after it.
            // Setup therefore happens at once, but input starts later. For a 2 s voice, StartGame
            // runs after about 0.3 + 2.3 + 0.3 = 2.9 s.
            _gameController.Init();
            yield return Coro.Wait(0.3f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x5200.seg/audio/voice/vxzdao001.ogg").Length + 0.3f);
            yield return Coro.Wait(0.3f);
            // Registered before StartGame so the controller's completion always reaches OnFinish.
            _gameController.overFunction = OnFinish;
            _gameController.StartGame();
            // Pairs with the disable in Finish and ForceFinish.
            SendNotification("scenecameracmds_enable_up_ui_camera");
        }
        void OnFinish()
        {
            // Replaces the finished intro id, so the later cancellation targets the outro instead.
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }
        IEnumerator EndTalk()
        {
            _gameController.WaterPanel.GetComponent<Renderer>().enabled = false;
            // The 0.5 passed with the notification is the duration of the camera move back.
            SendNotification("scenecameracmds_move_to_ori_point",0.5f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x5200.seg/audio/voice/vxzdao003.ogg").Length + 0.3f);
            yield return Coro.Wait(0.8f);
            // Finish is reached from inside EndTalk. _currentCorutine then refers to this
            // coroutine, and it has no steps left.
            Finish();
        }

        public override void Finish()
        {
            SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.UI.Close(UIs.WndNormalBar);
            if (_currentCorutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_currentCorutine);
            }
            base.Finish();
        }

        /// <summary>
        /// Does the same cleanup as Finish, so the up-UI camera and the normal bar are released
        /// whichever way the step ends.
        /// </summary>
        public override void ForceFinish()
        {
            SendNotification("scenecameracmds_disable_up_ui_camera");
            if (_currentCorutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_currentCorutine);
            }
            AppCore.UI.Close(UIs.WndNormalBar);
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
