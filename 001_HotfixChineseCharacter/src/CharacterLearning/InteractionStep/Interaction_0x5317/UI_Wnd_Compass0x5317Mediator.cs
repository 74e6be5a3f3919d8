/*
 * Drives the compass window. OnInitWidget wraps the view's Compass object in a CompassControl and
 * hides it. When the "interaction_0x4e1ccmds_show_compass" notice arrives, the handler passes its
 * first argument, cast to int, to PlayCompass.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5317
{
    /// <summary>
    /// 指南针
    /// </summary>
    public class UI_Wnd_Compass0x5317Mediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_Compass0x5317Mediator";

        private readonly UI_Wnd_Compass0x5317View _view;
        public CompassControl compass;
        public UI_Wnd_Compass0x5317Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_Compass0x5317View;
        }

        public override List<string> ListenNotices()
        {
            List<string> noteList = new List<string>();
            noteList.Add("interaction_0x4e1ccmds_show_compass");
            return noteList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interaction_0x4e1ccmds_show_compass":
                    // args[0] must be a boxed int (the 0x5317 block sends 0), and compass must
                    // already have been created in OnInitWidget.
                    compass.PlayCompass((int)args[0]);
                    break;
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
