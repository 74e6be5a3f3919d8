/*
 * Reasons a map is entered by force; None is the default 0.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 强制进入地图的原因
    /// </summary>
    public enum MapForceEnterType
    {
        None,
        重新选择宝宝登录,
        家长中心_学习设置,
        去学习,
        识字通关_测试模块,
    }
}
