/*
 * During InitFinder, this widget looks up the PlayCameraPoint and SunSpritePoint objects under its
 * transform, which the block reads.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7530
{
    public class Interaction_0x7530_Widget : InteractionBaseWidget
    {

        /// <summary>
        /// Hides the base AB constant with null.
        /// </summary>
        new public const string AB=null;
        
        public GameObject PlayCameraPoint { get; private set; }
        public GameObject SunSpritePoint { get; private set; }
        
        protected Interaction_0x7530_Widget(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            PlayCameraPoint = FindObject("PlayCameraPoint", transform);
            SunSpritePoint = FindObject("SunSpritePoint", transform);
        }
    }
}
