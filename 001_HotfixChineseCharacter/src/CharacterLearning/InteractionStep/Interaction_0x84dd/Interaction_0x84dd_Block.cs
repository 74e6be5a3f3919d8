/*
 * Sets up the blue-spirit interaction: asset paths, its widget, page items and audio type. On
 * start it enables the prop camera and plays the opening. When the opening ends it builds the
 * cube-to-spirit stage from the pool, the spared spirit and the attacked spirits the opening
 * produced. It awaits that stage's Init, enables the upper UI camera and starts it. Screen-down
 * notices are forwarded to that stage as shots, and its finish callback disables the camera and
 * ends the block.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x84dd
{
    public class Interaction_0x84dd_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x84dd_Block";

        public BlueOpenningControl openning;
        public ChangeCubeBackToSpiritControl changeControl;

        private Interaction_0x84dd_Widget _interaction0X84ddWidget;

        public Interaction_0x84dd_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x84dd_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x84dd.seg/prefab/interaction_0x84dd.prefab";
            _bookPageTexturePath = "z_0x84dd.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // The widget is kept both as _interactionWidget for the base block's page items and as the typed
            // field used to reach its child objects.
            _interactionWidget = AddWidget<Interaction_0x84dd_Widget>(_interactionTrans);
            _interaction0X84ddWidget = _interactionWidget as Interaction_0x84dd_Widget;
        }

        /// <summary>
        /// Extends the base notice list instead of replacing it.
        /// </summary>
        public override List<string> ListenNotices()
        {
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
                    // changeControl stays null until the opening ends, so screen taps during the
                    // opening are ignored.
                    if (changeControl != null)
                    {
                        changeControl.OnShoot();
                    }
                    break;
                default:
                    break;
            }
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Pairs the layout dictionary with the widget's page items in one notification.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x84dd().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call so the type is already set when base.GetAudioReady
            // runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x84dd.z_0x84dd_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so it overrides whatever the base assigned.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            StartInteractionGame();
        }

        private void StartInteractionGame()
        {
            openning = AddWidget<BlueOpenningControl>(_interaction0X84ddWidget.Kai_chang_biao_yan.transform);
            // Must come before PlayOpenning, whose coroutine reads the spawn points found here.
            openning.FindOutside(_interaction0X84ddWidget.transform);
            openning.PlayOpenning(OnFinishOpen);
        }

        /// <summary>
        /// async void: nothing awaits this callback, so it checks Destroyed itself after the await.
        /// </summary>
        private async void OnFinishOpen()
        {
            changeControl = AddWidget<ChangeCubeBackToSpiritControl>(_interaction0X84ddWidget.Bian_la_jing_ling.transform);
            changeControl.FindOutside(_interaction0X84ddWidget.transform);
            // SuppressCancellationThrow turns cancellation into a normal return; the Destroyed
            // check below then stops any work on a torn-down block.
            await changeControl.Init(_character, openning.spiritPool, openning.leftSpirit, openning.spiritList, OnFinishGame).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            SendNotification("scenecameracmds_enable_up_ui_camera");
            changeControl.StartInteraction();
        }

        private void OnFinishGame()
        {
            SendNotification("scenecameracmds_disable_up_ui_camera");
            Finish();
        }
    }
}
