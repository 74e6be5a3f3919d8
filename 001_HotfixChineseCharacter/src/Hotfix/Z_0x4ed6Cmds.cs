/*
 * Holds a mask-click key and a FLY_UI key, both prefixed z_0x4ed6cmds_.
 */
namespace Hotfix
{
    public static class Z_0x4ed6Cmds
    {
        //点击遮罩
        public const string CLICK_MASK = "z_0x4ed6cmds_click_mask";
        public const string FLY_UI = "z_0x4ed6cmds_fly_ui";
    }
}
