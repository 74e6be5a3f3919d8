/*
 * Connects the 0x624b interaction to the step lifecycle. InitWidget creates the widget and its
 * page-item settings, and InitPageItem announces both. InitInteraction keeps a typed reference to
 * the widget and hands it Finish as the completion callback, and StartInteraction starts play with
 * the current character. Option-item press and release notices are forwarded to that widget, so
 * InitInteraction must have run before they arrive. Finishing also closes the common option bar.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x624b
{
	public class Interaction_0x624b_Block : InteractionBaseBlock
    {
        /// <summary>
        /// Hides the base NAME constant so this block is registered under its own name.
        /// </summary>
        public new const string NAME = "Interaction_0x624b_Block";
        private PageItemInfo_0x624b _pageItemInfo_0x624b;
        /// <summary>
        /// Null until InitInteraction runs, and HandleNotices dereferences it.
        /// </summary>
        private Interaction_0x624b_Widget _theInteractionWidget;

        public Interaction_0x624b_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x624b_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// 观察者模式_接收通知
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            // Press and release of an option item in the shared option bar, handled in
            // HandleNotices.
            _listenNotices.Add("interactionstepcmds_down_common_option_item");
            _listenNotices.Add("interactionstepcmds_up_common_option_item");

            return _listenNotices;
        }

        /// <summary>
        /// 接收到通知处理
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "interactionstepcmds_down_common_option_item":
                    _theInteractionWidget.OnDown();
                    break;
                case "interactionstepcmds_up_common_option_item":
                    // The release notice must carry at least two arguments with a boxed int at
                    // position 1, the dropped option's index, or this cast throws; args[0] is not
                    // read.
                    int _index = (int)args[1];
                    _theInteractionWidget.OnDrop(_index);
                    break;
            }
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // The widget is stored in the base field _interactionWidget and cast to its real type in
            // InitInteraction.
            _interactionWidget = AddWidget<Interaction_0x624b_Widget>(_interactionTrans);
            _pageItemInfo_0x624b = new PageItemInfo_0x624b();
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the per-item show settings together with the widget's page items, so other
            // listeners can configure their appearance.
            SendNotification("interactionstepcmds_page_items_configuration_complete", _pageItemInfo_0x624b.pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            _theInteractionWidget = _interactionWidget as Interaction_0x624b_Widget;
            _theInteractionWidget.Init(Finish);
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            _theInteractionWidget.StartGame(_character);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x624b.z_0x624b_seg.audio);
            base.GetAudioReady();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // The option bar is closed only after the base finish logic has run.
            AppCore.UI.Close(UIs.WndCommonOptionBar);
        }
    }
}
