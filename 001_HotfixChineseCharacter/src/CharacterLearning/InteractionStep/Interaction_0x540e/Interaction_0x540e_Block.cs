/*
 * Sets up and runs interaction 0x540e inside the shared interaction block flow. InitWidget builds
 * the interaction widget, creates the game and momkey controllers on its child objects, and wires
 * them to each other, to the scene camera proxy and to the character. StartInteraction enables the
 * prop camera and starts StartTalk. After 0.3 s StartTalk initialises the game and sets
 * overFunction, so that the end of the game runs EndTalk. EndTalk shows the finish effect, plays
 * the hide animation and calls Finish, and CommonFinish hides both trees.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x540e;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x540e.z_0x540e_seg;
using Babybus.Evo.Gestures;
using static Hotfix.Audio;
using Babybus.Evo.RemoteControl;
using Babybus.Evo.AssetToolkit;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public class Interaction_0x540e_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x540e_Block";
        protected Interaction_0x540e_Widget _interactionWidget;
        /// <summary>
        /// Fetched by name in InitWidget and handed to the game controller.
        /// </summary>
        private SceneCameraProxy _cameraProxy;

        private Hou_GameController _gameController;
        private Hou_MomkeyController _momkeyController;

        public Interaction_0x540e_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x540e_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x540e.seg/prefab/interaction_0x540e.prefab";
            _bookPageTexturePath = "z_0x540e.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            if (ChineseCharacterUtility.IsTV())
            {
                // The cursor stays hidden during setup; Hou_CreatCloth.SetStart turns it back on
                // when it binds its items.
                RemoteControlManager.IsShowCursor = false;
            }

            _interactionWidget = AddWidget<Interaction_0x540e_Widget>(_interactionTrans);
            _cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");

            _gameController = AddWidget<Hou_GameController>(_interactionWidget.GameController.transform);
            _momkeyController = AddWidget<Hou_MomkeyController>(_interactionWidget.MomkeyController.transform);

            // Each controller searches the interaction root before its OnInit runs; the game
            // controller is initialised first and is then passed to the momkey controller.
            _gameController.FindOutside(_interactionTrans);
            _gameController.OnInit(_cameraProxy, _momkeyController);

            _momkeyController.FindOutside(_interactionTrans);
            _momkeyController.OnInit(_gameController);
            _gameController.LoadCharacterEffect(_character);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Reports the page item configuration together with the widget's page items.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x540e().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x540e.z_0x540e_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so the value is false whatever the base assigned.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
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
            _gameController.Tree1.gameObject.SetActive(false);
            _gameController.Tree2.gameObject.SetActive(false);
        }
        private IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.3f);
            _gameController.Init();

            // Assigned after Init and replacing any earlier delegate; finishing the game then
            // starts EndTalk on the same scene object.
            _gameController.overFunction = delegate () {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            };
        }

        private IEnumerator EndTalk()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1.5f);
            // The hide animation starts 1.5 s after the finish effect and gets 0.5 s before
            // Finish, 2 s in total.
            _gameController.PlayHideMonkeyAni();
            yield return Coro.Wait(0.5f);
            Finish();
        }
    }
}
