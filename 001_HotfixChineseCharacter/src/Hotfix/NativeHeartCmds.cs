/*
 * Two const string identifiers prefixed nativeheartcmds_. As constants they are inlined into
 * callers at compile time.
 */
using XPI;

namespace Hotfix
{
    public static class NativeHeartCmds
    {
        /// <summary>
        /// 向游戏发送确认进入设置界面
        /// </summary>
        public const string CONFIRM_ENTER_SETTING = "nativeheartcmds_confirm_enter_setting";

        /// <summary>
        /// 向服务器发送确认选中baby
        /// </summary>
        public const string CHECK_SELECT_BABY = "nativeheartcmds_check_select_baby";
    }
}
