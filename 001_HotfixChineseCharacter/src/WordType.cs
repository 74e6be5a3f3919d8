/*
 * Filters characters by learning status; 全部 at zero means all of them.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 汉字分类是否已学
    /// </summary>
    public enum WordType
    {
        全部,//0
        已学习,
        未学习,
        学错字,
        已跳过
    }
}
