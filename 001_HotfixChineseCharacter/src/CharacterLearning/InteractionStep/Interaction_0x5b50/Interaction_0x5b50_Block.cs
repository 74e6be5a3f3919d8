/*
 * Runs one character-learning interaction step as a mediator around Interaction_0x5b50_Widget.
 * Setup sets the prefab and texture paths, creates the widget, shows the screen-down and progress
 * UIs, configures the progress bar from the widget's targetCount and registers for screen-down
 * input. Those input notices are then forwarded to the widget's OnTouch. StartInteraction enables
 * the prop and up-UI cameras and runs a coroutine: after a 1.2s pause the sprite talks for the
 * length of a voice clip, then the game starts. Both the game's completion callback and
 * ForceFinish disable the same cameras and close the same two UIs, and only the completion path
 * calls Finish.
 */
using System.Collections.Generic;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5b50.z_0x5b50_seg;
using XPI;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b50
{
    public class Interaction_0x5b50_Block : InteractionBaseBlock
    {
        /// <summary> 组件名 </summary>
        public new const string NAME = "Interaction_0x5b50_Block";

        /// <summary> 交互 </summary>
        private Interaction_0x5b50_Widget _interaction;

        public Interaction_0x5b50_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5b50_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Appends to the shared _listenNotices list after the base fills it, then returns that
        /// same list.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();

            _listenNotices.Add("screendowncmds_down_screen_event_2d_triggered");
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");

            return _listenNotices;
        }

        /// <summary>
        /// Both the 2D and the non-2D screen-down notices lead to the same handler. This relies on
        /// _interaction having been assigned in InitWidget before any touch arrives.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);

            switch (name)
            {
                case "screendowncmds_down_screen_event_2d_triggered":
                case "screendowncmds_down_screen_event_triggered":
                {
                    _interaction.OnTouch();
                    break;
                }
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5b50.seg/prefab/interaction_0x5b50.prefab";
            _bookPageTexturePath = "z_0x5b50.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            // The widget is stored both in the base's _interactionWidget and as a typed reference,
            // which the step-specific calls such as OnTouch and SetWord need.
            _interactionWidget = AddWidget<Interaction_0x5b50_Widget>(_interactionTrans);
            _interaction = _interactionWidget as Interaction_0x5b50_Widget;

            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            AppCore.UI.Show(UIs.WndPartitionProgressBar);
            // Passes the widget's targetCount as the bar's step count. The widget therefore has to
            // exist before this call.
            SendNotification("interactionstepcmds_init_progress_bar", new Vector3(0f, 300f, 0f),
                "z_0x5b50.seg/texture/汉字子.png", _interaction.targetCount, false, 0.8f);
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect",
                ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            // Registers for the screen-down events whose notices HandleNotices forwards.
            SendNotification("screendowncmds_register_down_screen_event");

            _interaction.SetWord(_character);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();

            // Hands the base-configured page items and their per-index display settings to the
            // page system.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x5b50().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before the base call so that the base prepares this step's audio resources.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5b50.z_0x5b50_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();

            // Assigned after the base call, so it overrides whatever the base set for this flag.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();

            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");

            // The coroutine runs on RefSObject, so its lifetime is tied to that object.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        System.Collections.IEnumerator StartTalk()
        {
            // The two waits of 0.6s give a 1.2s pause before the sprite starts talking.
            yield return ILRuntime.Redstone.Coro.Wait(0.6f);
            yield return ILRuntime.Redstone.Coro.Wait(0.6f);
            _interaction.sprite.PlayHookTalk();
            // Waits for the clip's Length, so the talk animation lasts exactly as long as the
            // voice.
            yield return ILRuntime.Redstone.Coro.Wait(Audio.Voice
                .Play("z_0x5b50.seg/audio/voice/vxzzi002.ogg").Length);
            _interaction.sprite.PlayHookIdle();
            yield return ILRuntime.Redstone.Coro.Wait(0.3f);

            StartInteractionGame();
        }

        void StartInteractionGame()
        {
            // This callback is the normal exit path. It undoes the camera and UI setup and then
            // calls Finish.
            _interaction.InitTwo(() =>
            {
                AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
                AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
                AppCore.UI.Close(UIs.WndPartitionProgressBar);
                AppCore.UI.Close(UIs.FrmScreenDownCheck);
                Finish();
            }, _character);
            // Called after InitTwo, so the completion callback is in place before play begins.
            _interaction.StartInteraction();
        }

        public override void ForceFinish()
        {
            // Repeats the cleanup of the normal exit without calling Finish.
            base.ForceFinish();

            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.UI.Close(UIs.WndPartitionProgressBar);
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
        }
    }
}
