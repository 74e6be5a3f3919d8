/*
 * Finds the park scene's objects by hierarchy path, exposes them as properties, then builds the
 * mediator. The constructor runs the lookups before InitMediator, so the properties are already
 * set when the mediator is created and reads them through this view.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HomelandParkSceneView : SceneView
    {
        public const string AB = "homelandpark.seg/homelandpark.unity";

        public GameObject UI_Frm_ScreenMask { get; private set; }
        public GameObject Main_Camera { get; private set; }
        public Camera Main_Camera_Camera { get; private set; }
        public GameObject AreaAll { get; private set; }
        public GameObject SpriteBronParent { get; private set; }
        public GameObject SpritePrefab { get; private set; }
        public GameObject RubbishPoint { get; private set; }
        public GameObject SceneToolPointParent { get; private set; }

        public HomelandParkSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            HomelandParkSceneMediator mediator = new HomelandParkSceneMediator(this, scene);
            // Registration of the mediator with the framework is done by PureMVCUtil.
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            UI_Frm_ScreenMask = FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask", null);
            Main_Camera = FindObject("Main Camera", null);
            // Reads the Camera component from the object found at Main Camera.
            Main_Camera_Camera = Main_Camera.GetComponent<Camera>();

            AreaAll = FindObject("AreaAll", null);
            SpriteBronParent = FindObject("SpriteBronParent", null);
            SpritePrefab = FindObject("SpriteBronParent/SpritePrefab ", null);
            RubbishPoint = FindObject("RubbishPoint", null);
            SceneToolPointParent = FindObject("SceneToolPointParent", null);
        }
    }
}
