/*
 * Two keys for the cake game's dotted line: setting it and toggling whether it is shown.
 */
namespace Hotfix
{
    public static class W_MakeCakeCmds
    {
        //设置虚线
        public const string SET_DOT_LINE = "w_makecakecmds_set_dot_line";

        //是否显示虚线
        public const string IS_SHOW_DOT_LINE = "w_makecakecmds_is_show_dot_line";
    }
}
