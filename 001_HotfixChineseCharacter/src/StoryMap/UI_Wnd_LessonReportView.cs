/*
 * Window view for the lesson report. InitFinder looks up the prefab's children by path and exposes
 * them as properties for the mediator. InitMediator builds the mediator, hands it the share button
 * widget and registers it. Because InitMediator reads ReportObj, InitFinder must have run before
 * it.
 */
using UnityEngine;
using static Hotfix.AppCore;
using Babybus.Uno;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using JetBrains.Annotations;
using ILRuntime.Redstone;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_LessonReportView : WindowView
    {
        /// <summary>
        /// Asset path of the window prefab.
        /// </summary>
        public const string AB = "storymapuiaddition.seg/prefab/ui_wnd_lessonreport.prefab";
        
        protected override void InitMediator()
        {
            UI_Wnd_LessonReportMediator mediator = new UI_Wnd_LessonReportMediator(this);
            // The widget is added through the mediator, so the mediator owns it even though the
            // view keeps the reference.
            ShareButtonWidget = mediator.AddWidget<ShareButtonWidget>(FindObject("SafeArea/ShareButton/ShareButton", ReportObj.transform).transform);
                                        
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            NoReportObj = FindObject("没有报告", transform);
            // The report root holds the ScrollRect. The mediator toggles that component to turn
            // scrolling on or off.
            ReportObj = FindObject("有报告/有报告", transform);
            ScrollContent = ReportObj.GetComponent<ScrollRect>();
            // The network-failure panel is a sibling of the report root, so hiding the report
            // leaves it visible.
            NoWifiObj = FindObject("有报告/无报告", transform);
            ContentTransform = FindObject("有报告/有报告/Content", transform).GetComponent<RectTransform>();
            // The three count texts and the detail area are found relative to ContentTransform.
            WordSumText = FindObject("学习汉字/Num", ContentTransform).GetComponent<TMPro.TMP_Text>();
            ReadingText = FindObject("跟读次数/Num", ContentTransform).GetComponent<TMPro.TMP_Text>();
            ExerciseText = FindObject("练习次数/Num", ContentTransform).GetComponent<TMPro.TMP_Text>();
            DetailTran = FindObject("详细情况", ContentTransform).GetComponent<RectTransform>();
            ReadingObj = FindObject("跟读情况", DetailTran);
            WritingObj = FindObject("书写情况", DetailTran);

            // The share objects live under ReportObj, so they hide along with the report.
            SafeArea = FindObject("SafeArea", ReportObj.transform);
            ShareButton = FindObject("SafeArea/ShareButton", ReportObj.transform);
            ShareButton_Button = ShareButton.GetComponent<Button>();
            ShareHint = FindObject("SafeArea/ShareHint", ReportObj.transform);
            ShareHint_Image = ShareHint.GetComponent<Image>();
            Text_TextMeshProUGUI = FindObject("SafeArea/ShareHint/Text", ReportObj.transform).GetComponent<TMPro.TextMeshProUGUI>();
        }

        public GameObject NoReportObj { get; private set; }

        public GameObject ReportObj { get; private set; }

        public ScrollRect ScrollContent { get; private set; }

        public GameObject NoWifiObj { get; private set; }

        public RectTransform ContentTransform { get; private set; }

        public TMPro.TMP_Text WordSumText { get; private set; }

        public TMPro.TMP_Text ReadingText { get; private set; }

        public TMPro.TMP_Text ExerciseText { get; private set; }

        public RectTransform DetailTran { get; private set; }

        public GameObject ReadingObj { get; private set; }

        public GameObject WritingObj { get; private set; }

        public GameObject SafeArea { get; private set; }

        public GameObject ShareButton { get; private set; }

        public Button ShareButton_Button { get; private set; }

        public ShareButtonWidget ShareButtonWidget { get; private set; }

        public GameObject ShareHint { get; private set; }

        public Image ShareHint_Image { get; private set; }

        public TMPro.TextMeshProUGUI Text_TextMeshProUGUI { get; private set; }

    }
}
