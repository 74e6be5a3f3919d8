namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 年级类型
    /// </summary>
    public enum GradeType
    {
        /// <summary>
        /// 等待的年级类型
        /// </summary>
        None = 0,

        /// <summary>
        /// 幼儿园小班
        /// </summary>
        识字启蒙 = 1,

        /// <summary>
        /// 幼儿园大班
        /// </summary>
        识字基础 = 2,

        /// <summary>
        /// 小学一年级
        /// </summary>
        识字拓展 = 3,
    }
}
