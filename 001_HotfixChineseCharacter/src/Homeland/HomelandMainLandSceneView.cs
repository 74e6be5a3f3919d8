/*
 * Looks up the scene's named objects into properties and connects the scene to its mediator. The
 * constructor runs InitFinder before InitMediator because InitMediator reads Main_Camera; in the
 * other order that property would still be null and reading its transform would throw.
 * InitMediator builds the mediator, attaches the camera widget to the found camera, then hands
 * both view and mediator to PureMVCUtil.
 */
namespace Hotfix.ChineseCharacter.Homeland
{
    using UnityEngine;
    using System.Collections.Generic;
    using PureMVC.Patterns;
    using ILRuntime.Redstone;




    // 生成日期：2025-08-14 10:08:58
    // 绑定物体：HomelandMainLandScene.prefab
    // 描述：Auto Generate By Window
    public class HomelandMainLandSceneView : SceneView
    {
        public const string AB = "homelandmainland.seg/homelandmainland.unity";


	    public GameObject Main_Camera { get; private set; }

	    public Camera Main_Camera_Camera { get; private set; }

	    public GameObject MainLand { get; private set; }

	    public GameObject Sprite { get; private set; }

	    public GameObject SpriteFllPoint { get; private set; }

	    public GameObject SpritePrefab { get; private set; }

	    public GameObject FlowerPoint { get; private set; }

	    public GameObject EffectPlayerObj { get; private set; }

	    public GameObject ProtectLand { get; private set; }

	    public GameObject Cheat { get; private set; }

        public GameProxy gameProxy;
        public HomelandDayNightProxy dayNightProxy;
        public HomelandProxy homelandProxy;
        public HomelandCommonProxy homelandCommonProxy;
        public HlMainLandProxy mainLandProxy;

		public HlLandSpriteWidget[] sceneSpriteWidgets;
        public HlLandCameraWidget cameraWidget;
		public Dictionary<HlBuildingType, HlLandBuildingWidget> buildingWidgetsDic;

        public HomelandMainLandSceneView(SScene scene)
        {
            // Every later step relies on these properties being set here.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new HomelandMainLandSceneMediator(this, scene);
            // Of the three widget fields, only cameraWidget is filled in the code shown.
            cameraWidget = mediator.AddWidget<HlLandCameraWidget>(Main_Camera.transform);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Main_Camera = FindObject("Main Camera");
            // Unity's GetComponent returns null when the object has no Camera component.
            Main_Camera_Camera = Main_Camera.GetComponent<Camera>();
            MainLand = FindObject("MainLand");
            Sprite = FindObject("Sprite");
            // Slash-separated names reach objects nested under a parent, here under Sprite.
            SpriteFllPoint = FindObject("Sprite/SpriteFllPoint");
            SpritePrefab = FindObject("Sprite/SpritePrefab");
            FlowerPoint = FindObject("FlowerPoint");
            EffectPlayerObj = FindObject("EffectPlayer");
            ProtectLand = FindObject("ProtectLand");
            Cheat = FindObject("Main Camera/Cheat");
        }
    }
}
