/*
 * Hosts the interaction: it names the prefab and book-page texture, creates
 * Interaction_0x98ce_Widget and hands it the character and this block's Finish. On start it moves
 * the camera, plays an intro voice with the wind's talk animation and, when the voice ends, starts
 * the door guidance. Finish and CommonFinish send scene camera notifications that return the
 * camera and disable the prop camera.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Video;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;
using Space = UnityEngine.Space;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone.UGUIProxies;
using ILRuntime.Redstone;
using Animator = UnityEngine.Animator;
using Transform = UnityEngine.Transform;
using Hotfix.ChineseCharacter.CharacterLearning;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98ce
{
    public class Interaction_0x98ce_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x98ce_Block";
        private Interaction_0x98ce_Widget _widget;

        public Interaction_0x98ce_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x98ce_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            this._interactionPrefabPath = "z_0x98ce.seg/prefab/interaction_0x98ce.prefab";
            this._bookPageTexturePath = "z_0x98ce.seg/texture/bookpage.png";
        }
        
        protected override void InitWidget()
        {
            base.InitWidget();
            // SetCharacterInfo has to come before Init, because Init passes the stored character
            // on to the wind and washroom controllers; Finish is the callback the widget calls
            // when the game ends.
            this._interactionWidget = this.AddWidget<Interaction_0x98ce_Widget>(this._interactionTrans);
            this._widget = this._interactionWidget as Interaction_0x98ce_Widget;
            this._widget.SetCharacterInfo(this._character);
            this._widget.Init(this.Finish);
        }
        
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the page item layout from PageItemInfo_0x98ce together with the widget's page
            // items in one notification.
            this.SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x98ce().pageItemInfoDic, this._interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // The audio resource type is assigned before the base method runs.
            this._audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x98ce.z_0x98ce_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after base.InitInteraction, so this value is the one that stays.
            this._isNeedInteractionCharacter = false;
        }
        
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_move_to_point", _widget.CameraPoint, 0.5f);
            // Timeline: 0.5 s after the camera move starts, the wind talks while the intro voice
            // plays. After the voice's length (for example 3 s for a 3 s clip), it goes idle and
            // walks to its idle position, and only when it arrives does guidance begin.
            ChineseCharacterUtility.Invoke(this.RefSObject, () =>
            {
                _widget.windPointController.windPreController.PlayTalk();
                ChineseCharacterUtility.Invoke(this.RefSObject, () =>
                {
                    _widget.windPointController.windPreController.PlayIdle();
                    _widget.windPointController.MoveToIdlePos(() =>
                    {
                        this._widget.BeginRookieGuidance();
                    });
                }, Audio.Voice.Play("z_0x98ce.seg/audio/voice/vxzfeng001.ogg").Length);
            }, 0.5f);
        }

        public override void Finish()
        {
            base.Finish();
            // The camera returns after the base finish logic has run.
            this.SendNotification("scenecameracmds_move_to_ori_point");
        }
        
        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            this.SendNotification("scenecameracmds_disable_prop_camera");
        }
    }
}
