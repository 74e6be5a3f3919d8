/*
 * Finds the cake scene's camera, sprite path points, tool spawn points and heart control, and
 * creates the scene mediator. The constructor must run InitFinder before InitMediator, because
 * InitMediator wraps the already found HeartControl in an HlHeartControlWidget. The other found
 * objects are exposed as read-only properties for code that holds this view, such as the mediator,
 * which receives the camera.
 */
using DecalPainting;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HomelandCakeSpriteSceneView : SceneView
    {
        public new const string AB = AssetUtility.segHomelandCakeSprite + "/homelandcakesprite.unity";
        
        public GameObject Main_Camera
        {
            get;
            private set;
        }

        public Camera Main_Camera_Camera
        {
            get;
            private set;
        }
        
        public GameObject SpriteBornPoint
        {
            get;
            private set;
        }

        public GameObject SpritePrefab
        {
            get;
            private set;
        }

        public GameObject SpriteMoveOutHalfPoint
        {
            get;
            private set;
        }

        public GameObject SpriteMoveOutPoint
        {
            get;
            private set;
        }

        public GameObject SpriteEndShowPointAll
        {
            get;
            private set;
        }

        public GameObject StickBornPoint
        {
            get;
            private set;
        }

        public GameObject WanBornPoint
        {
            get;
            private set;
        }
        
        public GameObject HeartControl
        {
            get;
            private set;
        }
        
        public HlHeartControlWidget HeartControl_Widget
        {
            get;
            private set;
        }

        
        public HomelandCakeSpriteSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }
        protected override void InitMediator(SScene scene)
        {
            var mediator = new HomelandCakeSpriteSceneMediator(this, scene);
            // The heart widget is added to the mediator before the mediator is passed to
            // PureMVCUtil.InitSceneMediator.
            HeartControl_Widget = mediator.AddWidget<HlHeartControlWidget>(HeartControl.transform);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }
        
        protected override void InitFinder()
        {
            // FindObject takes paths through the scene hierarchy. Any renamed object must be
            // changed here too, or the lookups that follow will fail.
            Main_Camera = FindObject("Main Camera");
            Main_Camera_Camera = Main_Camera.GetComponent<Camera>();
            SpriteBornPoint = FindObject("精灵放置点/SpriteBornPoint");
            // SpritePrefab is found as a child of SpriteBornPoint, so it starts at the birth
            // point.
            SpritePrefab = FindObject("精灵放置点/SpriteBornPoint/SpritePrefab");
            SpriteMoveOutHalfPoint = FindObject("精灵放置点/SpriteMoveOutHalfPoint");
            SpriteMoveOutPoint = FindObject("精灵放置点/SpriteMoveOutPoint");
            SpriteEndShowPointAll = FindObject("精灵放置点/SpriteEndShowPointAll");
            // The stick and bowl spawn points sit under a separate parent from the sprite points.
            StickBornPoint = FindObject("道具生成点/StickBornPoint");
            WanBornPoint = FindObject("道具生成点/WanBornPoint");
            HeartControl = FindObject("HeartControl");
        }
    }
}
