/*
 * Writing scene view. The constructor runs InitFinder before InitMediator, so both found objects
 * exist before the mediator is created. InitMediator registers that mediator's proxies, commands
 * and the mediator itself, in that order.
 */
using PureMVC.Patterns;
using UnityEngine;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class ConnectingCoursesWriteSceneView : SceneView
    {

        public const string AB = "connectingcourseswrite.seg/connectingcourseswrite.unity";

        public GameObject UI_Frm_ScreenMask { get; private set; }

        public GameObject MainCamera { get; private set; }

        public ConnectingCoursesWriteSceneView(ILRuntime.Redstone.SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(ILRuntime.Redstone.SScene scene)
        {
            var mediator = new ConnectingCoursesWriteSceneMediator(this, scene);
            PureMVCUtil.RegisterSceneProxy(this, mediator);
            PureMVCUtil.RegisterSceneCommand(this, mediator);
            PureMVCUtil.RegisterSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The mediator's ManualBindUI uses this object's transform to bind the screen mask
            // view.
            UI_Frm_ScreenMask = FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
            // The path must match the scene hierarchy. The mediator's OnInitWidget attaches its
            // camera widget to this object's transform.
            MainCamera = FindObject("初始相机Point/Main Camera");

        }

    }
}
