namespace Hotfix.ChineseCharacter.WordTable
{
    /// <summary>
    /// 识字大师表cmds
    /// </summary>
    public static class WordTableCmds
    {
        /// <summary>
        /// 生字表
        /// </summary>
        public const string WORD_TABLE = "wordtablecmds_word_table";

        /// <summary>
        /// 游戏开始
        /// </summary>
        public const string GAME_BRGIN = "wordtablecmds_game_begin";


        /// <summary>
        /// 显示页面
        /// </summary>
        public const string SHOW_PAGE = "wordtablecmds_show_page";

        /// <summary>
        /// 关闭页面
        /// </summary>
        public const string CLOSE_PAGE = "wordtablecmds_close_page";

        /// <summary>
        /// 返回按钮原始父物体
        /// </summary>
        public const string BACK_BUTTON_ORIGINAL_PARENT = "wordtablecmds_back_button_original_parent";

        /// <summary>
        /// 返回按钮新父物体
        /// </summary>
        public const string BACK_BUTTON_NEW_PARENT = "wordtablecmds_back_button_new_parent";

        /// <summary>
        /// 打开Search遮罩
        /// </summary>
        public const string OPEN_SEARCH_MASK = "wordtablecmds_open_search_mask";

        /// <summary>
        /// 显示Study窗口
        /// </summary>
        public const string SHOW_STUDY_WINDOW = "wordtablecmds_show_study_window";

        /// <summary>
        /// 显示跳过提示文本
        /// </summary>
        public const string SHOW_SKIP_TIP = "wordtablecmds_show_skip_tip";

        /// <summary>
        /// 关闭跳过提示
        /// </summary>
        public const string CLOSE_SKIP_TIP = "wordtablecmds_close_skip_tip";

        /// <summary>
        /// 点击跳过
        /// </summary>
        public const string CLICK_SKIP = "wordtablecmds_click_skip";

        /// <summary>
        /// 显示跳转表
        /// </summary>
        public const string SHOW_SKIP_TABLE = "wordtablecmds_show_skip_table";

        /// <summary>
        /// 加载完成
        /// </summary>
        public const string LOAD_FINISH = "wordtablecmds_load_finish";

        /// <summary>
        /// 显示全部字库下载提示
        /// </summary>
        public const string SHOW_ALL_DOWNLOAD_TIP = "wordtablecmds_show_all_download_tip";

        /// <summary>
        /// 发送右侧按钮组
        /// </summary>
        public const string SEND_RIGHT_BUTTONS = "wordtablecmds_send_right_buttons";

        /// <summary>
        /// 刷新表状态
        /// </summary>
        public const string REFRESH_TABLE = "wordtablecmds_refresh_table";

        /// <summary>
        /// 搜索-其他关卡
        /// </summary>
        public const string SEARCH_WORD_OTHER_STAGE = "wordtablecmds_search_word_other_stage";

        /// <summary>
        /// 点击表菜单按钮
        /// </summary>
        public const string CLICK_TABLE_MENU_BUTTON = "wordtablecmds_click_table_menu_button";

        /// <summary>
        /// 保存表状态
        /// </summary>
        public const string SAVE_TABLE_STATE = "wordtablecmds_save_table_state";

        /// <summary>
        /// 表切换到生字窗口
        /// </summary>
        public const string TABLE_TO_STUDY_WINDOW = "wordtablecmds_table_to_study_window";

        /// <summary>
        /// 点击独占练习最后按钮
        /// </summary>
        public const string CLICK_EXCLUSIVE_LAST_BUTTON = "wordtablecmds_click_exclusive_last_button";

        /// <summary>
        /// 点击独占练习题目按钮
        /// </summary>
        public const string CLICK_EXCLUSIVE_QUESTION_BUTTON = "wordtablecmds_click_exclusive_question_button";

        /// <summary>
        /// 进入独占练习
        /// </summary>
        public const string ENTER_EXCLUSIVE_EXERCISE = "wordtablecmds_enter_exclusive_exercise";

        /// <summary>
        /// 开始下载
        /// </summary>
        public const string START_DOWNLOAD = "wordtablecmds_start_download";

        /// <summary>
        /// 开始下载全部
        /// </summary>
        public const string START_DOWNLOAD_ALL = "wordtablecmds_start_download_all";

        /// <summary>
        /// 停止下载
        /// </summary>
        public const string STOP_DOWNLOAD = "wordtablecmds_stop_download";

        /// <summary>
        /// 下载验证，会显示文本提示并开始下载
        /// </summary>
        public const string DOWNLOAD_VERIFY = "wordtablecmds_download_verify";

        /// <summary>
        /// 下载全部验证，会显示文本提示并开始下载
        /// </summary>
        public const string DOWNLOAD_ALL_VERIFY = "wordtablecmds_download_all_verify";

        /// <summary>
        /// 下载题目面板验证
        /// </summary>
        public const string DOWNLOAD_QUESTION_PANEL_VERIFY = "wordtablecmds_download_question_panel_verify";

        /// <summary>
        /// 下载生字窗口验证
        /// </summary>
        public const string DOWNLOAD_SYUDY_WINDOW_VERIFY = "wordtablecmds_download_study_window_verify";

        /// <summary>
        /// 下载系统按钮验证
        /// </summary>
        public const string DOWNLOAD_SYSTEM_BUTTON_VERIFY = "wordtablecmds_download_system_button_verify";

        /// <summary>
        /// 下载纠错验证
        /// </summary>
        public const string DOWNLOAD_WRONG_VERIFY = "wordtablecmds_download_wrong_verify";

        /// <summary>
        /// 注册自动下载
        /// </summary>
        public const string REGISTER_AUTO_DOWNLOAD = "wordtablecmds_register_auto_download";

        /// <summary>
        /// 移除自动下载
        /// </summary>
        public const string REMOVE_AUTO_DOWNLOAD = "wordtablecmds_remove_auto_download";

        /// <summary>
        /// 停止自动下载
        /// </summary>
        public const string STOP_AUTO_DOWNLOAD = "wordtablecmds_stop_auto_download";

        /// <summary>
        /// 下载生字窗口成功
        /// </summary>
        public const string DOWNLOAD_SYUDY_WINDOW_SUCCESS = "wordtablecmds_download_study_window_success";

        /// <summary>
        /// 电视选择全部类型
        /// </summary>
        public const string TV_CHOOSE_ALL_TYPE = "wordtablecmds_tv_choose_all_type";

        /// <summary>
        /// 电视选择当前关卡
        /// </summary>
        public const string TV_CHOOSE_CURRENT_STAGE = "wordtablecmds_tv_choose_current_stage";
    }
}
