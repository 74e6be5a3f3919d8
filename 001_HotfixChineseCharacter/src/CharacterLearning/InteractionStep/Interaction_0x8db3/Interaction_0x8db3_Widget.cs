/*
 * Finds the interaction's scene objects by path under its root during InitFinder and exposes them
 * as read-only properties: the person, the camera, the HealingFoot group, and the fluoroscope with
 * its Contain child, trash can, bandage and tweezer inside that group. Every path is relative to
 * transform, so renaming or moving a child in the prefab breaks the matching lookup.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8db3
{
    public class Interaction_0x8db3_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// AB is null here, unlike OptionItem_BandageWidget, which names its prefab path.
        /// </summary>
        public const string AB = null;
        public GameObject Person { get; private set; }
        public GameObject Camera { get; private set; }
        public GameObject HealingFoot { get; private set; }
        public GameObject Fluoroscope { get; private set; }
        public GameObject Contain { get; private set; }
        public GameObject Trashcan { get; private set; }
        public GameObject Bandage { get; private set; }
        public GameObject Tweezer { get; private set; }

        protected Interaction_0x8db3_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Person = BaseView.FindObject("Person", transform);
            Camera = BaseView.FindObject("Camera", transform);
            HealingFoot = BaseView.FindObject("HealingFoot", transform);
            Fluoroscope = BaseView.FindObject("HealingFoot/Fluoroscope", transform);
            Contain = BaseView.FindObject("HealingFoot/Fluoroscope/Contain", transform);
            Trashcan = BaseView.FindObject("HealingFoot/Trashcan", transform);
            Bandage = BaseView.FindObject("HealingFoot/Bandage", transform);
            Tweezer = BaseView.FindObject("HealingFoot/tweezer", transform);
        }
    }
}
