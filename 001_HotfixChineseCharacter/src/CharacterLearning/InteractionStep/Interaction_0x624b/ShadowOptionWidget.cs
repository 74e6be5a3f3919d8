/*
 * Option widget that adds nothing to its base except a public integer type.
 */
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x624b
{
    public class ShadowOptionWidget : OptionItemObjBaseWidget
    {
        public  int type;
        protected ShadowOptionWidget(Transform transform) : base(transform)
        {
        }
    }
}
