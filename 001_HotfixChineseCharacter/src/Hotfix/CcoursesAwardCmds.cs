/*
 * String constants for the award sequence: fragment animation start, end and position, award card
 * display and its end, background change, certificate display and the award panel animation.
 * Values are ccoursesawardcmds_ plus the snake-case name.
 */
namespace Hotfix
{
	public static class CcoursesAwardCmds
	{
		//播放碎片动画
		public const string START_SHOW_AWARDFRAGMENT = "ccoursesawardcmds_start_show_awardfragment";
		//碎片动画结束
		public const string AWARDFRAGMENT_END = "ccoursesawardcmds_awardfragment_end";
		//设置碎片位置
		public const string SET_FRAGMENT_POS = "ccoursesawardcmds_set_fragment_pos";

		//展示奖励卡面
		public const string SHOW_AWARD_CARD = "ccoursesawardcmds_show_award_card";
		//奖励卡面展示完成
		public const string AWARD_CARD_END = "ccoursesawardcmds_award_card_end";

		//切换背景
		public const string CHANG_BACKGROUND = "ccoursesawardcmds_chang_background";

		//展示证书
		public const string DISPLAY_CERTIFICATE = "ccoursesawardcmds_display_certificate";

		//播放奖励动画
		public const string PLAY_AWARD_PANEL_ANI = "ccoursesawardcmds_play_award_panel_ani";
	}
}
