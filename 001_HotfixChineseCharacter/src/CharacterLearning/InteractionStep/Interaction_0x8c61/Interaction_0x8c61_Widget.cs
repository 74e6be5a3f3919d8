/*
 * Holds references to the parts of the interaction prefab. InitFinder finds Elephant and TreatNose
 * under the root, and Fluoroscope, LaserMachine and Spray under TreatNose.
 * Interaction_0x8c61_Block then wraps each of them in its own widget.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8c61
{
    public class Interaction_0x8c61_Widget : InteractionBaseWidget
    {
        public GameObject Elephant { get; private set; }
        public GameObject TreatNose { get; private set; }
        public GameObject Fluoroscope { get; private set; }
        public GameObject LaserMachine { get; private set; }
        public GameObject Spray { get; private set; }

        public const string AB = null;

        protected Interaction_0x8c61_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // These paths are relative to this widget's transform and must change with the prefab
            // hierarchy.
            Elephant = BaseView.FindObject("Elephant", transform);
            TreatNose = BaseView.FindObject("TreatNose", transform);
            Fluoroscope = BaseView.FindObject("TreatNose/Fluoroscope", transform);
            LaserMachine = BaseView.FindObject("TreatNose/LaserMachine", transform);
            Spray = BaseView.FindObject("TreatNose/Spray", transform);
        }
    }
}
