/*
 * Lists the nine .bytes data tables under _table as path constants, and collects them in an all
 * array in declaration order for code that must handle every table.
 */
namespace Hotfix.R
{
	public static class _table
	{
		public const string config_bytes = "_table/config.bytes";
		public const string localization_bytes = "_table/localization.bytes";
		public const string settingcoinbuypropdata_bytes = "_table/settingcoinbuypropdata.bytes";
		public const string settingcornercamerablendtime_bytes = "_table/settingcornercamerablendtime.bytes";
		public const string settinggenerateposdata_bytes = "_table/settinggenerateposdata.bytes";
		public const string settingproptransforminfo_bytes = "_table/settingproptransforminfo.bytes";
		public const string settingunlocktoolcondition_bytes = "_table/settingunlocktoolcondition.bytes";
		public const string sound_bytes = "_table/sound.bytes";
		public const string voice_bytes = "_table/voice.bytes";
		/// <summary>
		/// The array is written out by hand, so a new table needs both a constant and an entry
		/// here.
		/// </summary>
		public static readonly string[] all = {
			config_bytes,
			localization_bytes,
			settingcoinbuypropdata_bytes,
			settingcornercamerablendtime_bytes,
			settinggenerateposdata_bytes,
			settingproptransforminfo_bytes,
			settingunlocktoolcondition_bytes,
			sound_bytes,
			voice_bytes,
		};
	}
}
