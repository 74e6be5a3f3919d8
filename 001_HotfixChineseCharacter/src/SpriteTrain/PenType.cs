/*
 * Four pen styles fixed at 0 to 3, with 默认 = 0 as the default value.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public enum PenType
    {
        默认 = 0,
        草莓 = 1,
        花 = 2,
        大饼 = 3,
    }
}
