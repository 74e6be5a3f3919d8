/*
 * Configures the 0x5de5 interaction step by overriding the InteractionBaseBlock lifecycle hooks.
 * It supplies the prefab and book page paths, the interaction widget, the page item layout, the
 * audio type and the finish notifications. The widget gets the character object before the
 * interaction starts, and receives Finish as its completion callback.
 */
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de5
{
    public class Interaction_0x5de5_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x5de5_Block";

        PageItemInfo_0x5de5 _pageItemInfo_0x5de5;

        public Interaction_0x5de5_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5de5_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5de5.seg/prefab/interaction_0x5de5.prefab";
            _bookPageTexturePath = "z_0x5de5.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x5de5_Widget>(_interactionTrans);
            // The page item layout is built here, and PreInit receives the character before
            // StartInteraction later calls Init.
            _pageItemInfo_0x5de5 = new PageItemInfo_0x5de5();
            (_interactionWidget as Interaction_0x5de5_Widget).PreInit(_character);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the page item layout together with the widget's own page item objects.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                _pageItemInfo_0x5de5.pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5de5.z_0x5de5_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so that this step runs without the interaction character.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            // Init receives Finish, so the widget ends the step itself.
            base.StartInteraction();
            (_interactionWidget as Interaction_0x5de5_Widget).Init(Finish);
        }

        public override void Finish()
        {
            base.Finish();
            // After finishing, the scene camera returns to its starting point.
            SendNotification("scenecameracmds_move_to_ori_point");
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // The prop camera is switched off as part of the shared finish.
            SendNotification("scenecameracmds_disable_prop_camera");
        }
    }
}
