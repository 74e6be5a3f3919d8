/*
 * Exposes the scene's MainCamera object, which is found after the base finder runs, so the
 * mediator can read it.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class OldWordReviewBaseView : SceneView
    {
        public GameObject MainCamera { get; private set; }
        
        protected  override void InitFinder()
        {
            base.InitFinder();
            MainCamera = FindObject("MainCamera");
        }
    }
}
