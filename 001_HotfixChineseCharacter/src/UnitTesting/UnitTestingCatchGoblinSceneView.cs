/*
 * Finds the objects the catch game needs in the loaded scene, then builds its mediator. The
 * constructor runs the lookups first, so these properties are already set when the mediator is
 * created.
 */
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingCatchGoblinSceneView : UnitTestingBaseView
    {
        /// <summary>
        /// Path of the scene asset. It hides the base class's constant of the same name.
        /// </summary>
        public new const string AB = "unittestingcatchgoblin.seg/unittestingcatchgoblin.unity";

        public GameObject Dong_kou { get; private set; }
    
        public GameObject Dao_ju { get; private set; }
    
        public GameObject Guai_wu { get; private set; }

        public GameObject AttackPoint { get; private set; }

        public GameObject Ca_chu_wu_zi { get; private set; }

        public UnitTestingCatchGoblinSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var m = new UnitTestingCatchGoblinSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, m);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Each lookup is by object path. Dong_kou's children become the holes, Dao_ju's
            // children the bombs, and Guai_wu holds the goblin and monsters.
            Dong_kou = FindObject("洞口", null);
            Dao_ju = FindObject("道具", null);
            Guai_wu = FindObject("怪物", null);
            AttackPoint = FindObject("场景/泥巴点", null);
            Ca_chu_wu_zi = FindObject("擦除污渍", null);
        }
    }
}
