/*
 * Command keys for the training module, covering page show and hide, game start, member center,
 * settings, VIP, automatic entry, menu buttons and downloads. Every value is "trainmodulecmds_"
 * followed by the lower-case constant name. Because the members are const, any code using them
 * embeds the string at compile time.
 */
namespace Hotfix.ChineseCharacter.TrainModule
{
    /// <summary>
    /// 训练模块 cmd
    /// </summary>
    public static class TrainModuleCmds
    {
        public const string TRAIN_MODULE = "trainmodulecmds_train_module";
        public const string START_GAME = "trainmodulecmds_start_game";
        public const string ENTER_MEMBER_CENTER = "trainmodulecmds_enter_member_center";
        public const string SHOW_PAGE = "trainmodulecmds_show_page";
        public const string HIDE_PAGE = "trainmodulecmds_hide_page";
        /// <summary>
        /// The three FINISH keys are separate from SHOW_PAGE and the load requests, so each one is
        /// its own string.
        /// </summary>
        public const string SHOW_PAGE_FINISH = "trainmodulecmds_show_page_finish";
        public const string MAIN_PAGE_LOAD_FINISH = "trainmodulecmds_main_page_load_finish";
        public const string EXERCISE_PAGE_LOAD_FINISH = "trainmodulecmds_exercise_page_load_finish";
        public const string SHOW_SETTING_PANEL = "trainmodulecmds_show_setting_panel";
        public const string REQUIRE_VIP = "trainmodulecmds_require_vip";
        /// <summary>
        /// 自动进入指定训练类型页面
        /// </summary>
        public const string AUTO_ENTER_EX_PLAY_PART = "trainmodulecmds_auto_enter_ex_play_part";
        /// <summary>
        /// The stage and auto page variants follow the naming of AUTO_ENTER_EX_PLAY_PART, each with
        /// its own value.
        /// </summary>
        public const string AUTO_ENTER_STAGE_PLAY_PART = "trainmodulecmds_auto_enter_stage_play_part";
        public const string AUTO_ENTER_AUTO_PAGE_PLAY_PART = "trainmodulecmds_auto_enter_auto_page_play_part";
        /// <summary>
        /// 菜单按钮选中，需要其他模块调用，触发训练模块菜单产生selected的状态
        /// </summary>
        public const string MENU_BUTTON_SELECT = "trainmodulecmds_menu_button_select";
        /// <summary>
        /// MENU_BUTTON_CLICK is a different key from MENU_BUTTON_SELECT.
        /// </summary>
        public const string MENU_BUTTON_CLICK = "trainmodulecmds_menu_button_click";
        public const string EXERCISE_PAGE_ENTER_TRAIN_GAME = "trainmodulecmds_exercise_page_enter_train_game";
        /// <summary>
        /// 下载
        /// </summary>
        public const string START_DOWNLOAD = "trainmodulecmds_start_download";
        public const string STOP_DOWNLOAD = "trainmodulecmds_stop_download";
        /// <summary>
        /// The plain, auto and stage verify keys are three distinct strings, and
        /// START_DOWNLOAD_STAGE differs from START_DOWNLOAD.
        /// </summary>
        public const string DOWNLOAD_VERIFY = "trainmodulecmds_download_verify";
        public const string AUTO_DOWNLOAD_VERIFY = "trainmodulecmds_auto_download_verify";
        public const string STAGE_DOWNLOAD_VERIFY = "trainmodulecmds_stage_download_verify";
        public const string START_DOWNLOAD_STAGE = "trainmodulecmds_start_download_stage";
    }
}
