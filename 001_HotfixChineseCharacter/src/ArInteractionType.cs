namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// AR棋盘交互工具类型
    /// </summary>
    public enum ArInteractionType
    {
        /// <summary>
        /// 串串
        /// </summary>
        Skewers = 0,

        /// <summary>
        /// 小熊钓鱼工具类,钓鱼游戏
        /// </summary>
        CatchFish,

        /// <summary>
        /// 救小滴答
        /// </summary>
        救小滴答,
        
        /// <summary>
        /// 爬梯踩怪
        /// </summary>
        爬梯踩怪,
    }
    
}
