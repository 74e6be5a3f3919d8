/*
 * Scene view that finds the scene objects by path when it is built, then creates the scene
 * mediator and hands it to the mediator setup helper with this view.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Cinemachine;

namespace Hotfix.VehicleWorld {
    public class VehicleWorldSceneView : SceneView {
        public GameObject UI_Root { get; private set; }
        public GameObject UI_FullLayer { get; private set; }
        public GameObject UI_WindowLayer { get; private set; }
        public GameObject SceneManager { get; private set; }
        public GameObject UpdateObj { get; private set; }

        public GameObject Car { get; private set; }
        public GameObject MainCamera { get; private set; }
        public Camera MainCamera_Camera { get; private set; }
        public CinemachineBrain MainCameraBrain { get; private set; }
        /// <summary>
        /// CarWidget and VirCams01Widget have public setters because the mediator assigns them in
        /// OnRegistered.
        /// </summary>
        public CarWidget CarWidget { get; set; }

        public GameObject Map { get; private set; }
        public GameObject MapAreas { get; private set; }

        public GameObject Light { get; private set; }
        public GameObject VirCams01 { get; private set; }
        public VirCams01Widget VirCams01Widget { get; set; }

        public GameObject VirStartCam { get; private set; }

        public GameObject DIYScene { get; private set; }
        public GameObject EffectController { get; private set; }

        public const string AB = "vehicleworld/vehicleworld.unity";

        public VehicleWorldSceneView(SScene scene) {
            // Objects are looked up before the mediator is created, so the mediator receives a
            // view whose objects are already set.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene) {
            var mediator = new VehicleWorldSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder() {
            UI_Root = FindObject("UI_Root");
            UI_FullLayer = FindObject("UI_Root/Container/FullLayer");
            UI_WindowLayer = FindObject("UI_Root/Container/WindowLayer");
            SceneManager = FindObject("SceneManager");
            // UpdateObj is searched under SceneManager, so SceneManager must be found first.
            UpdateObj = FindObject("UpdateObj", SceneManager.transform);

            MainCamera = FindObject("MainCamera");
            // Both camera components are taken from MainCamera, so it must be found before them.
            MainCamera_Camera = MainCamera.GetComponent<Camera>();
            MainCameraBrain = MainCamera.GetComponent<CinemachineBrain>();

            Car = FindObject("Car");

            Light = FindObject("Light Mixed");

            Map = FindObject("Map");
            MapAreas = FindObject("Map/Areas");

            VirCams01 = FindObject("VirCams01");
            VirStartCam = FindObject("VirCams01/MapCam/CMStartCam");

            // EffectController is a new empty object created here, not one found in the scene.
            EffectController = new GameObject("EffectController");
        }
    }
}
