/*
 * Mediates a window of six circle-line images. On the z_0x51e0cmds_ciecle_line notice it hides one
 * image by index, or re-enables all of them for a negative index. OnInitData fills the image array
 * from the view, so it must run before any notice is handled.
 */
using ILRuntime.Redstone;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e0
{
    public class UI_Wnd_0X51e0LineMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_0X51e0LineMediator";

        private readonly UI_Wnd_0X51e0LineView _view;

        public Image[] circleLines;

        public UI_Wnd_0X51e0LineMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_0X51e0LineView;
        }

        public override List<string> ListenNotices()
        {
            List<string> noticeList = new List<string>();
            noticeList.Add("z_0x51e0cmds_ciecle_line");
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == "z_0x51e0cmds_ciecle_line")
            {
                RefreshShowLine((int)args[0]);
            }
        }

        /// <summary>
        /// Example: an index of 3 disables circleLines[3] and leaves the rest as they are; -1 (the
        /// default) re-enables all six; an index of 6 or more is outside the array.
        /// </summary>
        public void RefreshShowLine(int index = -1)
        {
            if (index >= 0)
            {
                circleLines[index].enabled = false;
            }
            else
            {
                for (int i = 0; i < circleLines.Length; i++)
                {
                    circleLines[i].enabled = true;
                }
            }
        }

        public override void OnInitData()
        {
            circleLines = new Image[6];
            // Needs CircleLines to have at least six children; a child without an Image component
            // leaves its slot null.
            for (int i = 0; i < 6; i++)
            {
                circleLines[i] = _view.CircleLines.transform.GetChild(i).GetComponent<Image>();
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
