/*
 * Resolves the scene objects that Interaction_0x4e32_Widget works with. InitFinder calls the base
 * finder first. It then looks up each child by a slash-separated path relative to this widget's
 * transform and stores the result in a property that only this class can set. The other part of
 * the class builds its food, bamboo, path and show-point lists from these properties, so those
 * lists depend on InitFinder having filled them. MoveBamboos is the one property the class
 * overwrites later: it is repointed at each newly spawned bamboo copy.
 */
using Hotfix.ChineseCharacter;
using UnityEngine;
using UnityEngine.UI;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e32
{
    public partial class Interaction_0x4e32_Widget
    {
        /// <summary>
        /// InitializeWord wraps this object in a Chuan_Role widget, which Init hides and the ending
        /// sequence shows again.
        /// </summary>
        public GameObject Role { get; private set; }
        public GameObject CameraPoint { get; private set; }
        /// <summary>
        /// MoveCameraOnStart passes this transform as the target of the scene camera move command.
        /// </summary>
        public GameObject CameraPoint2 { get; private set; }
        /// <summary>
        /// Parent of the character effect created by LoadCharacter. It is left inactive after setup
        /// and is toggled back on by PlayWord.
        /// </summary>
        public GameObject Word { get; private set; }
        /// <summary>
        /// Waypoints of the first route. InitializeWord orders them ChuPath10 first, then ChuPath11
        /// to ChuPath14, and path1[0] is where each new food copy is placed.
        /// </summary>
        public GameObject ChuPath11 { get; private set; }
        public GameObject ChuPath12 { get; private set; }
        public GameObject ChuPath13 { get; private set; }
        public GameObject ChuPath14 { get; private set; }
        public GameObject ChuPath10 { get; private set; }
        /// <summary>
        /// Waypoints of the second route. The property digits run from 20 to 23, while the child
        /// names they map to run from 1 to 4.
        /// </summary>
        public GameObject ChuPath20 { get; private set; }
        public GameObject ChuPath21 { get; private set; }
        public GameObject ChuPath22 { get; private set; }
        public GameObject ChuPath23 { get; private set; }
        /// <summary>
        /// Bamboo templates. GetRandomBamboos clones one of these for each throw.
        /// </summary>
        public GameObject ChuBamboos1 { get; private set; }
        public GameObject ChuBamboos2 { get; private set; }
        public GameObject ChuBamboos0 { get; private set; }
        /// <summary>
        /// Starts as the scene object found below. GetRandomBamboos then replaces it with each
        /// spawned copy, so Shoot and BamboosEnter move the latest copy.
        /// </summary>
        public GameObject MoveBamboos { get; private set; }
        /// <summary>
        /// One group per food kind. Each group becomes a Chuan_FoodItem template in foodPools, and
        /// the same objects make up the foodEffects list.
        /// </summary>
        public GameObject ChuFoodPools0 { get; private set; }
        /// <summary>
        /// Renderers grouped by food. Pool 0 owns ChuRenderers0 to 3, pool 1 the _Clone set and
        /// pool 2 the _Clone_Clone set. Pools 3 and 4 have one renderer each, and pool 5 has four,
        /// 18 in all.
        /// </summary>
        public GameObject ChuRenderers0 { get; private set; }
        public GameObject ChuRenderers1 { get; private set; }
        public GameObject ChuRenderers2 { get; private set; }
        public GameObject ChuRenderers3 { get; private set; }
        public GameObject ChuFoodPools1 { get; private set; }
        public GameObject ChuRenderers0_Clone { get; private set; }
        public GameObject ChuRenderers1_Clone { get; private set; }
        public GameObject ChuRenderers2_Clone { get; private set; }
        public GameObject ChuRenderers3_Clone { get; private set; }
        public GameObject ChuFoodPools2 { get; private set; }
        public GameObject ChuRenderers0_Clone_Clone { get; private set; }
        public GameObject ChuRenderers1_Clone_Clone { get; private set; }
        public GameObject ChuRenderers2_Clone_Clone { get; private set; }
        public GameObject ChuRenderers3_Clone_Clone { get; private set; }
        public GameObject ChuFoodPools3 { get; private set; }
        public GameObject ChuRenderers0_Clone_Clone_Clone { get; private set; }
        public GameObject ChuFoodPools4 { get; private set; }
        public GameObject ChuRenderers0_Clone_Clone_Clone_Clone { get; private set; }
        public GameObject ChuFoodPools5 { get; private set; }
        public GameObject ChuRenderers0_Clone_Clone_Clone_Clone_Clone { get; private set; }
        public GameObject ChuRenderers1_Clone_Clone_Clone { get; private set; }
        public GameObject ChuRenderers2_Clone_Clone_Clone { get; private set; }
        public GameObject ChuRenderers3_Clone_Clone_Clone { get; private set; }
        /// <summary>
        /// Six show points, read by GetTargetPoint using succeedCount as the index.
        /// </summary>
        public GameObject ChuShowPoints0 { get; private set; }
        public GameObject ChuShowPoints1 { get; private set; }
        public GameObject ChuShowPoints2 { get; private set; }
        public GameObject ChuShowPoints3 { get; private set; }
        public GameObject ChuShowPoints4 { get; private set; }
        public GameObject ChuShowPoints5 { get; private set; }
        /// <summary>
        /// Init shows this line, and BamboosEnter hides it when the game ends.
        /// </summary>
        public GameObject DashedLine { get; private set; }
        /// <summary>
        /// Hosts the Chuan_NextTrigger that InitializeWord attaches with a reference back to this
        /// widget.
        /// </summary>
        public GameObject Cube { get; private set; }
        /// <summary>
        /// Wrapped in the Chuan_Guide widget, which drives the first-shot hint.
        /// </summary>
        public GameObject Guide { get; private set; }

        /// <summary>
        /// Passes the root transform to the base class, and every lookup in InitFinder is relative
        /// to that transform.
        /// </summary>
        protected Interaction_0x4e32_Widget(Transform transform) : base(transform) { }

        /// <summary>
        /// Calls base.InitFinder before this class's own lookups, so base-level references are set
        /// first.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            // Role sits under PageItems, and the camera points and Guide sit directly under the
            // root. Every other object sits under the single minigame root used by the paths
            // below.
            Role = BaseView.FindObject("PageItems/汉字新字教学@厨师_NOani_0", transform);
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            CameraPoint2 = BaseView.FindObject("CameraPoint2", transform);
            Word = BaseView.FindObject("串_小游戏/字", transform);
            ChuPath11 = BaseView.FindObject("串_小游戏/路径/1/1", transform);
            ChuPath12 = BaseView.FindObject("串_小游戏/路径/1/2", transform);
            ChuPath13 = BaseView.FindObject("串_小游戏/路径/1/3", transform);
            ChuPath14 = BaseView.FindObject("串_小游戏/路径/1/4", transform);
            // ChuPath10 maps to child 0 even though it is assigned after ChuPath11 to ChuPath14.
            // The list order in InitializeWord, not the order of assignment here, decides the
            // route.
            ChuPath10 = BaseView.FindObject("串_小游戏/路径/1/0", transform);
            ChuPath20 = BaseView.FindObject("串_小游戏/路径/2/1", transform);
            ChuPath21 = BaseView.FindObject("串_小游戏/路径/2/2", transform);
            ChuPath22 = BaseView.FindObject("串_小游戏/路径/2/3", transform);
            ChuPath23 = BaseView.FindObject("串_小游戏/路径/2/4", transform);
            // The bamboo properties are assigned in the order 1, 2, 0, and the bamboos list holds
            // them as 0, 1, 2.
            ChuBamboos1 = BaseView.FindObject("串_小游戏/竹签/新汉字-新字教学-第31课道具-烧烤签-熊", transform);
            ChuBamboos2 = BaseView.FindObject("串_小游戏/竹签/新汉字-新字教学-第31课道具-烧烤签-猪", transform);
            ChuBamboos0 = BaseView.FindObject("串_小游戏/竹签/新汉字-新字教学-第31课道具-烧烤签-兔", transform);
            MoveBamboos = BaseView.FindObject("串_小游戏/移动竹签", transform);
            ChuFoodPools0 = BaseView.FindObject("串_小游戏/食品集合/肉", transform);
            ChuRenderers0 = BaseView.FindObject("串_小游戏/食品集合/肉/肉1/新汉字-新字教学-第31课道具-肉块-生", transform);
            ChuRenderers1 = BaseView.FindObject("串_小游戏/食品集合/肉/肉2/新汉字-新字教学-第31课道具-肉块-生 (1)", transform);
            ChuRenderers2 = BaseView.FindObject("串_小游戏/食品集合/肉/肉3/新汉字-新字教学-第31课道具-肉块-生 (2)", transform);
            ChuRenderers3 = BaseView.FindObject("串_小游戏/食品集合/肉/肉4/新汉字-新字教学-第31课道具-肉块-生 (3)", transform);
            ChuFoodPools1 = BaseView.FindObject("串_小游戏/食品集合/花菜", transform);
            ChuRenderers0_Clone = BaseView.FindObject("串_小游戏/食品集合/花菜/花菜1/新汉字-新字教学-第31课道具-花菜-生", transform);
            ChuRenderers1_Clone = BaseView.FindObject("串_小游戏/食品集合/花菜/花菜2/新汉字-新字教学-第31课道具-花菜-生 (1)", transform);
            ChuRenderers2_Clone = BaseView.FindObject("串_小游戏/食品集合/花菜/花菜3/新汉字-新字教学-第31课道具-花菜-生 (2)", transform);
            ChuRenderers3_Clone = BaseView.FindObject("串_小游戏/食品集合/花菜/花菜4/新汉字-新字教学-第31课道具-花菜-生 (3)", transform);
            ChuFoodPools2 = BaseView.FindObject("串_小游戏/食品集合/土豆", transform);
            ChuRenderers0_Clone_Clone = BaseView.FindObject("串_小游戏/食品集合/土豆/土豆1/新汉字-新字教学-第31课道具-土豆块-生", transform);
            ChuRenderers1_Clone_Clone = BaseView.FindObject("串_小游戏/食品集合/土豆/土豆2/新汉字-新字教学-第31课道具-土豆块-生 (1)", transform);
            ChuRenderers2_Clone_Clone = BaseView.FindObject("串_小游戏/食品集合/土豆/土豆3/新汉字-新字教学-第31课道具-土豆块-生 (2)", transform);
            ChuRenderers3_Clone_Clone = BaseView.FindObject("串_小游戏/食品集合/土豆/土豆4/新汉字-新字教学-第31课道具-土豆块-生 (3)", transform);
            ChuFoodPools3 = BaseView.FindObject("串_小游戏/食品集合/鱼", transform);
            // The fish and sausage groups add a level named like the group itself and hold a
            // single renderer each.
            ChuRenderers0_Clone_Clone_Clone = BaseView.FindObject("串_小游戏/食品集合/鱼/鱼/新汉字-新字教学-第31课道具-鱼-生", transform);
            ChuFoodPools4 = BaseView.FindObject("串_小游戏/食品集合/香肠", transform);
            ChuRenderers0_Clone_Clone_Clone_Clone = BaseView.FindObject("串_小游戏/食品集合/香肠/香肠/新汉字-新字教学-第31课道具-香肠1", transform);
            ChuFoodPools5 = BaseView.FindObject("串_小游戏/食品集合/豆腐", transform);
            ChuRenderers0_Clone_Clone_Clone_Clone_Clone = BaseView.FindObject("串_小游戏/食品集合/豆腐/豆腐1/新汉字-新字教学-第31课道具-豆腐1", transform);
            ChuRenderers1_Clone_Clone_Clone = BaseView.FindObject("串_小游戏/食品集合/豆腐/豆腐2/新汉字-新字教学-第31课道具-豆腐1 (1)", transform);
            ChuRenderers2_Clone_Clone_Clone = BaseView.FindObject("串_小游戏/食品集合/豆腐/豆腐3/新汉字-新字教学-第31课道具-豆腐1 (2)", transform);
            ChuRenderers3_Clone_Clone_Clone = BaseView.FindObject("串_小游戏/食品集合/豆腐/豆腐4/新汉字-新字教学-第31课道具-豆腐1 (3)", transform);
            // The show-point children are named 1 to 6 but stored as ChuShowPoints0 to 5, which
            // matches the zero-based succeedCount index.
            ChuShowPoints0 = BaseView.FindObject("串_小游戏/展示位置/1", transform);
            ChuShowPoints1 = BaseView.FindObject("串_小游戏/展示位置/2", transform);
            ChuShowPoints2 = BaseView.FindObject("串_小游戏/展示位置/3", transform);
            ChuShowPoints3 = BaseView.FindObject("串_小游戏/展示位置/4", transform);
            ChuShowPoints4 = BaseView.FindObject("串_小游戏/展示位置/5", transform);
            ChuShowPoints5 = BaseView.FindObject("串_小游戏/展示位置/6", transform);
            DashedLine = BaseView.FindObject("串_小游戏/虚线", transform);
            Cube = BaseView.FindObject("串_小游戏/Cube", transform);
            Guide = BaseView.FindObject("Guide", transform);
        }
    }
}
