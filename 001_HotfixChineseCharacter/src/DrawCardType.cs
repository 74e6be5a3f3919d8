namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 抽卡的类型，由引导玩法中点击卡片片触发
    /// </summary>
    public enum DrawCardType
    {
        /// <summary>
        /// 通过新字测试
        /// </summary>
        新字测试,

        /// <summary>
        ///  学了2次新字后，才有机会抽到学习限制
        /// </summary>
        学习限制,
        
        /// <summary>
        /// Follows the learning limit type.
        /// </summary>
        精灵岛推送,
        
        /// <summary>
        /// Null is last, after every real draw type.
        /// </summary>
        Null,

    }
}
