/*
 * Finds the girl, the mouth-treatment root and the mouth camera by name under the interaction
 * prefab's root. The step block then builds its girl and treatment controllers on Girl and
 * TreatMouth.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace  Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53e3
{
    public class Interaction_0x53e3Widget : InteractionBaseWidget
    {
        /// <summary>
        /// Asset path of this interaction's prefab.
        /// </summary>
        public const string AB = "z_0x53e3.seg/prefab/interaction_0x53e3.prefab";
        public GameObject Girl { get; private set; }
        public GameObject TreatMouth { get; private set; }
        public GameObject MouthCamera { get; private set; }

        protected Interaction_0x53e3Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Girl = BaseView.FindObject("Girl", transform);
            TreatMouth = BaseView.FindObject("TreatMouth", transform);
            MouthCamera = BaseView.FindObject("MouthCamera", transform);
        }
    }
}
