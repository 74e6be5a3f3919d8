/*
 * Holds string command names for the award wall, its header actions, downloads and system-setting
 * view.
 */
using Hotfix.ChineseCharacter;
namespace Hotfix
{
	public class AwardWallCmds
	{
		public const string SHOW_AWARD_WALL = "awardwallcmds_show_award_wall";
		/// <summary>
		/// The value contains head_, which the constant's name does not. Listeners must match on
		/// the exact string, not on the name.
		/// </summary>
		public const string CLICK_LOGIN_OUT = "awardwallcmds_head_click_login_out";
		public const string CLICK_CHANGE_BABY = "awardwallcmds_head_click_change_baby";
		public const string DOWNLOAD_VERIFY = "awardwallcmds_download_verify";
		public const string DOWNLOAD_CERTIFICATE_IMAGE = "awardwallcmds_download_certificate_image";
		public const string OPEN_SYSTEM_SETTING_VIEW = "awardwallcmds_open_system_setting_view";
		public const string CANCEL_SYSTEM_SETTING_VIEW = "awardwallcmds_cancel_system_setting_view";

	}
}
