/*
 * Sets up one interaction step by overriding the base block's setup hooks: it gives the base a
 * prefab path and a book-page texture path, attaches a typed widget to the interaction transform,
 * and sends the page-item settings by notification. It also sets the audio resource type and
 * clears the interaction-character flag before the base runs. On start it passes the current
 * character to the widget and hands over the base Finish method as the widget's completion
 * callback.
 */
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5207;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5207
{
    public class Interaction_0x5207_Block : InteractionBaseBlock
    {
        /// <summary>
        /// The new modifier hides the base NAME constant, so code that reads NAME through this type
        /// gets this block's own name.
        /// </summary>
        public new const string NAME = "Interaction_0x5207_Block";

        private Interaction_0x5207Widget _widget;

        public Interaction_0x5207_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5207_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5207.seg/prefab/interaction_0x5207.prefab";
            _bookPageTexturePath = "z_0x5207.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x5207Widget>(_interactionTrans);
            // _interactionWidget is the base class widget field, and it is cast here to keep the typed reference.
            _widget = _interactionWidget as Interaction_0x5207Widget;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // The receiver gets one object array holding the settings dictionary first and the
            // widget's page items second.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new object[] { new PageItemInfo_0x5207().pageItemInfoDic, _interactionWidget.PageItems });
        }

        protected override void GetAudioReady()
        {
            // Assigned before base.GetAudioReady runs, because the base call comes after it.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep
                .Interaction_0x5207.z_0x5207_seg.audio);
            base.GetAudioReady();
        }
        
        protected override void InitInteraction()
        {
            // Cleared before base.InitInteraction, so the base already sees the flag as false.
            _isNeedInteractionCharacter = false;
            base.InitInteraction();
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            // The character is set before Init, so the widget already holds it when its setup
            // starts.
            _widget.SetCharacter(_character);
            _widget.Init(Finish);
        }
        
        protected override void OnRemoved()
        {
            
        }
    }
}
