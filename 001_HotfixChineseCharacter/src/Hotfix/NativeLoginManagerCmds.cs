using XPI;

namespace Hotfix
{
    /// <summary>
    /// The auto-login keys are separate strings from the manual-login ones. That lets the two login
    /// paths be told apart in the same listeners.
    /// </summary>
    public static class NativeLoginManagerCmds
    {
        /// <summary>
        /// 通知游戏开始游戏
        /// </summary>
        public const string START_GAME = "nativeloginmanagercmds_start_game";

        /// <summary>
        /// 获取达到进入游戏所需信息
        /// </summary>
        public const string GET_BABY_GAME_DATA = "nativeloginmanagercmds_get_baby_game_data";

        /// <summary>
        /// 自动登录获取baby信息 自动登录需要提取
        /// </summary>
        public const string AUTO_LOGIN_GET_BABY_GAME_DATA = "nativeloginmanagercmds_auto_login_get_baby_game_data";

        /// <summary>
        /// 获取达到进入游戏所需信息
        /// </summary>
        public const string AUTO_LOGIN_UPDATE_BABY_GAME_DATA = "nativeloginmanagercmds_auto_login_update_baby_game_data";

        /// <summary>
        /// 获取达到进入游戏所需信息 失败
        /// </summary>
        public const string GET_BABY_GAME_DATA_FAIL = "nativeloginmanagercmds_get_baby_game_data_fail";

        /// <summary>
        /// 进入游戏前发送游戏数据
        /// </summary>
        public const string CHECK_SEND_GAME_DATA = "nativeloginmanagercmds_check_send_game_data";

        /// <summary>
        /// 向服务器发送单词成绩
        /// </summary>
        public const string CHECK_SEND_COURSE_DATA = "nativeloginmanagercmds_check_send_course_data";

        /// <summary>
        /// 向服务器发送课程成绩
        /// </summary>
        public const string CHECK_SEND_LESSON_DATA = "nativeloginmanagercmds_check_send_lesson_data";
        
        /// <summary>
        /// 向服务器发送跳过单词
        /// </summary>
        public const string SEND_SKIP_WORDS = "nativeloginmanagercmds_send_skip_words";
        
        /// <summary>
        /// 向游戏发送转换老数据成功
        /// </summary>
        public const string COMPLETE_CONVERT_OLD_DATA = "nativeloginmanagercmds_complete_convert_old_data";

        /// <summary>
        /// 自动登录向游戏发送转换老数据成功
        /// </summary>
        public const string AUTO_LOGIN_COMPLETE_CONVERT_OLD_DATA = "nativeloginmanagercmds_auto_login_complete_convert_old_data";
        
        /// <summary>
        /// 自动登录向游戏发送登陆成功
        /// </summary>
        public const string AUTO_LOGIN_SUCCESS = "nativeloginmanagercmds_auto_login_success";
        
        /// <summary>
        /// 强制发送课程成绩 或者 单词成绩
        /// </summary>
        public const string FORCE_SEND_DATA = "nativeloginmanagercmds_force_send_data";

        /// <summary>
        /// 转职业重新获取当前外层宝贝的信息
        /// </summary>
        public const string REGET_BABY_INFO = "nativeloginmanagercmds_reget_baby_info";

        /// <summary>
        /// 快速切换baby
        /// </summary>
        public const string FAST_CHANGE_BABY_INFO = "nativeloginmanagercmds_fast_change_baby_info";

        /// <summary>
        /// 未获取到当前外层宝贝的信息
        /// </summary>
        public const string NOT_GET_BABY_INFO = "nativeloginmanagercmds_not_get_baby_info";
        
        /// <summary>
        /// 开始检查时间间隔
        /// </summary>
        public const string START_CHECK_TIME = "nativeloginmanagercmds_start_check_time";
        
        /// <summary>
        /// 重制检查时间间隔
        /// </summary>
        public const string RESET_CHECK_TIME = "nativeloginmanagercmds_rest_check_time";
        
        /// <summary>
        /// 开始转化数据
        /// </summary>
        public const string START_TRANSITION_DATA = "nativeloginmanagercmds_start_transition_data";
        
        /// <summary>
        /// 开始检查缓存数据是否还在
        /// </summary>
        public const string CHECK_STORAGE_DATA = "nativeloginmanagercmds_check_storage_data";
    }
}
