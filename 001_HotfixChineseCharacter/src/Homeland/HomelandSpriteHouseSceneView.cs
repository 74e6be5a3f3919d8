/*
 * Finds the sprite house scene's camera, spawn parent, sprite prefab and marker objects by name,
 * and keeps them in properties that only this class can set. It then creates the scene mediator
 * with this view and the scene, and registers it through PureMVCUtil. InitFinder runs before
 * InitMediator, so the properties are already filled when the mediator is built.
 */
using ILRuntime.Redstone;
using PureMVC.Patterns.Mediator;
using UnityEngine;
using UnityEngine.UI;
using XPI;
 namespace Hotfix.ChineseCharacter.Homeland{ public class HomelandSpriteHouseSceneView:SceneView
    {
        /// <summary>
        /// Asset path of the sprite house scene bundle; this class never reads it.
        /// </summary>
        public const string AB = "homelandspritehouse.seg/homelandspritehouse.unity";
        public GameObject Main_Camera { get; private set; }
        public Camera Main_Camera_Camera { get; private set; }
        public GameObject SpriteBronParent { get; private set; }
        public GameObject SpritePrefab { get; private set; }
        public GameObject AreaAll { get; private set; }
        public GameObject QuestionBoxPoint { get; private set; }
        public GameObject RubbishPoint { get; private set; }
        public GameObject SceneToolPointParent { get; private set; }
        public GameObject HolidayParent { get; private set; }
        public HomelandSpriteHouseSceneView(SScene scene)
        {
            // Lookups come first so the mediator never sees a view with unset properties.
            InitFinder();
            InitMediator(scene);
        }
        
        protected override void InitMediator(SScene scene)
        {
            HomelandSpriteHouseSceneMediator mediator = new HomelandSpriteHouseSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The parent argument is null here, while the window view passes its own transform.
            Main_Camera = BaseView.FindObject("Main Camera", null);
            {
                // The camera component is read once and cached next to its GameObject.
                Main_Camera_Camera = Main_Camera.GetComponent<Camera>();
            }
            SpriteBronParent = BaseView.FindObject("SpriteBronParent", null);
            SpritePrefab = BaseView.FindObject("SpriteBronParent/SpritePrefab ", null);
            AreaAll = BaseView.FindObject("AreaAll", null);
            QuestionBoxPoint = BaseView.FindObject("QuestionBoxPoint", null);
            RubbishPoint = BaseView.FindObject("RubbishPoint", null);
            SceneToolPointParent = BaseView.FindObject("SceneToolPointParent", null);
            HolidayParent = BaseView.FindObject("HolidayParent", null);
        }

    }
}
