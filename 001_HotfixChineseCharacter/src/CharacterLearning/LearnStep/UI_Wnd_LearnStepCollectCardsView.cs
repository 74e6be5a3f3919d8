/*
 * Window view for the collect-cards step. It locates the Bar and CardGroup objects in the prefab
 * loaded from AB and registers its mediator when initialised.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class UI_Wnd_LearnStepCollectCardsView : WindowView
    {
        public const string AB = "learnstepcollectcards.seg/prefab/ui_wnd_learnstepcollectcards.prefab";

        public GameObject Bar { get; private set; }

        public GameObject CardGroup { get; private set; }

        /// <summary>
        /// The mediator is created with this view and registered through PureMVCUtil.
        /// </summary>
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_LearnStepCollectCardsMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Bar = FindObject("Bar", transform);
            CardGroup = FindObject("CardGroup", transform);
        }
    }
}
