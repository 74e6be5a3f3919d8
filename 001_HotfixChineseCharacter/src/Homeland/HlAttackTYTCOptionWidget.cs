/*
 * Option widget for the fill-in-the-term bar that keeps the base option's behaviour and adds none
 * of its own.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackTYTCOptionWidget : HlAttackQuestionOptionBaseWidget
    {

        protected HlAttackTYTCOptionWidget(Transform transform) : base(transform)
        {
        }


        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
