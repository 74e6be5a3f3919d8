/*
 * Event keys for resetting, showing, hiding and blinking the toy assembly UI and for setting the
 * small toy animation; each value carries the lowercased class prefix.
 */
namespace Hotfix
{
    public static class W_AssamblyToyCmds
    {
        // 重置ui
        public const string RESET_U_I = "w_assamblytoycmds_reset_u_i";

        // 显示ui
        public const string SHOW_U_I = "w_assamblytoycmds_show_u_i";

        //隐藏ui
        public const string HIDE_U_I = "w_assamblytoycmds_hide_u_i";

        //闪烁ui
        public const string BLINK_U_I = "w_assamblytoycmds_blink_u_i";

        //设置小玩具动画
        public const string TOY_U_I = "w_assamblytoycmds_toy_u_i";
    }
}
