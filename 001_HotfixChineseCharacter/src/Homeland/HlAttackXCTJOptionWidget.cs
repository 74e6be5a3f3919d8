/*
 * Option widget for the 选词填句 bar. It adds nothing of its own: it forwards its transform to the
 * base constructor and calls the base InitFinder.
 */
using Hotfix.ChineseCharacter.Table;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 选词填句
    /// </summary>
    public class HlAttackXCTJOptionWidget : HlAttackQuestionOptionBaseWidget
    {
        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #region Construction

        protected HlAttackXCTJOptionWidget(Transform transform) : base(transform)
        {
        }

        #endregion
    }
}
