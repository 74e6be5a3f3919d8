/*
 * Command names for the sharing flow: setting a share up with or without a sprite, showing,
 * hiding, sending or giving up a share, reporting success and image readiness, and the reward and
 * push result popups and their closing.
 */
namespace Hotfix {
    /// <summary>
    /// SHARE_RESULT_CLOSED and SHARE_PUSH_POP_CLOSED carry the same comment but hold different
    /// strings, so each one is matched only by its own text.
    /// </summary>
    public static class ShareInformationCmds {
        //初始化分享
        public const string INIT_SHARE = "shareinformationcmds_init_share";
        //初始化含有精灵的分享
        public const string INIT_SHARE_WITH_SPRITE = "shareinformationcmds_init_share_with_sprite";

        //展示分享
        public const string SHOW_SHARE = "shareinformationcmds_show_share";

        //隐藏分享
        public const string HIDE_SHARE = "shareinformationcmds_hide_share";

        //分享信息
        public const string SHARE_INFORMATION = "shareinformationcmds_share_information";

        //分享成功
        public const string SHARE_INFORMATION_SUCCESS = "shareinformationcmds_share_information_success";
        
        //奖励图片出现命令
        public const string SHOW_SHARE_REWARD = "shareinformationcmds_show_share_reward";
        
        //展示分享Push结果弹出框
        public const string SHOW_SHARE_PUSH_POP = "shareinformationcmds_show_share_push_pop";

        //放弃分享
        public const string GIVE_UP_SHARE = "shareinformationcmds_give_up_share";
        
        //关闭分享结果弹窗
        public const string SHARE_RESULT_CLOSED = "shareinformationcmds_share_result_closed";
        
        //关闭分享结果弹窗
        public const string SHARE_PUSH_POP_CLOSED = "shareinformationcmds_share_push_pop_closed";
        
        //发送分享，防止触发多次获取截图操作
        public const string SEND_SHOW_SHARE = "shareinformationcmds_send_show_share";
        //图片准备成功
        public const string IMAGE_READY = "shareinformationcmds_image_ready";
    }
}
