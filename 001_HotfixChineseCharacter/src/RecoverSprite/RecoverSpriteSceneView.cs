/*
 * Scene view for RecoverSprite: the constructor finds Path first and then creates the mediator, so
 * Path is set before any mediator code reads it.
 */
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.RecoverSprite
{
    public class RecoverSpriteSceneView : SceneView
    {
        public const string AB = "recoversprite.seg/recoversprite.unity";

        public GameObject Path { get; private set; }

        public RecoverSpriteSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var recoverSpriteSceneMediator = new RecoverSpriteSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, recoverSpriteSceneMediator);
        }

        protected override void InitFinder()
        {
            // Looks Path up by its hierarchy path; the mediator later uses its parent to find the
            // camera.
            Path = FindObject("场景加载/Path");
        }
    }
}
