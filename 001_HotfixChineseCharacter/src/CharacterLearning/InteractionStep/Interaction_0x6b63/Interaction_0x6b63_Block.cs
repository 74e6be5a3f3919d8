/*
 * Runs one character-learning interaction step around Interaction_0x6b63_Widget. InitWidget opens
 * the step's window and progress bar, creates the widget and gives it the character.
 * StartInteraction enables two scene cameras and starts an intro coroutine that prepares the game,
 * plays a voice line and then starts the game. The widget's finishAction brings control back to
 * EndTalk, which plays the ending, undoes the camera and window setup, and calls Finish.
 * ForceFinish does the same teardown but skips the ending.
 */
using System.Collections;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6b63;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6b63
{
    public class Interaction_0x6b63_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x6b63_Block";

        private Interaction_0x6b63_Widget _interaction;

        public Interaction_0x6b63_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x6b63_Block(string mediatorName, BaseView view)
            : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            // Both paths point into the same z_0x6b63.seg asset segment that the audio, UI and
            // progress-bar icon below also use.
            _interactionPrefabPath = "z_0x6b63.seg/prefab/interaction_0x6b63.prefab";
            _bookPageTexturePath = "z_0x6b63.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            AppCore.UI.Show(UIs.Wnd0x6b63);
            // The progress-bar window is opened before the notifications that place it at (-725,
            // 70, 0) and choose its icon and trail effect. ZhengUIControl sends the same trail
            // effect type when a photo reaches the bar.
            AppCore.UI.Show(UIs.WndPartitionProgressBar);
            SendNotification("interactionstepcmds_init_progress_bar", new Vector3(-725, 70, 0), "z_0x6b63.seg/texture/汉字正.png");
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect",
                ProgressBarReactionEffectType.通用UI拖尾反馈01);
            // _interaction is the same object as _interactionWidget cast to the concrete type; later calls go
            // through it and assume the cast did not yield null.
            _interactionWidget = AddWidget<Interaction_0x6b63_Widget>(_interactionTrans);
            _interaction = _interactionWidget as Interaction_0x6b63_Widget;
            // The same _character is passed again to StartGame once the intro finishes.
            _interaction.SetWord(_character);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends a fresh PageItemInfo_0x6b63 dictionary together with the widget's own page
            // items, after the base setup has run.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x6b63().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // The type is assigned before the base call, so base.GetAudioReady already sees this
            // step's audio type.
            _audioType = typeof(z_0x6b63_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so this step's false overrides whatever
            // base.InitInteraction leaves there.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");
            // Both cameras enabled here are disabled again in EndTalk and in ForceFinish.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            _interaction.InitGame();
            yield return Coro.Wait(1.2f);
            // The wait is the clip length, so the game starts after a 1.2 s pause plus the full
            // voice line, e.g. 1.2 + 3.0 = 4.2 s for a 3-second clip.
            yield return Coro.Wait(Audio.Voice.Play("z_0x6b63.seg/audio/voice/vxzzheng004.ogg", false).Length);
            StartInteractionGame();
        }

        private void StartInteractionGame()
        {
            // The callback is assigned before StartGame, so the game's end is guaranteed to reach
            // OnFinishGame.
            _interaction.finishAction = OnFinishGame;
            _interaction.StartGame(_character);
        }

        private void OnFinishGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            _interaction.ShowHappy();
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            // Waits 0.5 s beyond the voice clip, then a further 0.8 s after hiding the widget's
            // children.
            yield return Coro.Wait(Audio.Voice.Play("z_0x6b63.seg/audio/voice/vxzzheng003.ogg", false).Length + 0.5f);
            _interaction.HideAllChild();
            yield return Coro.Wait(0.8f);


            // Undoes StartInteraction and InitWidget, and calls Finish only after everything is
            // closed.
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.UI.Close(UIs.WndPartitionProgressBar);
            AppCore.UI.Close(UIs.Wnd0x6b63);
            Finish();
        }

        public override void ForceFinish()
        {
            // Unlike EndTalk, this skips the happy animation, the finish effect and the voice
            // line, and does not call Finish here.
            base.ForceFinish();
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.UI.Close(UIs.WndPartitionProgressBar);
            AppCore.UI.Close(UIs.Wnd0x6b63);
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }

        public override List<string> ListenNotices()
        {
            // The base call fills _listenNotices and this step adds one notice to it. The base
            // return value is not used.
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "screendowncmds_down_screen_event_triggered":
                    // Relies on InitWidget having already set _interaction.
                    _interaction.TVScreenDown();
                    break;
            }
        }
    }
}
