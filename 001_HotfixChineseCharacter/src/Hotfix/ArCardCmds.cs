/*
 * String constants naming AR-card commands, each valued arcardcmds_ plus a snake-case form of the
 * name. Several names also appear in other command classes, such as PAUSE_BGM in the audio-manager
 * constants and NEED_REFRESH_SCENE in AppCmd. The prefixes keep those values distinct, so the
 * class qualifier decides which string is used.
 */
namespace Hotfix
{
	public static class ArCardCmds
	{
		public const string VIDEO_ENTRY_VERIFY = "arcardcmds_video_entry_verify";
		//验证
		public const string ACTIVE_ENTRY_VERIFY = "arcardcmds_active_entry_verify";
		//打开活动界面
		public const string CHOOSE_ACTIVE_VERIFY = "arcardcmds_choose_active_verify";
		//打开活动界面
		public const string OPEN_ACTIVE_POP = "arcardcmds_open_active_pop";
		//关闭活动界面
		public const string CLOSE_ACTIVE_POP = "arcardcmds_close_active_pop";


		//下载成功
		public const string DOWNLOAD_SUCCESS = "arcardcmds_download_success";
		//下载失败
		public const string DOWNLOAD_FAIL = "arcardcmds_download_fail";

		//暂停扫描
		public const string PAUSE_SCAN = "arcardcmds_pause_scan";
		//取消暂停扫描
		public const string UNPAUSE_SCAN = "arcardcmds_unpause_scan";
		//关闭操作窗口
		public const string CLOSE_OPRATION_WINDOW = "arcardcmds_close_opration_window";
		//切换摄像头
		public const string CHANGE_CAMERA = "arcardcmds_change_camera";
		//打开设置界面
		public const string OPEN_SYSTEM_SETTING_VIEW = "arcardcmds_open_system_setting_view";

		//绑定sprite到界面
		public const string BIND_SPRITE_UI = "arcardcmds_bind_sprite_ui";

		//游戏切设备音频设备后背景音乐静音
		public const string PAUSE_BGM = "arcardcmds_pause_bgm";
		//游戏返回前台背景音乐恢复音量
		public const string UNPAUSE_BGM = "arcardcmds_unpause_bgm";

		/// <summary>
		/// Same name as AppCmd.NEED_REFRESH_SCENE but a different value, so the two are not
		/// interchangeable.
		/// </summary>
		public const string NEED_REFRESH_SCENE = "arcardcmds_need_refresh_scene";

		//重启应用，用于权限开启引导
		public const string RESTART_APP = "arcardcmds_restart_app";

		//进入ar卡页面
		public const string ENTER_ARCARD = "arcardcmds_enter_arcard";
		//退出ar卡页面
		public const string EXIT_ARCARD = "arcardcmds_exit_arcard";
	}
}
