namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Each value matches an octopus animation of the same name, so the names must stay in step
    /// with the animations.
    /// </summary>
    public enum ColorType
    {
        /// <summary>
        /// 和章鱼动画"红色系"对应的
        /// </summary>
        红色系 = 0,

        /// <summary>
        /// 和章鱼动画"黄色系"对应的
        /// </summary>
        黄色系,

        /// <summary>
        /// 和章鱼动画"蓝色系"对应的
        /// </summary>
        蓝色系,

        /// <summary>
        /// 和章鱼动画"彩色系"对应的
        /// </summary>
        彩色系,

        /// <summary>
        /// 和章鱼动画"黑色系"对应的
        /// </summary>
        黑色系,

        /// <summary>
        /// 和章鱼动画"白色系"对应的
        /// </summary>
        白色系,
    }
}
