/*
 * Holds string command names for the award-encouragement flow: show, close, closed and share.
 */
using Hotfix.ChineseCharacter;
namespace Hotfix
{
	public class AwardEncouragementCmds
	{
		/// <summary>
		/// Every value starts with awardencouragementcmds_, which keeps it distinct from the names
		/// defined in other Cmds classes.
		/// </summary>
		public const string SHOW_AWARD_ENCAOURAGEMENT = "awardencouragementcmds_show_award_encouragement";
		public const string CLOSE_AWARD_ENCAOURAGEMENT = "awardencouragementcmds_close_award_encouragement";
		public const string AWARD_ENCAOURAGEMENT_CLOSED = "awardencouragementcmds_award_encouragement_closed";
		public const string AWARD_ENCAOURAGEMENT_SHARE = "awardencouragementcmds_award_encouragement_share";

	}
}
