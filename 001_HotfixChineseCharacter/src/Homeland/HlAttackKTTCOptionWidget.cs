/*
 * Option button for the picture-to-fill-in bar; it adds nothing to the base option widget.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackKTTCOptionWidget : HlAttackQuestionOptionBaseWidget
    {
        protected HlAttackKTTCOptionWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
