/*
 * Mediator for the 0x6b63 window. When it is registered, it creates a ZhengUIControl over the
 * view. It hands that control to any Interaction_0x6b63_Widget that sends SET_UICAONTROL with
 * itself as the first argument.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6b63
{
    public class UI_Wnd_0x6b63Mediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_0x6b63Mediator";

        private readonly UI_Wnd_0x6b63View _view;
        private ZhengUIControl _zhengUIControl;

        public UI_Wnd_0x6b63Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            // An as-cast, so _view is null if the component is some other type.
            _view = viewComponent as UI_Wnd_0x6b63View;
        }

        public override List<string> ListenNotices()
        {
            var result = new List<string>();
            result.Add(Z_0x6b63Cmds.SET_UICAONTROL);

            return result;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case Z_0x6b63Cmds.SET_UICAONTROL:
                    ((Interaction_0x6b63_Widget)args[0]).zhengUIControl = _zhengUIControl;
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            _zhengUIControl = AddWidget<ZhengUIControl>(_view.transform);
            // SetData needs the view's finder properties to be filled, since it reads them
            // straight away.
            _zhengUIControl.SetData(_view);
        }

        protected override void OnRemoved()
        {
        }
    }
}
