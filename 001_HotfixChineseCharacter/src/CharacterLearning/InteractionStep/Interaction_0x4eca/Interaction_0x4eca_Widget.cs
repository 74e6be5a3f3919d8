/*
 * Looks up the three scene objects that the 0x4eca block wires together: the Jin_interaction root,
 * plus the StarPoints and JinPlayer children under it. All three are searched from this widget's
 * transform and are available only after InitFinder has run.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eca
{
    public class Interaction_0x4eca_Widget : InteractionBaseWidget
    {
        public const string AB = "";

        public GameObject Jin_interaction { get; private set; }
        public GameObject StarPoints { get; private set; }
        public GameObject JinPlayer { get; private set; }

        protected Interaction_0x4eca_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Jin_interaction = BaseView.FindObject("Jin_interaction", transform);
            StarPoints = BaseView.FindObject("Jin_interaction/StarPoints", transform);
            JinPlayer = BaseView.FindObject("Jin_interaction/JinPlayer", transform);
        }
    }
}
