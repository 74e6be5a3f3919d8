/*
 * Study page window: it resolves the named children the mediator needs and exposes them as
 * properties that only this class can set. InitFinder looks each child up by path, and
 * InitMediator creates the mediator and hands it to PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;
                                
namespace Hotfix.ChineseCharacter.StudyWindow
{    
    public class UI_Wnd_WtStudyPageView : WindowView
    {
        /// <summary>
        /// Asset path of the prefab this view is built from.
        /// </summary>
        public const string AB = "studywindow.seg/prefab/ui_wnd_wtstudypage.prefab";

        /// <summary>
        /// Container objects that the mediator hides and shows by scaling them. The _Button
        /// properties hold the Button component on each container's child named "Button".
        /// </summary>
        public GameObject NextButton
        {
            get;
            private set;
        }

        public GameObject LastButton
        {
            get;
            private set;
        }

        public Button NextButton_Button
        {
            get;
            private set;
        }

        public Button LastButton_Button
        {
            get;
            private set;
        }

        /// <summary>
        /// Three anchors for the panel slide: a panel enters from NextPos or LastPos and rests at
        /// MiddlePos.
        /// </summary>
        public Transform NextPos
        {
            get;
            private set;
        }

        public Transform MiddlePos
        {
            get;
            private set;
        }

        public Transform LastPos
        {
            get;
            private set;
        }

        public Button Course_Button
        {
            get;
            private set;
        }

        //===========================================================================================
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_WtStudyPageMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            NextButton = BaseView.FindObject("下一个", transform);
            LastButton = BaseView.FindObject("上一个", transform);
            NextButton_Button = BaseView.FindObject("下一个/Button", transform).GetComponent<Button>();
            LastButton_Button = BaseView.FindObject("上一个/Button", transform).GetComponent<Button>();
            NextPos = BaseView.FindObject("NextPos", transform).transform;
            MiddlePos = BaseView.FindObject("MiddlePos", transform).transform;
            LastPos = BaseView.FindObject("LastPos", transform).transform;
            // The course button is the only Button found straight from its named object, not
            // through a child path.
            Course_Button = BaseView.FindObject("前往课程", transform).GetComponent<Button>();
        }
    }
}
