/*
 * Runs one character-learning interaction step. It sets the prefab, book-page texture and audio
 * sources, builds the step widget with a FixJiSpriteControl on it, and forwards five interaction
 * notices to that control. StartInteraction launches StartTalk, which plays the intro and then
 * starts the game with OnFinishGame as its callback. When the game ends, EndTalk plays the closing
 * sequence and calls Finish, and CommonFinish then turns off the prop camera.
 */
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df1
{
    public class Interaction_0x5df1_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5df1_Block";

        public Interaction_0x5df1_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5df1_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Assigned in InitWidget. Every notice case and both coroutines call through it, so
        /// InitWidget must run before any of them.
        /// </summary>
        public FixJiSpriteControl interaction;

        public override List<string> ListenNotices()
        {
            // The base call comes first. These five names are then appended to the same
            // _listenNotices list that is returned, so the base step's notices stay subscribed.
            base.ListenNotices();
            _listenNotices.Add("interactionstepcmds_down_common_option_item");
            _listenNotices.Add("interactionstepcmds_up_common_option_item");
            _listenNotices.Add("interactionstepcmds_manual_option_back");
            _listenNotices.Add("interactionstepcmds_common_option_hinted");
            _listenNotices.Add("interactionstepcmds_shake_common_option_end");

            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);

            switch (name)
            {
                case "interactionstepcmds_down_common_option_item":
                    interaction.OnDown();
                    break;
                case "interactionstepcmds_up_common_option_item":
                    interaction.OnUp();
                    break;
                case "interactionstepcmds_manual_option_back":
                    // This notice carries its option index at args[1], while the shake-end notice
                    // reads args[0]. The element must be a boxed int, or the cast throws.
                    interaction.OnHit((int)args[1]);
                    break;
                case "interactionstepcmds_common_option_hinted":
                    interaction.AudioHint();
                    break;
                case "interactionstepcmds_shake_common_option_end":
                    interaction.HideWrongOption((int)args[0]);
                    break;
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5df1.seg/prefab/interaction_0x5df1.prefab";
            _bookPageTexturePath = "z_0x5df1.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // The widget is added on _interactionTrans and cast back so that its FixCharacter and
            // Sprite0 to Sprite2 references can be read.
            _interactionWidget = this.AddWidget<Interaction_0x5df1_Widget>(_interactionTrans);
            var widget = _interactionWidget as Interaction_0x5df1_Widget;

            interaction = this.AddWidget<FixJiSpriteControl>(widget.FixCharacter.transform);
            interaction.LoadOptions();

            interaction.InitSprites(new Transform[] { widget.Sprite0.transform, widget.Sprite1.transform, widget.Sprite2.transform });

        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            //配置特殊展示的pageItem
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5df1().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before the base call so that the base audio preparation uses this step's audio
            // type.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5df1.z_0x5df1_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            
            // Set after the base call so that this value is the one that stays.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            // The camera move is given 0.7 and the coroutine waits 0.9 before loading the next
            // options, which leaves a short gap after the move.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", interaction.CamreaPoint, 0.7f);
            yield return Coro.Wait(0.9f);

            interaction.LoadOptions3();

            var sprite = interaction.GetTalkSprite();
            sprite.PlayTalkLieDown();
            // Waiting for the clip's Length keeps the lie-down talk animation running exactly as
            // long as the voice.
            yield return Coro.Wait(Audio.Voice.Play("z_0x5df1.seg/audio/voice/vxzji004.ogg").Length);
            sprite.PlayIdleLieDown();
            interaction.LoadCharacterEffect(_character);
            yield return Coro.Wait(0.3f);

            StartInteractionGame();
        }

        private void StartInteractionGame()
        {
            SendNotification("scenecameracmds_enable_prop_camera");
            // Init registers OnFinishGame before StartInteraction begins play, so the finish
            // callback is already in place.
            interaction.Init(OnFinishGame);
            interaction.StartInteraction();
        }

        private void OnFinishGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            // The waits after the success sound add up to 0.8 + 0.66 + 1.34 = 2.8 before the
            // closing voice starts.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point", 0.7f);

            Audio.Sound.Play("z_0x5df1.seg/audio/sound/sfxcgxzji13303.ogg");
            yield return Coro.Wait(0.8f);
            interaction.AllSpriteUp();
            yield return Coro.Wait(0.66f);
            interaction.AllSpriteGood();
            yield return Coro.Wait(1.34f);

            var sprite = interaction.GetTalkSprite();
            sprite.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x5df1.seg/audio/voice/vxzji003.ogg").Length);
            sprite.PlayIdle();

            // The finish effect is shown while the sprites are still visible. They hide 0.3 later,
            // and Finish follows after another 0.8.
            SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(0.3f);
            interaction.AllSpriteHide();
            yield return Coro.Wait(0.8f);

            Finish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();

            // Turns off the prop camera that StartInteractionGame turned on.
            SendNotification("scenecameracmds_disable_prop_camera");
        }

    }
}
