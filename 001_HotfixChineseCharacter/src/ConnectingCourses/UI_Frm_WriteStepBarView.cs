/*
 * Finds the Bar child and its RectTransform, which the step-bar mediator positions, slides and
 * fills with step widgets, and creates that mediator in InitMediator.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Frm_WriteStepBarView : WindowView
    {
        /// <summary>
        /// Asset path of the prefab this view is built from.
        /// </summary>
        public const string AB = "connectingcourseswrite.seg/prefab/ui_frm_writestepbar.prefab";
        
        public GameObject Bar { get; private set; }
        
        public RectTransform Bar_RectTransform { get; private set; }

        protected override void InitMediator()
        {
            UI_Frm_WriteStepBarMediator mediator = new UI_Frm_WriteStepBarMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Bar = BaseView.FindObject("Bar", transform);
            Bar_RectTransform = Bar.GetComponent<RectTransform>();
        }
    }
}
