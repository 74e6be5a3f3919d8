/*
 * 默认 has the value 0, so default(HlTowerAnswerState) is 默认.
 */
namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 挑战塔选项的作答状态
    /// </summary>
    public enum HlTowerAnswerState
    {
        默认,
        答对,
        答错,
    }
}
