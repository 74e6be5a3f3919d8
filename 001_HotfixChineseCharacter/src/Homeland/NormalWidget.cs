/*
 * Adds nothing beyond BaseWidget; its InitFinder only calls the base version.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
public class NormalWidget : BaseWidget
{
    protected NormalWidget(Transform transform) : base(transform) { }

    #region baseView 函数
    protected override void InitFinder()
    {
        base.InitFinder();
    }


    #endregion
}
}
