/*
 * Provides the assemble-rail window's view. InitMediator creates the mediator and binds it to this
 * view. InitFinder looks up the window's children by path. Rails sits under Option, so sliding
 * Option moves every part option with it.
 */
using PureMVC.Interfaces;
using UnityEngine;
using App.Main;
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public class UI_Wnd_AssembleRailView : WindowView
    {
        public const string AB = "p_002.seg/prefab/ui/ui_wnd_assemblerail.prefab";

        public GameObject RailDotLine { get; private set; }
        public GameObject Option { get; private set; }
        public RectTransform Option_RectTrasform { get; private set; }
        public GameObject Rails { get; private set; }

        public GameObject SafeArea { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_AssembleRailMediator mediator = new UI_Wnd_AssembleRailMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            RailDotLine = BaseView.FindObject("RailDotLine", transform);
            SafeArea = BaseView.FindObject("SafeArea", transform);
            Option = BaseView.FindObject("SafeArea/Option", transform);
            Option_RectTrasform = Option.GetComponent<RectTransform>();
            Rails = BaseView.FindObject("SafeArea/Option/Rails", transform);
        }
    }
}
