/*
 * Eight games, numbered 0 (钓鱼) to 7 (捕鱼) in declaration order.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 学习限制的玩法
    /// </summary>
    public enum LearnedLimitType
    {
        钓鱼,
        打靶,
        打稻草人,
        摘水果,
        过河,
        敲鼓,
        挑战塔,
        捕鱼,
    }
}
