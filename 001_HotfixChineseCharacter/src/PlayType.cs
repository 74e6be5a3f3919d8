using System.ComponentModel;
namespace Hotfix.ChineseCharacter 
{

    /// <summary>
    /// Each member carries a Description attribute, so the displayed name can be read from the
    /// value; renaming a member does not change that text.
    /// </summary>
    public enum PlayType
    {
        /// <summary>
        /// 听音辨字
        /// </summary>
        [Description("听音辨字")]
        Listen,
        /// <summary>
        /// 看图识字
        /// </summary>
        [Description("看图识字")]
        Look,
        /// <summary>
        /// 组词
        /// </summary>
        [Description("组词")]
        WordGroup,
        /// <summary>
        /// 组句
        /// </summary>
        [Description("组句")] 
        WordStone,
        /// <summary>
        /// 读
        /// </summary>
        [Description("读")]
        Read,
        /// <summary>
        /// 写
        /// </summary>
        [Description("写")]
        Write
    }
}
