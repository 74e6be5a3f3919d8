/*
 * Widget for this interaction step that finds two child objects by name under its transform and
 * exposes them as Cloud and HitCloud.
 */
using Babybus.Evo.Paint;
using Babybus.Evo.ScriptEngine;
using Cinemachine;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e91;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e91
{
    public class Interaction_0x4e91_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        public GameObject Cloud { get; private set; }
        public GameObject HitCloud { get; private set; }

        protected Interaction_0x4e91_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // BaseView.FindObject looks each one up by name once, during InitFinder.
            this.Cloud = BaseView.FindObject("云朵", this.transform);
            this.HitCloud = BaseView.FindObject("[打云朵]", this.transform);
        }
    }
}
