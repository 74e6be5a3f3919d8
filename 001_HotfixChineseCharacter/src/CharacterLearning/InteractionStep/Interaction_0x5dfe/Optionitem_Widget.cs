/*
 * An option bar item wrapping an instantiated option prefab, with its AB constant set to the bear
 * prefab path.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5dfe
{
    public class Optionitem_Widget : OptionItemObjBaseWidget
    {
        public new const string AB = "z_0x5dfe.seg/prefab/bear.prefab";

        protected Optionitem_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
