/*
 * Mediator for the window. OnRegistered wraps the view's three bubble objects as PieceThinkBoxItem
 * widgets. It then answers GET_THINK_BOX notices by giving the requesting caterpillar item one of
 * those bubbles.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7247
{
    public class UI_Wnd_0x7247Mediator : ViewMediator
    {
        // Generate Date:2023/11/4
        public new const string NAME = "UI_Wnd_0x7247Mediator";

        private readonly UI_Wnd_0x7247View _view;

        private PieceThinkBoxItem _pieceThinkBoxItem;

        private PieceThinkBoxItem _pieceThinkBoxItem1;

        private PieceThinkBoxItem _pieceThinkBoxItem2;

        public UI_Wnd_0x7247Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_0x7247View;
        }

        /// <summary>
        /// This is the only notice the mediator subscribes to.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                Z_0x7247Cmds.GET_THINK_BOX
            };
        }

        public override void HandleNotices(string name, params object[] args)
        {
            if (name == Z_0x7247Cmds.GET_THINK_BOX)
            {
                // args must hold an int index first and a PieceCaterpillarItem second, or the
                // casts throw. For example, index 2 assigns _pieceThinkBoxItem1.
                int index = (int)args[0];
                PieceCaterpillarItem item = (PieceCaterpillarItem)args[1];

                switch (index)
                {
                    case 1:
                        item.thinkBoxItem = _pieceThinkBoxItem;
                        break;

                    case 2:
                        item.thinkBoxItem = _pieceThinkBoxItem1;
                        break;

                    case 3:
                        item.thinkBoxItem = _pieceThinkBoxItem2;
                        break;

                    // Any index other than 1 to 3 leaves the item's existing bubble unchanged.
                    default:
                        break;
                }

            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        /// <summary>
        /// The bubble fields stay null until this runs, so a notice handled earlier would hand out
        /// null.
        /// </summary>
        protected override void OnRegistered()
        {
            _pieceThinkBoxItem = this.AddWidget<PieceThinkBoxItem>(_view.ThinkBox.transform);
            _pieceThinkBoxItem1 = this.AddWidget<PieceThinkBoxItem>(_view.ThinkBox1.transform);
            _pieceThinkBoxItem2 = this.AddWidget<PieceThinkBoxItem>(_view.ThinkBox2.transform);
        }

        protected override void OnRemoved()
        {
        }
    }
}
