/*
 * Five interactive object kinds numbered 0 to 4.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public enum MagicParkInteractiveType
    {
        喇叭花 = 0,
        花拱门 = 1,
        普通花朵 = 2,
        林鸟 = 3,
        水池 = 4,
    }
}
