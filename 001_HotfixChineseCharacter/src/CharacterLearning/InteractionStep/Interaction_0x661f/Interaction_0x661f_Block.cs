/*
 * Sets up one interaction step on top of InteractionBaseBlock. It sets this step's prefab and
 * book-page texture paths, creates the step widget under _interactionTrans, and publishes the
 * page-item layout together with that widget's PageItems. The prop camera is enabled while widgets
 * are built and disabled again in both Finish and CommonFinish, so either exit path turns it off.
 * The widget gets its character and its completion callback only after a delay, and that callback
 * is Finish.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x661f
{
    public class Interaction_0x661f_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x661f_Block";
        private PageItemInfo_0x661f _pageItemInfo_0x661f;

        public Interaction_0x661f_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x661f_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x661f.seg/prefab/interaction_0x661f.prefab";
            _bookPageTexturePath = "z_0x661f.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            SendNotification("scenecameracmds_enable_prop_camera");
            // The widget is created before _pageItemInfo_0x661f, and InitPageItem relies on both
            // being present.
            _interactionWidget = AddWidget<Interaction_0x661f_Widget>(_interactionTrans);
            // InitPageItem reads pageItemInfoDic from this object, so it is built here next to the
            // widget that InitPageItem also needs.
            _pageItemInfo_0x661f = new PageItemInfo_0x661f();

            var widget = _interactionWidget as Interaction_0x661f_Widget;
            // SetCharacter and Init run only after the delay of 3 given to
            // ChineseCharacterUtility.Invoke. Until then the widget exists but has no character
            // and no Finish callback.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                widget.SetCharacter(_character);
                widget.Init(Finish);
            }, 3);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // _interactionWidget must already exist here, because its PageItems are sent together with the layout
            // dictionary.
            SendNotification("interactionstepcmds_page_items_configuration_complete",  _pageItemInfo_0x661f.pageItemInfoDic, _interactionWidget. PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType =
                typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x661f.z_0x661f_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // This is assigned after base.InitInteraction, so this value wins over anything the
            // base call sets.
            _isNeedInteractionCharacter = false;
        }

        public override void Finish()
        {
            base.Finish();
            SendNotification("scenecameracmds_disable_prop_camera");
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // CommonFinish also disables the up-UI camera, which Finish here does not.
            SendNotification("scenecameracmds_disable_up_ui_camera");
            SendNotification("scenecameracmds_disable_prop_camera");
        }
    }
}
