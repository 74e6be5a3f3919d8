/*
 * Widget for this interaction step that, after the base finder runs, looks up two named objects
 * under its own transform, the play-camera point and the sun sprite point, and exposes them as
 * read-only properties.
 */
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x767d
{
    public class Interaction_0x767d_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        
        public GameObject PlayCameraPoint { get; private set; }

        public GameObject SunSpritePoint { get; private set; }

        protected Interaction_0x767d_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);

            SunSpritePoint = BaseView.FindObject("SunSpritePoint", transform);
        }
    
    }
}
