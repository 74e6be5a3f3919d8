/*
 * Option button for the picture-to-term bar; it adds nothing to the base option widget.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackKTXCOptionWidget : HlAttackQuestionOptionBaseWidget
    {
        protected HlAttackKTXCOptionWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
