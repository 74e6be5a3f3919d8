/*
 * Mediates the compass window: OnInitWidget wraps the view's Compass in a CompassControl and hides
 * it. It listens only for SHOW_COMPASS and passes the notice's first argument, as an int, to
 * PlayCompass.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5357
{
    public class UI_Wnd_Compass0x5357Mediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_Compass0x5357Mediator";

        private readonly UI_Wnd_Compass0x5357View _view;

        public CompassControl compass;

        public UI_Wnd_Compass0x5357Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            // Null if the view component is of another type; OnInitWidget would then throw when it
            // reads Compass.
            _view = viewComponent as UI_Wnd_Compass0x5357View;
        }

        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string> {Interaction_0x5357Cmds.SHOW_COMPASS};
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == Interaction_0x5357Cmds.SHOW_COMPASS)
            {
                // args[0] must be a boxed int, otherwise the unboxing cast throws; the 0x5357
                // block sends 1.
                compass.PlayCompass((int)args[0]);
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
            compass = AddWidget<CompassControl>(_view.Compass.transform);
            compass.Hide();
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
