/*
 * Sets up one interaction step by filling in what the base interaction block asks for: asset
 * paths, the audio resource type and the step's widget. The base class decides when each override
 * runs. InitWidget creates the widget and stores it in _widget, which the delayed SetCharacter
 * call and StartInteraction then use. Every finish path goes through CommonFinish, which also
 * turns off the prop camera and stops one sound if the audio system still knows it.
 */
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c71
{
    public class Interaction_0x5c71_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x5c71_Block";

        private Interaction_0x5c71_Widget _widget;
        public Interaction_0x5c71_Block(string mediatorName) : base(mediatorName) { }

        public Interaction_0x5c71_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5c71.seg/prefab/interaction_0x5c71.prefab";
            _bookPageTexturePath = "z_0x5c71.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x5c71_Widget>(_interactionTrans);
            _widget = _interactionWidget as Interaction_0x5c71_Widget;
            // SetCharacter runs one second after the widget is added, through a delayed call
            // scheduled on RefSObject, not straight away.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                _widget.SetCharacter(_character);
            }, 1f);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, new PageItemInfo_0x5c71().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // The audio type is assigned before the base call, so base.GetAudioReady runs with
            // this step's generated audio resource type already in place.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5c71.z_0x5c71_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Cleared after the base call, so any value the base method sets is replaced for this
            // step.
            _isNeedInteractionCharacter = false;
        }
        protected override void StartInteraction()
        {
            base.StartInteraction();
            // The widget gets Finish as its completion callback, so the end of its game leads into
            // this block's finish sequence.
            _widget.Init(Finish); 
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
            SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            // Stop(false, true) is called only when GetInfo finds the sound; when GetInfo returns
            // null nothing is stopped.
            if (Audio.Sound.GetInfo("z_0x5c71.seg/audio/sound/sfxcgxzshan07501.ogg") != null)
                Audio.Sound.GetInfo("z_0x5c71.seg/audio/sound/sfxcgxzshan07501.ogg").Stop(false, true);
        }
    }
}
