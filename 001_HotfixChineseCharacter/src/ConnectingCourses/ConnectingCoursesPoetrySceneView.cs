/*
 * Builds the poetry scene view. The constructor calls InitFinder before InitMediator, so
 * UI_Frm_ScreenMask is found before the mediator that binds it exists. InitMediator then registers
 * that mediator's proxies, commands and the mediator itself, in that order.
 */
using PureMVC.Patterns;
using UnityEngine;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class ConnectingCoursesPoetrySceneView : SceneView
    {

        public const string AB = "connectingcoursespoetry.seg/connectingcoursespoetry.unity";

        public GameObject UI_Frm_ScreenMask { get; private set; }

        public ConnectingCoursesPoetrySceneView(ILRuntime.Redstone.SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(ILRuntime.Redstone.SScene scene)
        {
            var mediator = new ConnectingCoursesPoetrySceneMediator(this, scene);
            PureMVCUtil.RegisterSceneProxy(this, mediator);
            PureMVCUtil.RegisterSceneCommand(this, mediator);
            PureMVCUtil.RegisterSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The path must match the loaded scene hierarchy. The mediator's ManualBindUI
            // dereferences this object's transform.
            UI_Frm_ScreenMask = FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");

        }

    }
}
