/*
 * Option widget for the question bar above that adds no behaviour of its own to the base option.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackTYBZOptionWidget : HlAttackQuestionOptionBaseWidget
    {
        protected HlAttackTYBZOptionWidget(Transform transform) : base(transform)
        {
        }


        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
