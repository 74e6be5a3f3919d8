/*
 * Three const string identifiers. OPEN_PERMISSION_SET uses the permissioncheckcmds_ prefix, while
 * CANCEL_PERMISSION_SET and SKIP_PERMISSION use audioplaymanagercmds_, so their text names a
 * different class.
 */
using XPI;

namespace Hotfix
{
    public static class PermissionCheckCmds
    {
        /// <summary>
        /// 跳出权限后
        /// </summary>
        public const string OPEN_PERMISSION_SET = "permissioncheckcmds_open_permission_set";

        /// <summary>
        /// 退出游戏
        /// </summary>
        public const string CANCEL_PERMISSION_SET = "audioplaymanagercmds_cancel_permission_set";

        /// <summary>
        /// 保持权限按钮状态
        /// </summary>
        public const string SKIP_PERMISSION = "audioplaymanagercmds_skip_permission";
    }
}
