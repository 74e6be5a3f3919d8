/*
 * Five interactive object kinds, fixed at 0 to 4.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public enum DessertWorldInteractiveType
    {
        粉色奶油 = 0,
        爱心地砖 = 1,
        浮桥 = 2,
        浮桥_单块 = 3,
        拱门 = 4,
    }
}
