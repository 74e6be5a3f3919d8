/*
 * Connects the compass window to notifications. On widget init it wraps the view's Compass object
 * in a hidden CompassControl, and each show-compass notice plays it with the notice's first
 * argument.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1d;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1c
{
    public class UI_Wnd_Compass0x4e1cMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_Compass0x4e1cMediator";
        private readonly UI_Wnd_Compass0x4e1cView _view;
        public CompassControl compass;

        public UI_Wnd_Compass0x4e1cMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_Compass0x4e1cView;
        }

        public override List<string> ListenNotices()
        {
            // Builds a new list on each call, holding only the compass notice.
            List<string> listenNoticeList = new List<string>();
            listenNoticeList.Add("interaction_0x4e1ccmds_show_compass");
            return listenNoticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interaction_0x4e1ccmds_show_compass":
                    // args[0] is unboxed as int, so senders must pass an int such as the block's
                    // 3, or this line throws. OnInitWidget must already have created compass.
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
