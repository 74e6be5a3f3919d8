/*
 * Finds the study page's buttons, the three position anchors and the mask by child path, and
 * creates and attaches its mediator. The mediator uses these to show or hide the buttons, to slide
 * the panels between the anchors and to turn the mask on and off.
 */
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    public class UI_Wnd_SettlementStudyPageView : WindowView
    {
        public const string AB = "studywindow.seg/prefab/ui_wnd_settlementstudypage.prefab";

        public GameObject NextButton { get; private set; }

        public GameObject LastButton { get; private set; }

        /// <summary>
        /// The Button components sit on a child named Button under the NextButton and LastButton
        /// objects. The mediator scales the parent to hide it and listens on the child.
        /// </summary>
        public Button NextButton_Button { get; private set; }

        public Button LastButton_Button { get; private set; }

        public Transform NextPos { get; private set; }

        public Transform MiddlePos { get; private set; }

        public Transform LastPos { get; private set; }

        public GameObject Mask { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_SettlementStudyPageMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            this.NextButton = FindObject("下一个", this.transform);
            this.LastButton = FindObject("上一个", this.transform);
            this.NextButton_Button = FindObject("下一个/Button", this.transform).GetComponent<Button>();
            this.LastButton_Button = FindObject("上一个/Button", this.transform).GetComponent<Button>();
            // NextPos, MiddlePos and LastPos are the start and end points of the panel slides in
            // the mediator's Move.
            this.NextPos = FindObject("NextPos", this.transform).transform;
            this.MiddlePos = FindObject("MiddlePos", this.transform).transform;
            this.LastPos = FindObject("LastPos", this.transform).transform;
            this.Mask = FindObject("Mask", this.transform);
        }
    }
}
