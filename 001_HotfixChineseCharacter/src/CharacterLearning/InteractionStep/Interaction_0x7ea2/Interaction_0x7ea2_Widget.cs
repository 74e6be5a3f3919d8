/*
 * Exposes the interaction scene's GameMange and PlayCameraPoint objects, looked up by name under
 * this widget once the base lookup in InitFinder has run.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ea2
{
    public class Interaction_0x7ea2_Widget : InteractionBaseWidget
    {
        public const string AB = null;


        public GameObject GameMange { get; private set; }
        public GameObject PlayCameraPoint { get; private set; }

        protected Interaction_0x7ea2_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GameMange = BaseView.FindObject("GameMange", transform);
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
        }
    }
}
