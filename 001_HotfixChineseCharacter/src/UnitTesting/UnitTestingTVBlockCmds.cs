namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 积木TV有关命令
    /// </summary>
    public static class UnitTestingTVBlockCmds
    {
        /// <summary>
        /// 移除TV积木配置
        /// </summary>
        public const string REMOVE_TV_CONFIG = "unittestingtvblockcmds_remove_tv_config";

        /// <summary>
        /// 绑定TV按钮
        /// </summary>
        public const string BIND_TV_BUTTON = "unittestingtvblockcmds_bind_tv_button";

        /// <summary>
        /// TV按钮监听切换
        /// </summary>
        public const string TV_BUTTON_LISTEN_SWITCH = "unittestingtvblockcmds_tv_button_listen_switch";
    }
}
