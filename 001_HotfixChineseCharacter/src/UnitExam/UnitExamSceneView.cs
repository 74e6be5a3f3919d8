/*
 * Finds the unit exam scene's screen mask, camera and scene root by path, then creates the
 * mediator and registers its proxies, commands and the mediator itself. The lookup runs first so
 * the view's objects are set before the mediator that reads them exists.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitExam
{
    public class UnitExamSceneView : SceneView
    {
        /// <summary>
        /// Segment path of the scene asset.
        /// </summary>
        public const string AB = "unitexam.seg/unitexam.unity";

        public GameObject UI_Frm_ScreenMask { get; private set; }
        public GameObject Maincamera { get; private set; }
        public Camera Maincamera_Camera { get; private set; }
        public GameObject SceneParent { get; private set; }

        public UnitExamSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new UnitExamSceneMediator(this, scene);
            PureMVCUtil.RegisterSceneProxy(this, mediator);
            PureMVCUtil.RegisterSceneCommand(this, mediator);
            PureMVCUtil.RegisterSceneMediator(this, mediator);
        }


        protected override void InitFinder()
        {
            UI_Frm_ScreenMask = FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
            Maincamera = FindObject("Camera");
            // Caches the Camera component of the object found at Camera.
            Maincamera_Camera = Maincamera.GetComponent<Camera>();
            SceneParent = FindObject("SceneBackGroundPart/SceneParent");
        }
    }
}
