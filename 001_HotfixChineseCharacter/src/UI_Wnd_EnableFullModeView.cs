/*
 * Binds the enable-full-mode window prefab's CloseBtn and EnableBtn children and their Button
 * components, then creates its mediator and passes it to PureMVCUtil.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_EnableFullModeView : WindowView
    {
        public const string AB = "_com#accountcenter/prefab/ui_wnd_enablefullmode.prefab";

        public GameObject CloseBtn { get; private set; }
        public Button CloseBtn_Button { get; private set; }
        public GameObject EnableBtn { get; private set; }
        public Button EnableBtn_Button { get; private set; }


        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_EnableFullModeMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // Names are looked up under this view's transform and must match the prefab's
            // children.
            CloseBtn = FindObject("CloseBtn", transform);
            CloseBtn_Button = CloseBtn.GetComponent<Button>();
            EnableBtn = FindObject("EnableBtn", transform);
            EnableBtn_Button = EnableBtn.GetComponent<Button>();
        }
    }
}
