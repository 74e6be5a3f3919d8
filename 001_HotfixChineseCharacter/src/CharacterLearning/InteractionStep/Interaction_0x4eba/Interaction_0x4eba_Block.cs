/*
 * Sets up one character-learning interaction step. It names the prefab and book-page texture to
 * load, attaches the interaction widget, publishes the page-item layout with the widget's page
 * items and a sound path, and points audio loading at a generated resource type. When the
 * interaction starts it adds a MainCtrl, turns the prop camera on, and gives MainCtrl the widget,
 * the character and Finish as its completion callback. Finish turns the prop camera off again, so
 * the two camera notifications stay paired.
 */
using static Hotfix.AppCore;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    public class Interaction_0x4eba_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x4eba_Block";

        private MainCtrl _mainCtrl;

        public Interaction_0x4eba_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x4eba_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4eba.seg/prefab/interaction_0x4eba.prefab";
            _bookPageTexturePath = "z_0x4eba.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x4ebaWidget>(_interactionTrans);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", new Interaction_0x4eba.PageItemInfo_0x4eba().pageItemInfoDic, _interactionWidget.PageItems, "z_0x4eba.seg/audio/sound/sfxcgxzren00120.ogg");
        }

        protected override void GetAudioReady()
        {
            // The audio type is assigned before the base call, which runs after it.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4eba.z_0x4eba_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so this step's value is the one left in place.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            _mainCtrl = AddWidget<MainCtrl>(_interactionTrans);
            SendNotification("scenecameracmds_enable_prop_camera");
            _mainCtrl.Init(_interactionWidget as Interaction_0x4ebaWidget, _character, Finish);
        }

        public override void Finish()
        {
            base.Finish();
            SendNotification("scenecameracmds_disable_prop_camera");
        }
    }
}
