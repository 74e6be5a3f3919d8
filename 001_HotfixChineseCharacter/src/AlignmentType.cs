namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Values are set explicitly from 0 to 3, so stored numbers stay the same if members are
    /// reordered.
    /// </summary>
    public enum AlignmentType
    {
        /// <summary>
        /// 左对齐
        /// </summary>
         Left = 0,
        /// <summary>
        /// 右对齐
        /// </summary>
         Right = 1,
        /// <summary>
        /// 上对齐
        /// </summary>
         Up = 2,
        /// <summary>
        /// 下对齐
        /// </summary>
         Down = 3,
    }
}
