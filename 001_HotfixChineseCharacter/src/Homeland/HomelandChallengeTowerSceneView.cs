/*
 * Finds the tower scene's objects by path once, exposes them as properties, and creates the
 * matching mediator for the scene. The constructor runs InitFinder before InitMediator, so
 * everything the mediator reads from the view, such as MainCamera_Camera and SceneSprite, is
 * already found when the mediator is built.
 */
using App.Main.Effects;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HomelandChallengeTowerSceneView : SceneView
    {
        public const string AB = "homelandchallengetower.seg/homelandchallengetower.unity";
		
        public GameObject MainCamera { get; private set; }
        
        public Camera MainCamera_Camera { get; private set; }
		
        public GameObject SceneElevator { get; private set; }
		
        public GameObject SceneSprite { get; private set; }
		
        public GameObject NpcPoint { get; private set; }

        public GameObject MoveBg3 { get; set; }

        public GameObject MoveBg2 { get; set; }

        public GameObject MoveBg1 { get; set; }
		
        public GameObject FloorAll { get; private set; }
		
        public GameObject DragCamera { get; private set; }
		
        public GameObject Ground { get; private set; }

        public GameObject TopFloor { get; private set; }
		
        public EffectPlayer EffectPlayer { get; private set; }

        /// <summary>
        /// Set by the mediator's Init to the same array the mediator keeps, with one widget per
        /// SceneSprite child.
        /// </summary>
        public HlTowerSpriteAreaWidget[] currentAreaWidgets;
		
        public HomelandChallengeTowerSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }
		
        protected override void InitMediator(SScene scene)
        {
            var mediator = new HomelandChallengeTowerSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }
		
        protected override void InitFinder()
        {
            MainCamera = FindObject("GameScene/MainCamera");
            // Read from the MainCamera object, so MainCamera must be found before this line.
            MainCamera_Camera = MainCamera.GetComponent<Camera>();
            SceneElevator = FindObject("GameScene/SceneElevator");
            // SceneSprite and NpcPoint sit under a platform inside SceneElevator. The children of
            // SceneSprite are the slots the mediator binds by index.
            SceneSprite = FindObject("GameScene/SceneElevator/新汉字-家园-挑战2级-平台/SceneSprite");
            NpcPoint = FindObject("GameScene/SceneElevator/新汉字-家园-挑战2级-平台/NpcPoint");
			
            MoveBg3 = FindObject("GameScene/MoveBg3");
            MoveBg2 = FindObject("GameScene/MoveBg2");
            MoveBg1 = FindObject("GameScene/MoveBg1");
            FloorAll = FindObject("GameScene/FloorAll");
				
            TopFloor = FindObject("GameScene/新汉字-家园-挑战2级-顶部");
            DragCamera = FindObject("GameScene/MainCamera/DragCamera");
            Ground = FindObject("场景/新汉字-家园-挑战2级场景-地表");
            // Stored as the EffectPlayer component of the found object, not as a GameObject like
            // the other lookups.
            EffectPlayer = FindObject("EffectPlayer").GetComponent<EffectPlayer>();
        }
    }
}
