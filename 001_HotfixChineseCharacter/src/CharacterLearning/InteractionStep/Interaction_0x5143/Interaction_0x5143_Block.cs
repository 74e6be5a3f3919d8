/*
 * Interaction block for the 0x5143 step: it names the prefab and page texture, builds the
 * interaction widget and a coin-game controller on that widget's Ding_cun_qian_guan transform, and
 * passes Finish as the controller's completion callback. Starting the interaction enables the prop
 * and up-UI cameras and then calls the controller's StartGame, while CommonFinish disables the
 * up-UI camera again. The down-screen notice is added to the listened names and forwarded to the
 * controller's DownScreen.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5143
{
    public class Interaction_0x5143_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5143_Block";
        private GetYuanCoinControl _yuanCoinControl;

        public Interaction_0x5143_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x5143_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5143.seg/prefab/interaction_0x5143.prefab";
            _bookPageTexturePath = "z_0x5143.seg/texture/bookpage.png";
        }

        /// <summary>
        /// The cast relies on _interactionWidget having just been set to an
        /// Interaction_0x5143_Widget; the controller must exist before StartInteraction calls its
        /// StartGame.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = this.AddWidget<Interaction_0x5143_Widget>(_interactionTrans);
            _yuanCoinControl = this.AddWidget<GetYuanCoinControl>((_interactionWidget as Interaction_0x5143_Widget).Ding_cun_qian_guan.transform);
            _yuanCoinControl.Init(_character, Finish);
        }
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends a freshly built PageItemInfo_0x5143 dictionary together with the widget's page
            // items.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5143().pageItemInfoDic, _interactionWidget.PageItems);
        }
        protected override void GetAudioReady()
        {
            // Assigned before calling the base method so the value is already in place when it
            // runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5143.z_0x5143_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after base.InitInteraction, so this value replaces whatever the base assigned.
            _isNeedInteractionCharacter = false;
        }
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");
            _yuanCoinControl.StartGame();
        }
        protected override void CommonFinish()
        {
            base.CommonFinish();
            SendNotification("scenecameracmds_disable_up_ui_camera");
        }
        public override List<string> ListenNotices()
        {
            // The base fills the shared _listenNotices field, so its return value is not needed
            // before the down-screen notice is appended.
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            if (name == "screendowncmds_down_screen_event_triggered")
            {
                _yuanCoinControl.DownScreen();
            }
        }
    }
}
