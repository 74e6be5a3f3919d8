/*
 * Holds the command-name strings for age-based reading as public constants. Values pair a
 * lowercase class prefix with a snake-case form of the name, which keeps them distinct from
 * same-named constants in other command classes. Because these are const fields, referencing
 * assemblies copy the values in at compile time.
 */
namespace Hotfix
{
	public static class AgeReadingCmds
	{
		/// <summary>
		/// This constant and the next three use the agebasedreadingcmds_ prefix, while the rest use
		/// agereadingcmds_. Copy a value exactly instead of rebuilding it from the class name.
		/// </summary>
		public const string AGE_READING = "agebasedreadingcmds_age_reading";
		//忽略梯yn云要网络检查
		public const string IGNORE_NET_CHECK_STATE = "agebasedreadingcmds_ignore_net_check_state";
		//关闭gloabk loading ui
		public const string CLOSE_LOADING = "agebasedreadingcmds_close_loading";
		// 关闭下载界面
		public const string CLOSE_DOWNLOAD_VIEW = "agereadingcmds_close_download_view";
		// 点击下载项
		public const string ONCLICK_DOWNLOAD_ITEM = "agereadingcmds_onclick_download_item";
		// 开始播放
		public const string PLAY_AUDIO_ITEM = "agereadingcmds_play_audio_item";
		//停止播放
		public const string STOP_AUDIO = "agereadingcmds_stop_audio";
		// 下载确认
		public const string DOWNLOAD_ITEM_NETFLOW_VERIFY = "agereadingcmds_download_item_netflow_verify";
		//下载成功—从历史记录
		public const string DOWNLOAD_HISTORY_VERIFY_SUCCESS = "agereadingcmds_download_history_verify_success";
		//下载成功—从主面板绘本
		public const string DOWNLOAD_MAINPANEL_PIC_BOOK_VERIFY_SUCCESS = "agereadingcmds_download_mainpanel_pic_book_verify_success";
		//绘本下载失败，还原绘本状态
		public const string DOWNLOAD_MAINPANEL_PIC_BOOK_VERIFY_FAIL = "agereadingcmds_download_mainpanel_pic_book_verify_fail";
		// 关闭解锁界面
		public const string CLOSE_VIP_VIEW = "agereadingcmds_close_vip_view";
		//购买付费成功 离开停图
		public const string  BUY_VIP_SUC = "agereadingcmds_buy_vip_suc";
		//恢复停图播放
		public const string RECOVER_VIDEO_PLAY = "agereadingcmds_recover_video_play";

		// 从左侧绘本列表中选择绘本(正常绘本)
		public const string SELECT_PICTURE_BOOK = "agereadingcmds_select_picture_book";
		// 从左侧绘本列表中选择绘本(简单绘本)
		public const string SINPLE_SELECT_PICTURE_BOOK = "agereadingcmds_simple_select_picture_book";
		//开始读绘本 - 用于统计
		public const string START_READ_PICTURE_BOOK = "agereadingcmds_start_read_picture_book";
		// 点击关键词
		public const string CLICK_KEY_WORD = "agereadingcmds_click_key_word";
		// 暂停阅读
		public const string EXIT_READ_PICTURE_BOOK = "agereadingcmds_exit_read_picture_book";
	}
}
