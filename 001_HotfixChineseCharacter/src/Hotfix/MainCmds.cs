using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// Size variant of a displayed item.
    /// </summary>
    public enum ItemSize
    {
        Big,
        Small,
    }

    /// <summary>
    /// 命令集
    /// </summary>
    public static class MainCmds
    {
        /// <summary>
        /// 改变目前界面
        /// </summary>
        public const string CHANGE_TO_TARGET_PANEL = "change_to_target_panel";
        /// <summary>
        /// 即将前往目标子包
        /// </summary>
        public const string WILL_TO_SUBPACKAGE = "will_to_subpackage";
        /// <summary>
        /// 显示下载完成的对话框
        /// </summary>
        public const string SHOW_FINISH_DOWNLOAD_WINDOW = "show_finish_download_window";
        /// <summary>
        /// 播放前往子包的语音
        /// </summary>
        public const string PLAY_VOICE_TO_SUBPACKAGE = "play_voice_to_subpackage";
        /// <summary>
        /// 隐藏下载完成的对话框
        /// </summary>
        public const string HIDE_FINISH_DOWNLOAD_WINDOW = "hide_finish_download_window";
        /// <summary>
        /// 前往某个按钮对应的子包
        /// </summary>
        public const string TO_SUBPACKAGE = "to_subpackage";
        /// <summary>
        /// 改变UI遮罩
        /// </summary>
        public const string CHANGE_U_I_MASK_STATE = "change_u_i_mask_state";
        /// <summary>
        /// 更新新的子包图标信息
        /// </summary>
        public const string UPDATE_NEW_SUBPACKAGE_ICON_INFO = "update_new_subpackage_icon_info";
        /// <summary>
        /// 停止下载完成对话框倒计时
        /// </summary>
        public const string STOP_FINISH_DOWNLOAD_COUNTDOWN = "stop_finish_download_countdown";
        /// <summary>
        /// 前往某个子包
        /// </summary>
        public const string INTO_SUBPACKAGE = "into_subpackage";
        /// <summary>
        /// 前往子包之前
        /// </summary>
        public const string BEFORE_INTO_SUBPACKAGE = "before_into_subpackage";
        

    }
}
