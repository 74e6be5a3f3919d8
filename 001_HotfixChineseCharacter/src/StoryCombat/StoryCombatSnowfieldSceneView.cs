/*
 * The snowfield scene view looks up its objects in the constructor, then creates the snowfield
 * mediator with the scene and binds it. AB is the scene asset path.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryCombat {
    /// <summary>
    /// 雪地场景视图
    /// </summary>
    public class StoryCombatSnowfieldSceneView : StoryCombatBaseView {
        public const string AB = "storycombatsnowfield.seg/storycombatsnowfield.unity";

        public StoryCombatSnowfieldSceneView(SScene scene) {
            // Objects are found before the mediator is created and bound.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene) {
            var mediator = new StoryCombatSnowfieldSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }
    }
}
