/*
 * Sets up and starts an interaction step in which a sprite talks and a collect-and-hook game then
 * runs. The inherited setup hooks supply asset paths, build the interaction widget and the sprite
 * on it, send page-item settings and prepare audio, and InitInteraction builds the
 * CollectHookControl from the widget's hook data. StartInteraction opens the bubble window and
 * runs StartTalk, which shows the sprite, plays a voice line and hands the sprite and Finish to
 * the control. Midway through, StartTalk sends the show_frame notice; the bubble mediator answers
 * with show_frame_end, and this block copies that position into the control's framePos.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    using System.Collections;
    using System.Collections.Generic;
    using ILRuntime.Redstone;
    using XPI;
    using TMPro;
    using static XPI.Aud;
    using UnityEngine;
    using UnityEngine.UI;

    public class Interaction_0x4e86_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x4e86_Block";
        
        public LeSpriteForLeControl sprite;
        public CollectHookControl collectControl;

        public Interaction_0x4e86_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x4e86_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            // The base call comes first and its result is discarded; the notice is added to the
            // inherited _listenNotices list, and that same list is returned.
            _listenNotices.Add("interaction_0x4e86cmds_show_frame_end");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            if (name == "interaction_0x4e86cmds_show_frame_end")
            {
                // args[0] is the boxed world position sent by the bubble mediator, and unboxing it
                // needs an exact Vector3. StartTalk has already used collectControl before it
                // sends show_frame, so the field is set when this reply arrives.
                collectControl.framePos = (Vector3)args[0];
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4e86.seg/prefab/interaction_0x4e86.prefab";
            _bookPageTexturePath = "z_0x4e86.seg/texture/bookpage.png";
        }
        
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x4e86_Widget>(_interactionTrans);
            var pfWg = _interactionWidget as Interaction_0x4e86_Widget;
            // The sprite widget sits on the prefab's LeSprite object and is given the widget root
            // to search from. It stays hidden until StartTalk shows it.
            sprite = AddWidget<LeSpriteForLeControl>(pfWg.LeSprite.transform);
            sprite.FindOutside(pfWg.transform);
            sprite.InitSprite();
            sprite.Hide();
            pfWg.InitHookPoint();
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x4e86().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call so the audio type is already in place when
            // base.GetAudioReady runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e86.z_0x4e86_seg.audio);
            base.GetAudioReady();
        }
        
        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
            // Relies on InitWidget having created the widget, which supplies the hook transform
            // and both hide lists.
            var pfWg = _interactionWidget as Interaction_0x4e86_Widget;
            collectControl = AddWidget<CollectHookControl>(pfWg.FindHook.transform);
            collectControl.hookHideList = pfWg.hookHideList;
            collectControl.extraHide = pfWg.extraHide;
            collectControl.LoadCharacterEffect(_character);
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            AppCore.UI.ShowAsync(UIs.WndWantBubble0x4e86);
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            collectControl.MoveCamera();
            sprite.Show();
            yield return Coro.Wait(0.6f);
            sprite.PlayStandTalk();
            AppCore.Facade.SendNotification("interaction_0x4e86cmds_show_frame");
            // Waits exactly as long as the voice clip, so the sprite returns to idle when the line
            // ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e86.seg/audio/voice/vxzle004.ogg").Length);
            sprite.PlayStandIdle();
            yield return Coro.Wait(0.3f);
            StartInteractionGame();
        }

        private void StartInteractionGame()
        {
            collectControl.Init(sprite, Finish);
            collectControl.StartInteraction();
        }
    }
}
