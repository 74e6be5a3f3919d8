/*
 * Root view of the interaction, exposing the game-manager and play-camera-point objects found by
 * name under it.
 */
using Hotfix.ChineseCharacter;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6728
{
    public class Interaction_0x6728_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// AB is a constant null here.
        /// </summary>
        public const string AB = null;

        public GameObject GameManage { get; private set; }

        public GameObject PlayCameraPoint { get; private set; }

        protected Interaction_0x6728_Widget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            GameManage = BaseView.FindObject("GameManage", transform);
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
        }
    }
}
