namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// Setting message ids; the open and closed ids are separate strings, so a listener must
    /// register for each.
    /// </summary>
    public static class LearningSettingCmds
    {
        /// <summary>
        /// 学习设置界面已打开时
        /// </summary>
        public const string SETTING_PANEL_OPENED = "learningsettingcmds_setting_panel_opened";
        /// <summary>
        /// 学习设置界面已关闭时
        /// </summary>
        public const string SETTING_PANEL_CLOSED = "learningsettingcmds_setting_panel_closed";
        /// <summary>
        /// 点击学习设置按钮时
        /// </summary>
        public const string SETTING_BUTTON_CLICKED = "learningsettingcmds_setting_button_clicked";
        /// <summary>
        /// 学习设置界面点击弹窗VIP
        /// </summary>
        public const string SHOW_SETTING_VIP = "learningsettingcmds_show_setting_vip";
        /// <summary>
        /// 当改变学习链接设置时
        /// </summary>
        public const string LEARNING_LINK_UPDATE = "learningsettingcmds_learning_link_update";
        /// <summary>
        /// 当改变写字设置时
        /// </summary>
        public const string WRITE_STYLE_UPDATE = "learningsettingcmds_write_style_update";
        /// <summary>
        /// 当改变跟读评测设置时
        /// </summary>
        public const string READ_LEVEL_UPDATE = "learningsettingcmds_read_level_update";
        /// <summary>
        /// 让学习跳过设置显示
        /// </summary>
        public const string SHOW_SETTING_BUTTON = "learningsettingcmds_show_setting_button";
        /// <summary>
        /// 让学习跳过设置隐藏
        /// </summary>
        public const string HIDE_SETTING_BUTTON = "learningsettingcmds_hide_setting_button";
        /// <summary>
        /// 设置界面打开
        /// </summary>
        public const string OPEN_SETTING = "learningsettingcmds_open_setting";
        /// <summary>
        /// 设置界面隐藏
        /// </summary>
        public const string HIDE_SETTING_PANEL = "learningsettingcmds_hide_setting_panel";
        /// <summary>
        /// 设置控制的状态
        /// </summary>
        public const string SET_CURRENT_STEP_STATE = "learningsettingcmds_set_current_step_state";
        /// <summary>
        /// 保存设置项的数据【接口无法联动，再本地保存，进入下一环节必须读取】
        /// </summary>
        public const string SAVE_SETTING_DATA = "learningsettingcmds_save_setting_data";
        /// <summary>
        /// 显示写字提示【写字环节自由模式则不显示】
        /// </summary>
        public const string SHOW_WRITE_TIP = "learningsettingcmds_show_write_tip";
        /// <summary>
        /// 显示跟读提示
        /// </summary>
        public const string SHOW_READ_TIP = "learningsettingcmds_show_read_tip";
        /// <summary>
        /// 隐藏提示
        /// </summary>
        public const string HIDE_TIP = "learningsettingcmds_hide_tip";
    }
}
