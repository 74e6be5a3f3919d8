/*
 * Runs one interaction step. It names its prefab and page texture, builds the interaction widget,
 * attaches a HitSnowmanControl to that widget's Da_xue_ren object, and gives it the character
 * texture widget and _character. StartInteraction starts the opening voice, gives hitControl a
 * callback that runs EndTalk, turns on the prop and up-UI cameras, then starts hitControl. EndTalk
 * hides the bar, shows the finish effect, plays the closing voice and calls Finish, and
 * CommonFinish turns both cameras off. InitWidget must run before StartInteraction, because
 * hitControl is created there.
 */
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections.Generic;
using DG.Tweening.Plugins.Options;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Babybus.Evo.RemoteControl;
using App.Main;
using Babybus.CodingTools;
using ILRuntime.Redstone;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51ac
{
    public class Interaction_0x51ac_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x51ac_Block";
        public HitSnowmanControl hitControl;

        public Interaction_0x51ac_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x51ac_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x51ac.seg/prefab/interaction_0x51ac.prefab";
            _bookPageTexturePath = "z_0x51ac.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = this.AddWidget<Interaction_0x51ac_Widget>(_interactionTrans);
            Interaction_0x51ac_Widget widget = _interactionWidget as Interaction_0x51ac_Widget;
            // hitControl is attached to Da_xue_ren's transform and FindOutside searches that same
            // transform; InitDate then passes in the texture widget and the character.
            hitControl = this.AddWidget<HitSnowmanControl>(widget.Da_xue_ren.transform);
            hitControl.FindOutside(widget.Da_xue_ren.transform);
            hitControl.InitDate(widget.CreatCharacterTexture_Widget, _character);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the layout table from a freshly built PageItemInfo_0x51ac together with the
            // widget's PageItems in one notification.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x51ac().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x51ac.z_0x51ac_seg
                .audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after base.InitInteraction, so this value stands even if the base sets the flag.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
            // The callback is registered before hitControl.StartInteraction, so the ending is in
            // place when play begins; StartTalk runs alongside the play, not before it.
            hitControl.Init(()=> { ChineseCharacterUtility.StartCor(RefSObject, EndTalk());});
            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");
            hitControl.StartInteraction();
        }

        IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.6f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x51ac.seg/audio/voice/vxzdong001.ogg").Length);
        }

        IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.5f);
            hitControl.HideBar();
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x51ac.seg/audio/voice/vxzdong002.ogg").Length);
            yield return Coro.Wait(0.8f);
            // Total wait before Finish is 0.5 + 1 + clip length + 0.8 seconds; for example, a
            // 2-second clip gives 4.3 seconds.
            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // hitControl is null if InitWidget never ran, so the bar is hidden only when the
            // control exists.
            if(hitControl!=null)hitControl.HideBar();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            SendNotification("scenecameracmds_disable_prop_camera");
            SendNotification("scenecameracmds_disable_up_ui_camera");
        }
    }
}
