/*
 * Drives three bone-following UI parts in the 5988 window. OnInitData takes the first three
 * children of the view's Parent object, wraps each in an UpdateUIPosByRoleBone widget, and gives
 * each the Transform passed in as the window's first data item. Notices then change one part at a
 * time by index, through alpha or active state, or hide all three when confirm is clicked. The
 * array only exists after OnInitData, so it has to run before any of these notices is handled.
 */
using System.Collections.Generic;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5988.z_0x5988_seg;
using PureMVC.Patterns.Mediator;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5988
{
    /// <summary>
    /// Wnd_UIPart5988 的UI处理类
    /// </summary>
    public class UI_Wnd_UIPart5988Mediator : ViewMediator
    {
        public const string NAME = nameof(UI_Wnd_UIPart5988Mediator);
        private readonly UI_Wnd_UIPart5988View _view;
        
        private UpdateUIPosByRoleBone[] _updateUIPosByRoleBones;

        public UI_Wnd_UIPart5988Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_UIPart5988View;
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add("interaction_0x5988cmds_show_u_i_part");
            notices.Add("interaction_0x5988cmds_active_parts");
            notices.Add("interactionstepcmds_confirm_button_clicked");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interaction_0x5988cmds_show_u_i_part":
                    // args[0] is the part index, 0 to 2; any other value indexes past the
                    // three-slot array. args[1] is passed to SetAlphaValue unchanged.
                    _updateUIPosByRoleBones[(int) args[0]].SetAlphaValue((bool) args[1]);
                    break;
                case "interaction_0x5988cmds_active_parts":
                    // Unlike the notice above, this turns the part's whole GameObject on or off
                    // instead of changing its alpha.
                    _updateUIPosByRoleBones[(int) args[0]].gameObject.SetActive((bool) args[1]);
                    break;
                case "interactionstepcmds_confirm_button_clicked":
                    // Confirm hides all three parts at once.
                    for (int i = 0; i < _updateUIPosByRoleBones.Length; i++)
                    {
                        _updateUIPosByRoleBones[i].gameObject.SetActive(false);
                    }
                    break;
            }
        }

        public override void OnInitData()
        {
            // The count is fixed at three, so Parent must have at least three children. GetChild
            // throws otherwise.
            _updateUIPosByRoleBones = new UpdateUIPosByRoleBone[3];
            for (var i = 0; i < 3; i++)
            {
                _updateUIPosByRoleBones[i] = AddWidget<UpdateUIPosByRoleBone>(_view.Parent.transform.GetChild(i));
                // _view.data[0] has to be a Transform; the cast throws for any other type.
                _updateUIPosByRoleBones[i].Init((Transform)_view.data[0]);
            }
        }

        public override void OnInitWidget()
        {
            
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
