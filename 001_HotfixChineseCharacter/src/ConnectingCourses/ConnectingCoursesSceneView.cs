/*
 * Scene view that finds the course panel and screen mask by hierarchy path and then creates the
 * scene mediator. It registers the mediator's proxies, then its commands, then the mediator
 * itself. The constructor calls InitFinder before InitMediator, so both GameObjects are already
 * set when the mediator receives this view.
 */
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;using System.Collections;
using DG.Tweening;using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class ConnectingCoursesSceneView : SceneView
    {
        public const string AB = "connectingcourses.seg/connectingcourses.unity";

        public ConnectingCoursesSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new ConnectingCoursesSceneMediator(this, scene);
            this.RegisterSceneProxy(mediator);
            this.RegisterSceneCommand(mediator);
            this.RegisterSceneMediator(mediator);
        }

        protected override void InitFinder()
        {
            // The paths are absolute from UI_Root, so renaming or moving a layer in the scene
            // breaks these lookups.
            UI_Wnd_CoursePanel = FindObject("UI_Root/Container/WindowLayer/UI_Wnd_CoursePanel");
            UI_Frm_ScreenMask = FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
        }

        public GameObject UI_Wnd_CoursePanel { get; private set; }
        public GameObject UI_Frm_ScreenMask { get; private set; }
    }
}
