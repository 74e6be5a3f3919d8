/*
 * String constants for AR question commands: showing, hiding and hinting a question, answer
 * results, scan results, parent verification, scan and mask switches, permission failure and
 * making a question follow a target. Each value is arquestionadditioncmds_ plus the snake-case
 * name.
 */
namespace Hotfix
{
	public static class ArQuestionAdditionCmds
	{
		//展示题目
		public const string SHOW_QUESTION = "arquestionadditioncmds_show_question";
		//隐藏题目
		public const string HIDE_QUESTION = "arquestionadditioncmds_hide_question";
		//做问题提示
		public const string DO_TIPS_QUESTION = "arquestionadditioncmds_do_tips_question";
		/// <summary>
		/// Its value, like every other value here, is the class prefix plus the snake-case name, so
		/// this audio string cannot clash with the audio-manager values.
		/// </summary>
		public const string PLAY_WORD_AUDIO = "arquestionadditioncmds_play_word_audio";

		//展示回答结果
		public const string SHOW_QUESTION_RESULT = "arquestionadditioncmds_show_question_result";
		// 隐藏回答结果
		public const string HIDE_QUESTION_RESULT = "arquestionadditioncmds_hide_question_result";


		//发出ar扫描结果
		public const string SEND_AR_SCAN_RESULT = "arquestionadditioncmds_send_ar_scan_result";

		//进入家长认证界面
		public const string PARENT_VERIFY = "arquestionadditioncmds_parent_verify";

		//扫描开关
		public const string SCAN_SWITCH = "arquestionadditioncmds_scan_switch";
		//关闭扫描提示
		public const string HIDE_SCAN = "arquestionadditioncmds_hide_scan";
		//遮罩层开关
		public const string MASK_SWITCH = "arquestionadditioncmds_mask_switch";

		//ar权限请求失败
		public const string AR_REQUEST_PERMISSION_FAIL = "arquestionadditioncmds_ar_request_permission_fail";

		//扫描提示开关
		public const string SCAN_TIPS_SWITCH = "arquestionadditioncmds_scan_tips_switch";

		//设置问题像素位置跟随
		public const string SET_QUESTION_FOLLOW_TARGET = "arquestionadditioncmds_set_question_follow_target";
	}
}
