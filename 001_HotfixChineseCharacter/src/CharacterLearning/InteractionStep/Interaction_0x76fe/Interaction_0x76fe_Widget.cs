/*
 * Locates the Shields and BlockWaterBall children under the lesson prefab; the step block attaches
 * its shield and water-ball controls to them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76fe
{
    public class Interaction_0x76fe_Widget: InteractionBaseWidget
    {
        public const string AB = null;
        public GameObject Shields { get; private set; }
        public GameObject BlockWaterBall { get; private set; }

        protected Interaction_0x76fe_Widget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Both properties are null until InitFinder has run.
            Shields = BaseView.FindObject("Shields", transform);

            BlockWaterBall = BaseView.FindObject("BlockWaterBall", transform);
        }
    }
}
