/*
 * Skip window for the prefab at AB. It finds the button under SafeArea/_SkipBtn, keeps its Button
 * and RectTransform, and creates the UI_Frm_SkipMediator that drives it.
 */
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_SkipView : WindowView
    {
        public const string AB = "_com/prefab/ui_frm_skip.prefab";
        public GameObject SkipBtn { get; private set; }
        public Button SkipBtn_Button { get; private set; }
        public RectTransform SkipBtn_RectTransform { get; private set; }
        
        protected override void InitMediator()
        {
            UI_Frm_SkipMediator mediator = new UI_Frm_SkipMediator(this);
            PureMVCUtil.InitViewMediator(this,mediator);
        }

        protected override void InitFinder()
        {
            // The mediator moves this RectTransform and reads a SafeAreaAdaptiveContainer from the
            // button's parent, so the button must stay a direct child of that container.
            SkipBtn = BaseView.FindObject("SafeArea/_SkipBtn", transform);
            SkipBtn_Button = SkipBtn.GetComponent<Button>();
            SkipBtn_RectTransform = SkipBtn.GetComponent<RectTransform>();
        }
    }
}
