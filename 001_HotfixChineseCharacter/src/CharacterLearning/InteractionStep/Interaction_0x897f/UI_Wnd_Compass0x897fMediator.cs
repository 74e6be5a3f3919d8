/*
 * Mediates the compass window: at widget init it creates a CompassControl on the view's Compass
 * object and hides it, then plays it when the show-compass notice arrives.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x897f
{
    public class UI_Wnd_Compass0x897fMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_Compass0x897fMediator";

        private readonly UI_Wnd_Compass0x897fView _view;

        public CompassControl compass;

        public UI_Wnd_Compass0x897fMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_Compass0x897fView;
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add("interaction_0x897fcmds_show_compass");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == "interaction_0x897fcmds_show_compass")
            {
                // args[0] must be a boxed int; the cast throws for any other type, and an empty
                // args throws too.
                compass.PlayCompass((int)args[0]);
            }
        }

        public override void OnInitData()
        {

        }

        public override void OnInitWidget()
        {
            compass = AddWidget<CompassControl>(_view.Compass.transform);
            // Stays hidden until the show-compass notice.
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
