/*
 * Scene widget for the 0x65e7 interaction step. Its InitFinder looks up the "playCamera" and
 * "djPoints" children by name, and the step's block reads them to move the camera and to place the
 * sugar-point controller.
 */
using Cinemachine;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e7
{
    public class Interaction_0x65e7_Widget : InteractionBaseWidget
    {
        public GameObject PlayCamera { get; private set; }
        public GameObject DjPoints { get; private set; }

        /// <summary>
        /// No bundle path of its own is given here. The widget is built from a transform that
        /// already exists.
        /// </summary>
        public const string AB = null;
        protected Interaction_0x65e7_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Both lookups are by child name under this widget's transform, so renaming those
            // prefab children breaks the block's InitWidget.
            PlayCamera = BaseView.FindObject("playCamera", transform);
            DjPoints = BaseView.FindObject("djPoints", transform);

        }
    }
}
