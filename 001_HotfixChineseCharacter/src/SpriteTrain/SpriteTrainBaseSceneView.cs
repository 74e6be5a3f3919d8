/*
 * Resolves the sprite-training scene's objects by path when InitFinder runs: the main camera's
 * Camera component, the SpriteParent transform, and two children under SpriteParent, one kept as
 * Shadow with its transform and one as SpriteHappyEffect. Each property is assigned only there.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainBaseSceneView : SceneView
    {
        public Camera MainCamera_Camera { get; private set; }
        public Transform SpriteParent_Transform { get; private set; }
        public GameObject Shadow { get; private set; }
        public Transform Shadow_Transform { get; private set; }
        public GameObject SpriteHappyEffect { get; private set; }

        protected override void InitFinder()
        {
            this.MainCamera_Camera = BaseView.FindObject("MainCamera").GetComponent<Camera>();
            this.SpriteParent_Transform = BaseView.FindObject("SpriteParent").transform;
            this.Shadow = BaseView.FindObject("SpriteParent/影子");
            this.Shadow_Transform = this.Shadow.transform;
            this.SpriteHappyEffect = BaseView.FindObject("SpriteParent/通用开心特效01");
        }
    }

}
