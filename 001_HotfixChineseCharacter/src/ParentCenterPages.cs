namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 家长中心页面
    /// </summary>
    public enum ParentCenterPages
    {
        /// <summary>
        /// None is 0, the value when no parent-centre page is chosen.
        /// </summary>
        None,
        学习设置,
        账户中心,
        每日报告,
        离线缓存,
        跳字设置,
    }
}
