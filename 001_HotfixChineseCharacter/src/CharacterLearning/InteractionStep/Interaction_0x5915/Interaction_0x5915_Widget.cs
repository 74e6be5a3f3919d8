/*
 * An interaction widget that looks up two named children in InitFinder and exposes them. The step
 * block attaches its sun controller and its cloud-changing controller to these two objects.
 */
using static Hotfix.AppCore;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5915
{
    public class Interaction_0x5915_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject Sunset { get; private set; }
        public GameObject RhythmSunset { get; private set; }

        protected Interaction_0x5915_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Sunset = BaseView.FindObject("夕阳", transform);
            RhythmSunset = BaseView.FindObject("[节奏变晚霞]", transform);
        }
    }
}
