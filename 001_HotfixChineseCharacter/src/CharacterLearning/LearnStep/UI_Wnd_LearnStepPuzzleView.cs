/*
 * Window view for the puzzle step, loaded from the AB asset path. InitMediator creates and binds
 * its mediator, and InitFinder exposes the PuzzleBoard child, which the mediator passes to the
 * puzzle widget.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class UI_Wnd_LearnStepPuzzleView : WindowView
    {
        public new const string AB = "learnsteppuzzle.seg/prefab/ui_wnd_learnsteppuzzle.prefab";

        public Transform PuzzleBoard { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_LearnStepPuzzleMediator mediator = new UI_Wnd_LearnStepPuzzleMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The PuzzleBoard child must exist under the window root, or the .transform access
            // fails.
            PuzzleBoard = BaseView.FindObject("PuzzleBoard", transform).transform;
        }
    }
}
