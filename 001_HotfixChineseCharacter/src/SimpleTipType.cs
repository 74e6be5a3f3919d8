/*
 * Simple tip kinds, from low device storage to messages from parents.
 */
namespace Hotfix.ChineseCharacter
{
    public enum SimpleTipType
    {
        设备空间不足,
        离线状态提醒,
        无网络提示,
        流量不足提示,
        使用流量提示,
        来自家长
    }
}
