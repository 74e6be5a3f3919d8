/*
 * Two hide modes, with 不隐藏 = 0 as the default value.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public enum RabbitHideType
    {
        不隐藏 = 0,
        全隐藏 = 1,
    }
}
