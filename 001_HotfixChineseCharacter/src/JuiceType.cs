/*
 * Fifteen juice colours take the values 0 (黑色果汁) to 14 (淡橙色果汁) in declaration order.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 果汁颜色
    /// </summary>
    public enum JuiceType
    {
        黑色果汁,
        彩色果汁,
        黄色果汁,
        红色果汁,
        白色果汁,
        蓝色果汁,
        粉色果汁,
        橙色果汁,
        紫色果汁,
        淡黄色果汁,
        淡蓝色果汁,
        绿色果汁,
        淡绿色果汁,
        淡紫色果汁,
        淡橙色果汁,
    }
}
