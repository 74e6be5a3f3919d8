/*
 * Two keys that pop up and hide the bird's thinking bubble.
 */
namespace Hotfix
{
    public static class Z_0x5b83Cmds
    {
        public const string THINK_POPSHOW = "z_0x5b83cmds_think_popshow"; //小鸟思考气泡弹出
        public const string THINK_POPHIDE = "z_0x5b83cmds_think_pophide"; //小鸟思考气泡隐藏
    }
}
