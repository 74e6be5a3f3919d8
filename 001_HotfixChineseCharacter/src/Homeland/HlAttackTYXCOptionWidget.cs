/*
 * Option widget for the 听音选词 bar. It keeps the base option behaviour, only passing its transform
 * to the base constructor and calling the base InitFinder.
 */
using Hotfix.ChineseCharacter.Table;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 听音选词
    /// </summary>
    public class HlAttackTYXCOptionWidget : HlAttackQuestionOptionBaseWidget
    {
        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #region Construction

        protected HlAttackTYXCOptionWidget(Transform transform) : base(transform)
        {
        }

        #endregion
    }
}
