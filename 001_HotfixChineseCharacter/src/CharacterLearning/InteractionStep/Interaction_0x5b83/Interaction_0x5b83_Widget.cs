/*
 * Resolves the interaction prefab's named child objects once, in InitFinder, and exposes them as
 * read-only properties the block uses to attach its controls.
 */
using UnityEngine;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5b83.z_0x5b83_seg;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b83 {
    public class Interaction_0x5b83_Widget : InteractionBaseWidget {
        public const string AB = null;

        public GameObject Tou_shi_qi { get; private set; }

        public GameObject Doors { get; private set; }

        public GameObject LeftDoor { get; private set; }

        public GameObject RightDoor { get; private set; }

        public GameObject It_interaction { get; private set; }

        public GameObject Animals { get; private set; }

        protected Interaction_0x5b83_Widget(Transform transform) : base(transform) { }

        protected override void InitFinder() {
            base.InitFinder();
            // Paths are relative to this widget's transform. Animals must hold the five animal
            // children the block reads by index, and Doors must contain LeftDoor and RightDoor,
            // which the block finds again by name.
            Tou_shi_qi = FindObject("PageItems/投食器", transform);
            Doors = FindObject("PageItems/Doors", transform);
            LeftDoor = FindObject("PageItems/Doors/LeftDoor", transform);
            RightDoor = FindObject("PageItems/Doors/RightDoor", transform);
            It_interaction = FindObject("It_interaction", transform);
            Animals = FindObject("It_interaction/Animals", transform);
        }
    }
}
