/*
 * Option widget for the 选字填句 bar. It keeps the base behaviour unchanged: it passes its transform
 * to the base constructor and calls the base InitFinder.
 */
using Hotfix.ChineseCharacter.Table;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 选字填句
    /// </summary>
    public class HlAttackXZTJOptionWidget : HlAttackQuestionOptionBaseWidget
    {
        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #region Construction

        protected HlAttackXZTJOptionWidget(Transform transform) : base(transform)
        {
        }

        #endregion
    }
}
