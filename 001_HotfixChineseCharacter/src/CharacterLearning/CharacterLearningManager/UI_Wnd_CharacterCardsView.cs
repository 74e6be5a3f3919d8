/*
 * View for the character cards. InitFinder caches the "CardParent" object, whose children are the
 * per-count card layouts, and InitMediator creates the mediator that fills and animates them.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Wnd_CharacterCardsView : WindowView
    {
        public const string AB = "_segment#characterlearningmanager/prefab/ui_wnd_charactercards.prefab";

        // CardParent (widget)
        public GameObject CardParent { get; private set; }
        
        protected override void InitMediator()
        {
            var uI_Wnd_CharacterCardsMediator = new UI_Wnd_CharacterCardsMediator(this);
            PureMVCUtil.InitViewMediator(this, uI_Wnd_CharacterCardsMediator);
        }

        protected override void InitFinder()
        {
            var tf = this.transform;
            // The mediator reads this object's children by index, so their order in the prefab
            // decides which layout is used for each character count.
            CardParent = BaseView.FindObject("CardParent", tf);
        }
    }
}
