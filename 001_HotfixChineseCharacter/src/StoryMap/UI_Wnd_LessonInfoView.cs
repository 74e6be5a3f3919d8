/*
 * View for the lesson info window. It creates and registers its mediator, and it exposes the click
 * mask, the report button and the exercise object with its RectTransform, all found by path under
 * the view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_LessonInfoView : WindowView
    {
        public const string AB = "_com#storymap/prefab/ui/ui_wnd_lessoninfo.prefab";

        public GameObject UnClickMask { get; private set; }
        public Button Report_Button { get; private set; }
        public GameObject ExerciseObj { get; private set; }
        public RectTransform Exercise_Rect { get; private set; }

        /// <summary>
        /// The mediator is built with this view and registered through PureMVCUtil, which connects
        /// the view to its mediator.
        /// </summary>
        protected override void InitMediator()
        {
            UI_Wnd_LessonInfoMediator mediator = new UI_Wnd_LessonInfoMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {

            UnClickMask = BaseView.FindObject("UnClickMask", transform);
            // Both paths sit under "SafeArea/", relative to the view's transform.
            ExerciseObj = BaseView.FindObject("SafeArea/随堂练习", transform);
            Exercise_Rect = ExerciseObj.GetComponent<RectTransform>();
            Report_Button = BaseView.FindObject("SafeArea/学习报告", transform).GetComponent<Button>();
        }
    }
}
