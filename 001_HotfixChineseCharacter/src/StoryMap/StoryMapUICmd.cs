namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 漫游UI系统的命令
    /// </summary>
    public class StoryMapUICmd
    {
        /// <summary>
        /// 隐藏客户中心
        /// </summary>
        public const string HIDE_CUSTOMER_CENTER = "storymapuicmds_hide_customer_center";
        /// <summary>
        /// 进入客户中心
        /// </summary>
        public const string ON_ENTER_CUSTOMER = "storymapcmds_on_enter_customer";
        /// <summary>
        /// 退出客户中心
        /// </summary>
        public const string ON_EXIT_CUSTOMER = "storymapcmds_on_exit_customer";
        /// <summary>
        /// 点击去学习漫游页
        /// </summary>
        public const string ON_CLICK_GOTO_LEARNING = "storymapcmds_on_click_goto_learning";
        /// <summary>
        /// 确认换机
        /// </summary>
        public const string CONFIRM_CHANGE_PHONE = "storymapcmds_confirm_change_phone";
        /// <summary>
        /// 退出应用
        /// </summary>
        public const string QUIT_APP = "storymapcmds_quit_app";
        /// <summary>
        /// 定制下载完成
        /// </summary>
        public const string DOWNLOAD_CUSTOM_FINISH = "storymapcmds_download_custom_finish";
        /// <summary>
        /// 课程下载完成
        /// </summary>
        public const string DOWNLOAD_COURSEPLAN_FINISH = "storymapcmds_download_courseplan_finish";
        //家长退出登陆内部
        public const string LOGINOUT = "storymapcmds_login_out";
        //检查家长退出登陆内部
        public const string LOGINOUTCHECK = "storymapcmds_login_out_check";
        //打开学习调速
        public const string SHOWSETLEARNSPEED = "storymapcmds_show_set_learn_speed";
        //刷新学习速度显示
        public const string REFRESHLEARNSPEED = "storymapcmds_refresh_learn_speed";
        /// <summary>
        /// 限制分段下载异常次数
        /// </summary>
        public const string LIMITDOWNLOADVER = "storymapcmds_limit_download_ver";
        /// <summary>
        /// 进入奖励墙
        /// </summary>
        public const string ON_ENTER_AWARD_WALL = "storymapcmds_on_enter_award_wall";
        /// <summary>
        /// 退出奖励墙
        /// </summary>
        public const string ON_EXIT_AWARD_WALL = "storymapcmds_on_exit_award_wall";
        /// <summary>
        /// 检查计划差异
        /// </summary>
        public const string PLAN_VERIFY = "storymapcmds_plan_verify";
        /// <summary>
        /// 检查计划差异(下载完成)
        /// </summary>
        public const string PLAN_DOWNLOAD_VERIFY = "storymapuicmds_plan_download_verify";
        /// <summary>
        /// 设置年龄完成
        /// </summary>
        public const string SETAGE_FINISH = "storymapuicmds_set_age_finish";
        /// <summary>
        /// 下载课程完成
        /// </summary>
        public const string DOWNLOAD_CONNECT_COURSE = "storymapcmds_download_connect_course";
    }
}
