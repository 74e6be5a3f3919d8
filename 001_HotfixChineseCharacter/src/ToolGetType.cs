/*
 * Ways a tool gets unlocked, with 默认解锁 as value zero.
 */
namespace Hotfix.ChineseCharacter
{
    public enum ToolGetType
    {
        默认解锁,
        小红花解锁,
        礼物盒解锁,
        挑战塔解锁,
        测试解锁,
        幼小衔接,
    }
}
