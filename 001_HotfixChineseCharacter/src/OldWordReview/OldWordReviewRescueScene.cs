/*
 * Defines the hotfix scene named "OldWordReviewRescue" with no tag; its init step only builds an
 * OldWordReviewRescueSceneView around this scene, and awake does nothing.
 */
using XPI;
using UnityEngine;
using App.Main;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public sealed class OldWordReviewRescueScene : HotfixScene
    {
        public override Tag SceneTag => Tag.NONE;

        protected override string SceneName()
        {
            return "OldWordReviewRescue";
        }
        
        protected override void OnInit()
        { 
            new OldWordReviewRescueSceneView(this);
        }

        protected override void OnAwake()
        {

        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
