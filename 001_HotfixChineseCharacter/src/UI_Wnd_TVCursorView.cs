/*
 * Window view for the TV cursor: it creates and registers its mediator, and finds the child named
 * "Cursor", which the mediator hands to the remote-control system and rotates.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_TVCursorView : WindowView
    {
        public GameObject CursorObject { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_TVCursorMediator mediator = new UI_Wnd_TVCursorMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            this.CursorObject = FindObject("Cursor", transform);
        }
    }
}
