/*
 * Declares the word-step progress window. InitMediator pairs the window with its mediator through
 * PureMVCUtil. InitFinder caches the _Bar object, whose RectTransform becomes the parent of every
 * item widget. The mediator shows the bar only after the items are built.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_WordStepProgressBarView : WindowView
    {
        public new const string AB = "wordstepprogressbar.seg/prefab/ui_frm_wordstepprogressbar.prefab";

        public GameObject Bar { get; private set; }
        public Image Bar_Image { get; private set; }
        public RectTransform Bar_RectTransform { get; private set; }
        protected override void InitMediator()
        {
            var temp = new UI_Frm_WordStepProgressBarMediator(this);
            PureMVCUtil.InitViewMediator(this, temp);
        }

        protected override void InitFinder()
        {
            Bar = FindObject("_Bar", transform);
            Bar_Image = Bar.GetComponent<Image>();
            Bar_RectTransform = Bar.GetComponent<RectTransform>();
        }
    }
}
