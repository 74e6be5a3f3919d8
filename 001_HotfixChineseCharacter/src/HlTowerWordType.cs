/*
 * The word categories take the values 0 to 3, in the order they are declared.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 挑战塔出题用字的类别
    /// </summary>
    public enum HlTowerWordType
    {
        错字,
        大于五划字,
        未学字,
        已学字,
    }
}
