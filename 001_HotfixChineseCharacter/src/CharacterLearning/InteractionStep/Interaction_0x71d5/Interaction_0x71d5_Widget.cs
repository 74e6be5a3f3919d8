/*
 * Looks up the Bird, Path and EatWorms children by name under this widget's transform during
 * InitFinder and exposes them through properties with private setters.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x71d5
{
    public class Interaction_0x71d5_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        public GameObject Bird { get; private set; }
        public GameObject Path { get; private set; }
        public GameObject EatWorms { get; private set; }

        protected Interaction_0x71d5_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Bird = BaseView.FindObject("Bird", transform);
            Path = BaseView.FindObject("Path", transform);
            EatWorms = BaseView.FindObject("EatWorms", transform);
        }
    }
}
