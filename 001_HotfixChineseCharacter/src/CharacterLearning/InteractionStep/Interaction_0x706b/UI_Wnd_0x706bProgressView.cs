/*
 * Holds the UI references for the fire progress window, whose prefab path is AB, and creates the
 * mediator that drives them.
 */
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x706b
{
    public class UI_Wnd_0x706bProgressView : WindowView
    {
        public const string AB = "z_0x706b.seg/prefab/ui_wnd_0x706bprogress.prefab";

        public GameObject FireBarTrans { get; private set; }
        public RectTransform FireBarTrans_RectTransform { get; private set; }
        public GameObject BarRectTrans { get; private set; }
        public Image BarRectTrans_Image { get; private set; }
        public RectTransform BarRectTrans_RectTransform { get; private set; }
        public GameObject FirMarkPoint { get; private set; }
        public Image FirMarkPoint_Image { get; private set; }
        public RectTransform FirMarkPoint_RectTransform { get; private set; }

        protected override void InitMediator()
        {
            // The mediator casts its view component with as, so it must receive this instance to
            // reach the bar and the mark point.
            UI_Wnd_0x706bProgressMediator mediator = new UI_Wnd_0x706bProgressMediator(this);
             PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // Paths are relative to the window root and follow the prefab's hierarchy.
            // BarRectTrans sits under 遮罩 inside FireBarTrans and is what the mediator moves to
            // show progress.
            FireBarTrans = FindObject("FireBarTrans", transform);
            FireBarTrans_RectTransform = FireBarTrans.GetComponent<RectTransform>();
            BarRectTrans = FindObject("FireBarTrans/遮罩/BarRectTrans", transform);
            BarRectTrans_Image = BarRectTrans.GetComponent<Image>();
            BarRectTrans_RectTransform = BarRectTrans.GetComponent<RectTransform>();
            FirMarkPoint = FindObject("FireBarTrans/FirMarkPoint", transform);
            FirMarkPoint_Image = FirMarkPoint.GetComponent<Image>();
            FirMarkPoint_RectTransform = FirMarkPoint.GetComponent<RectTransform>();
        }
    }
}
