/*
 * Runs the character interaction for this lesson by building a game controller on the prefab's
 * game root and handing it control once the interaction starts. SetInteractionInfo supplies the
 * prefab and page texture paths, and InitWidget creates the widget and then the controller, giving
 * it the character and Finish. StartInteraction turns on the prop camera, opens the screen-down
 * check UI, registers for the down-screen event and starts the game. Each
 * DOWN_SCREEN_EVENT_TRIGGERED notice is passed to the controller's DownScreen, and CommonFinish
 * closes the UI that StartInteraction opened.
 */
using Babybus.Evo.RemoteControl;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e66;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e66
{
    public class Interaction_0x4e66_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x4e66_Block";

        Shu_GameController _gameCtrl;

        public Interaction_0x4e66_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x4e66_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4e66.seg/prefab/interaction_0x4e66.prefab";
            _bookPageTexturePath = "z_0x4e66.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // On TV builds the remote-control cursor is hidden for this interaction.
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
            }

            _interactionWidget = AddWidget<Interaction_0x4e66_Widget>(_interactionTrans);
            // The game root is read from the widget, so _interactionWidget must be added first; Finish is passed
            // as the game's finish callback.
            _gameCtrl = AddWidget<Shu_GameController>((_interactionWidget as Interaction_0x4e66_Widget).Shu__xiao_you_xi.transform);
            _gameCtrl.Init(_character, Finish);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // A new PageItemInfo_0x4e66 is built on every call, and its dictionary is sent
            // together with the widget's page items in one notification.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, new PageItemInfo_0x4e66().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // The audio type is assigned before the base call, so it is already set while
            // base.GetAudioReady runs.
            _audioType = typeof(z_0x4e66_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Because this runs after the base call, false overrides any value the base set.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            // The screen-down UI and event registration come before StartGame, so a down-screen
            // notice can reach the controller once the game runs.
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            AppCore.Facade.SendNotification(ScreenDownCmds.REGISTER_DOWN_SCREEN_EVENT);
            _gameCtrl.StartGame();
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
            // Closes the check UI that StartInteraction opened.
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
        }

        public override List<string> ListenNotices()
        {
            // The base return value is ignored; the shared _listenNotices list it fills gets one
            // more entry and is returned.
            base.ListenNotices();
            _listenNotices.Add(ScreenDownCmds.DOWN_SCREEN_EVENT_TRIGGERED);
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case ScreenDownCmds.DOWN_SCREEN_EVENT_TRIGGERED:
                    // The controller decides what a down-screen means for the game.
                    _gameCtrl.DownScreen();
                    break;

            }
        }
    }
}
