/*
 * Runs one interaction step by filling in the base block's hooks. It names the prefab and book
 * page texture, builds the step's widget, and attaches an Xia_GameController to the widget's
 * Xia__xiao_you_xi object, giving it the character and Finish as its completion callback. Starting
 * the step turns on the prop camera and then starts the game. Once ListenNotices registers the
 * screen-down notice, that notice is forwarded to the controller's DownScreen.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e0b
{
    /// <summary>
    /// 四目 - "下"_钓奖章
    /// </summary>
    public class Interaction_0x4e0b_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x4e0b_Block";

        /// <summary>
        /// Null until InitWidget runs, yet StartInteraction and the screen-down handler both call
        /// into it.
        /// </summary>
        private Xia_GameController _gameCtrl;

        public Interaction_0x4e0b_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x4e0b_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4e0b.seg/prefab/interaction_0x4e0b.prefab";
            _bookPageTexturePath = "z_0x4e0b.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x4e0b_Widget>(_interactionTrans);
            // The cast relies on _interactionWidget having just been set to an
            // Interaction_0x4e0b_Widget on the line above.
            _gameCtrl = AddWidget<Xia_GameController>((_interactionWidget as Interaction_0x4e0b_Widget).Xia__xiao_you_xi.transform);
            // Passing Finish lets the game controller end the whole step when its game is done.
            _gameCtrl.Init(_character, Finish);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x4e0b().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e0b.z_0x4e0b_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call, so this value overrides any value the base sets.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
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
        }

        public override List<string> ListenNotices()
        {
            // The base's return value is ignored; the shared _listenNotices list it fills is
            // extended with the screen-down notice and returned.
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // The base handler sees every notice first; only the screen-down notice reaches the
            // game controller.
            base.HandleNotices(name, args);
            if (name == "screendowncmds_down_screen_event_triggered")
            {
                _gameCtrl.DownScreen();
            }
        }
    }
}
