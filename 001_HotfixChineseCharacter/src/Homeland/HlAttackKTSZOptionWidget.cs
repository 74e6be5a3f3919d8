/*
 * Option button for the picture-to-character bar; it adds nothing to the base option widget.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackKTSZOptionWidget : HlAttackQuestionOptionBaseWidget
    {
        protected HlAttackKTSZOptionWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
