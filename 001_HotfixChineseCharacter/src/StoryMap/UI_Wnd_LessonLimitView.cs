/*
 * View for the learning-speed window. It finds the close and sure buttons by child name and
 * creates and registers UI_Wnd_LessonLimitMediator, which wires both buttons.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_LessonLimitView : WindowView
    {
        public const string AB = "_com#storymap/prefab/ui/ui_wnd_lessonlimit.prefab";
        public Button Close_Button { get; private set; }
        public Button Sure_Button { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_LessonLimitMediator mediator = new UI_Wnd_LessonLimitMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// The mediator adds and removes listeners on these buttons, so both names must exist in
        /// the prefab.
        /// </summary>
        protected override void InitFinder()
        {
            Close_Button = BaseView.FindObject("关闭", transform).GetComponent<Button>();
            Sure_Button = BaseView.FindObject("确定", transform).GetComponent<Button>();
        }

    }

}
