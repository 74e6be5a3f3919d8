/*
 * Mediator block for the 0x6211 interaction. It names the prefab, page texture and audio type,
 * then creates the game widget and passes it the character. It sends the page item configuration
 * along with the widget's page items. When the interaction starts, it hands Finish to the widget
 * as its completion callback, and on finishing it disables the prop camera.
 */
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6211
{
    public class Interaction_0x6211_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x6211_Block";

        private Interaction_0x6211_Widget _widget;
        
        public Interaction_0x6211_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x6211_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x6211.seg/prefab/interaction_0x6211.prefab";
            _bookPageTexturePath = "z_0x6211.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // _interactionWidget holds the widget for the base class; _widget keeps the typed reference.
            _interactionWidget = AddWidget<Interaction_0x6211_Widget>(_interactionTrans);
            _widget = _interactionWidget as Interaction_0x6211_Widget;
            // The character must be stored before StartInteraction, because the widget's Init
            // passes it on to the rotate-block step.
            _widget.SetCharacter(_character);
            _widget.PreInit();
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification(
                "interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x6211().pageItemInfoDic,
                _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned ahead of the base call so that the base call sees this audio type.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6211.z_0x6211_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call, so this value is the one left in place on return.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            // The widget calls Finish after the fourth hit-ball round completes.
            _widget.Init(Finish);
        }
        
        protected override void CommonFinish()
        {
            base.CommonFinish();
            // Runs after the base finish logic has completed.
            SendNotification("scenecameracmds_disable_prop_camera");
        }
    }
}
