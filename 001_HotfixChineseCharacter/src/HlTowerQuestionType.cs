/*
 * The question types take the values 0 to 5, in the order they are declared.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 挑战塔题型
    /// </summary>
    public enum HlTowerQuestionType
    {
        听音辨字,
        听音组词,
        记忆字卡,
        判断题,
        找茬,
        听音选词,
    }
}
