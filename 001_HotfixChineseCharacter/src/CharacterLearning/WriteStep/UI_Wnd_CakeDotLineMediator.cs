/*
 * Mediates the dotted-line window: on registration it activates the line but hides it by scaling
 * it to zero, then reacts to two notices, one swapping the line's sprite and one showing or hiding
 * it. The view passed to the constructor supplies the line object and its Image.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class UI_Wnd_CakeDotLineMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_CakeDotLineMediator";
        private readonly UI_Wnd_CakeDotLineView _view;


        public UI_Wnd_CakeDotLineMediator(System.Object viewComponent) : base(NAME, viewComponent)
        {
            // The view's own InitMediator passes itself here, so this cast gets a
            // UI_Wnd_CakeDotLineView when built through it.
            _view = viewComponent as UI_Wnd_CakeDotLineView;
        }


        protected override void OnRegistered()
        {
            // The line stays active and is hidden by zero scale, so showing and hiding later is
            // done by changing scale alone.
            _view.DotLine.SetActive(true);
            _view.DotLine.transform.localScale = Vector3.zero;
        }

        protected override void OnRemoved()
        {
        }


        public override List<string> ListenNotices()
        {
            var ls = new List<string>();
            ls.Add("w_makecakecmds_set_dot_line");
            ls.Add("w_makecakecmds_is_show_dot_line");

            return ls;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "w_makecakecmds_set_dot_line":
                    // args[0] must be a Sprite; the cast throws otherwise.
                    _view.DotLine_Image.sprite = (Sprite)args[0];
                    break;
                case "w_makecakecmds_is_show_dot_line":
                    // args[0] is a bool: true restores unit scale, false collapses the line back
                    // to zero.
                    if ((bool)args[0])
                    {
                        _view.DotLine.transform.localScale = Vector3.one;
                    }
                    else
                    {
                        _view.DotLine.transform.localScale = Vector3.zero;
                    }
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }
    }
}
