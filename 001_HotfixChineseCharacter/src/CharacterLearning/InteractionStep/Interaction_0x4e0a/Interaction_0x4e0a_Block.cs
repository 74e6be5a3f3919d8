/*
 * Sets up one interaction step. It names the step's prefab and book-page texture, builds the
 * widget, and attaches a Shang_GameController to the widget's Shang__xiao_you_xi object, passing
 * the character and Finish as the end callback. It starts that game when the step starts and
 * passes the screen-down notice on to the controller's DownScreen.
 */
using System.Collections.Generic;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e0a.z_0x4e0a_seg;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e0a
{
    public class Interaction_0x4e0a_Block:InteractionBaseBlock
    {
        public new const string NAME = nameof(Interaction_0x4e0a_Block);
        private Shang_GameController _gameCtrl;
        
        public Interaction_0x4e0a_Block(string mediatorName) : base(mediatorName){}

        public Interaction_0x4e0a_Block(string mediatorName, BaseView view) : base(mediatorName, view){}

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4e0a.seg/prefab/interaction_0x4e0a.prefab";
            _bookPageTexturePath = "z_0x4e0a.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // The widget must exist before the next line, which reads its Shang__xiao_you_xi
            // object to place the game controller. Passing Finish is how the game ends the step
            // after its closing climb.
            _interactionWidget = AddWidget<Interaction_0x4e0a_Widget>(_interactionTrans);
            _gameCtrl=AddWidget<Shang_GameController>(((Interaction_0x4e0a_Widget)_interactionWidget).Shang__xiao_you_xi.transform);
            _gameCtrl.Init(_character,Finish);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete",new PageItemInfo_0x4e0a().pageItemInfoDic,_interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call so the audio type is already set when the base
            // preparation runs.
            _audioType = typeof(audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after base.InitInteraction so this value, not whatever the base set, is the one
            // this step keeps.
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
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            // The controller ignores this while a throw is not allowed, so repeated notices during
            // a flight do nothing.
            if (name == "screendowncmds_down_screen_event_triggered")
            {
                _gameCtrl.DownScreen();
            }
        }
    }
}
