/*
 * Five magic liquid kinds, valued 0 to 4, so default(MagicLiquidType) is 羽毛.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{

    public enum MagicLiquidType
    { 
        羽毛,
        彩虹露珠,
        星星,
        花瓣,
        火花,
    }
}
