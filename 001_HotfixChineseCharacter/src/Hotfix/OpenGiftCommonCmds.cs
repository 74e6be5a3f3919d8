using XPI;

namespace Hotfix
{
    /// <summary>
    /// These keys are shared by all gift mini-games. A key specific to one game belongs in that
    /// game's own class.
    /// </summary>
    public static class OpenGiftCommonCmds
    {
        /// <summary>
        /// 准备进入开门小游戏
        /// </summary>
        public const string READY_ENTER_SCENE = "opengiftcommoncmds_ready_enter_scene";
        
        /// <summary>
        /// 是否显示遮罩
        /// </summary>
        public const string IS_SHOW_MASK = "opengiftcommoncmds_is_show_mask";

        /// <summary>
        /// 移动按钮和小地图
        /// </summary>
        public const string SPRITE_BUTTON_MOVE = "opengiftcommoncmds_sprite_button_move";

        /// <summary>
        /// 移动头像昵称
        /// </summary>
        public const string USER_INFO_PANEL_MOVE = "opengiftcommoncmds_user_info_panel_move";

        /// <summary>
        /// 发送ui
        /// </summary>
        public const string SEND_COMMON_UI = "opengiftcommoncmds_send_common_ui";

        /// <summary>
        /// 弹出tip
        /// </summary>
        public const string INVOKE_TIP = "opengiftcommoncmds_invoke_tip";

        /// <summary>
        /// 花瓣飞入
        /// </summary>
        public const string ADD_FLOWER = "opengiftcommoncmds_add_flower";

        /// <summary>
        /// 工具卡片进入
        /// </summary>
        public const string ADD_TOOL_SPRITE = "opengiftcommoncmds_add_tool_sprite";

        /// <summary>
        /// 显示进度条
        /// </summary>
        public const string SHOW_PROGRESS_BAR = "opengiftcommoncmds_show_progress_bar";

        /// <summary>
        /// 隐藏进度条
        /// </summary>
        public const string HIDE_PROGRESS_BAR = "opengiftcommoncmds_hide_progress_bar";

        /// <summary>
        /// 进度条递增
        /// </summary>
        public const string UP_PROGRESS = "opengiftcommoncmds_up_progress_bar";

        /// <summary>
        /// 关闭人物显示
        /// </summary>
        public const string HIDE_CHARACTER = "opengiftcommoncmds_hide_character";
    }
}
