/*
 * Connects the cake-decorating window to its game widget. OnInitWidget builds cake, DiDa, step-one
 * and step-two widgets from the view's data[0] transform and its CreamGun and Decorations objects.
 * Step one ends by calling step two's ShowDecorations, and step two ends by calling Finish. When
 * the start notice arrives, the mediator stores the DecorationCakeGameWidget from args[0] and
 * starts step one. Finish passes completion on to that stored widget.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    using PureMVC.Interfaces;
    using PureMVC.Patterns.Mediator;
    using System.Collections.Generic;
    using UnityEngine.UI;
    public class UI_Wnd_DecorationCakeGameMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_DecorationCakeGameMediator";

        private readonly UI_Wnd_DecorationCakeGameView _view;

        private DC_StepOneWidget _stepOneWidget = null;
        private DC_StepTwoWidget _stepTwoWidget = null;

        private DecorationCakeGameWidget _decorationCakeGameWidget;

        public UI_Wnd_DecorationCakeGameMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // viewComponent must be a UI_Wnd_DecorationCakeGameView, because the as cast otherwise
            // leaves _view null.
            _view = viewComponent as UI_Wnd_DecorationCakeGameView;
        }

        public override List<string> ListenNotices()
        {
            List<string> noticeList = new List<string>();
            noticeList.Add("decorationcakegameblock_start_game");
            return noticeList;
        }

        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case "decorationcakegameblock_start_game":
                    // args[0] must be a DecorationCakeGameWidget, or the cast throws.
                    StartGame((DecorationCakeGameWidget)args[0]);
                    break;
                default:
                    break;
            }
        }

        public override void OnInitData()
        {
            
        }

        public override void OnInitWidget()
        {
            Init();
        }

        protected override void OnRegistered()
        {
            
        }

        protected override void OnRemoved()
        {
        }

        private void Init()
        {
            // data[0] must be a Transform that holds GameMgr and EffectPlayer children.
            var unityRoot = ((UnityEngine.Transform)_view.data[0]).Find("GameMgr");
            var effectPlayer = ((UnityEngine.Transform)_view.data[0]).Find("EffectPlayer").GetComponent<App.Main.Effects.EffectPlayer>();
            var cakeWidget = AddWidget<DC_CakeWidget>(unityRoot.Find("蛋糕"));
            var diDaWidget = AddWidget<DC_DiDaWidget>(unityRoot.Find("太一_NOani_0"));
            _stepOneWidget = AddWidget<DC_StepOneWidget>(_view.CreamGun.transform);
            _stepTwoWidget = AddWidget<DC_StepTwoWidget>(_view.Decorations.transform);
            // Step two is created first because step one receives its ShowDecorations as the
            // callback that runs when step one completes.
            _stepOneWidget.Init(unityRoot, effectPlayer, diDaWidget, cakeWidget, _stepTwoWidget.ShowDecorations);
            // Passing Finish means the last step reports completion back through this mediator.
            _stepTwoWidget.Init(effectPlayer, diDaWidget, cakeWidget, Finish);
        }

        private void StartGame(DecorationCakeGameWidget decorationCakeGameWidget)
        {
            _decorationCakeGameWidget = decorationCakeGameWidget;
            // If the notice arrives before OnInitWidget, step one is null and nothing starts, but
            // the game widget is still stored.
            _stepOneWidget?.StartGame();
        }

        public void Finish()
        {
            // Does nothing if the start notice never arrived.
            _decorationCakeGameWidget?.Finish();
        }
    }
}
