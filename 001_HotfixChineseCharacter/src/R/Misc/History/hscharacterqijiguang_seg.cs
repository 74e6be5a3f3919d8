/*
 * Maps each file under the hscharacterqijiguang.seg root to a string constant, with nested static
 * classes mirroring the folder path. Every class here that declares constants, including
 * prefab.item, pairs them with a static readonly all array that repeats the same paths in the same
 * order. A caller can therefore pick one asset by name or walk a whole folder. The file holds data
 * only: a path is checked against real content only where a caller uses it, and each nested class
 * initializes its array separately on first access.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
	/// <summary>
	/// Root class, whose name is the root folder with the dot replaced by an underscore. The nested
	/// classes are reached as hscharacterqijiguang_seg.prefab, .prefab.item, .audio.sound and
	/// .audio.talkingvoice.
	/// </summary>
	public static class hscharacterqijiguang_seg
	{
		/// <summary>
		/// Constants for files directly under prefab. The item subfolder's paths live only in the
		/// nested item class and are not part of this all array.
		/// </summary>
		public static class prefab
		{
			/// <summary>
			/// As consts, these values are inlined into every calling assembly at compile time, so
			/// a changed path takes effect only in code rebuilt against it. Identifiers are the
			/// file names with .prefab turned into _prefab, so qijiguang0102.prefab becomes
			/// qijiguang0102_prefab.
			/// </summary>
			public const string qijiguang0102_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0102.prefab";
			public const string qijiguang0103_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0103.prefab";
			public const string qijiguang0104_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0104.prefab";
			public const string qijiguang0202_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0202.prefab";
			public const string qijiguang0204_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0204.prefab";
			public const string qijiguang0205_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0205.prefab";
			public const string qijiguang0302_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0302.prefab";
			public const string qijiguang0303_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0303.prefab";
			public const string qijiguang0304_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0304.prefab";
			public const string qijiguang0402_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0402.prefab";
			public const string qijiguang0403_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0403.prefab";
			public const string qijiguang0404_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0404.prefab";
			public const string qijiguang0502_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0502.prefab";
			public const string qijiguang0503_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0503.prefab";
			public const string qijiguang0505_prefab = "hscharacterqijiguang.seg/prefab/qijiguang0505.prefab";
			/// <summary>
			/// The 15 prefab paths as separate literals, in the same order as the constants. A
			/// constant added above stays out of this list until it is added here too. readonly
			/// fixes only the reference: the elements remain writable, and all readers share this
			/// one array.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				"hscharacterqijiguang.seg/prefab/qijiguang0102.prefab", 
				"hscharacterqijiguang.seg/prefab/qijiguang0103.prefab", 
				"hscharacterqijiguang.seg/prefab/qijiguang0104.prefab", 
				"hscharacterqijiguang.seg/prefab/qijiguang0202.prefab", 
				"hscharacterqijiguang.seg/prefab/qijiguang0204.prefab", 
				"hscharacterqijiguang.seg/prefab/qijiguang0205.prefab", 
				"hscharacterqijiguang.seg/prefab/qijiguang0302.prefab", 
				"hscharacterqijiguang.seg/prefab/qijiguang0303.prefab", 
				"hscharacterqijiguang.seg/prefab/qijiguang0304.prefab", 
				"hscharacterqijiguang.seg/prefab/qijiguang0402.prefab", 
				"hscharacterqijiguang.seg/prefab/qijiguang0403.prefab", 
				"hscharacterqijiguang.seg/prefab/qijiguang0404.prefab", 
				"hscharacterqijiguang.seg/prefab/qijiguang0502.prefab", 
				"hscharacterqijiguang.seg/prefab/qijiguang0503.prefab", 
				"hscharacterqijiguang.seg/prefab/qijiguang0505.prefab", 
			};
			/// <summary>
			/// Five files with non-ASCII names. Each has a constant and a matching entry in this
			/// class's own all array.
			/// </summary>
			public static class item
			{
				/// <summary>
				/// Non-ASCII file names get an identifier with a leading underscore and an ASCII
				/// spelling of the name. The value keeps the original characters, which a string
				/// comparison must match exactly.
				/// </summary>
				public const string _qi_zi_prefab = "hscharacterqijiguang.seg/prefab/item/旗子.prefab";
				public const string _pao_dan_prefab = "hscharacterqijiguang.seg/prefab/item/炮弹.prefab";
				public const string _ci_ji_li_prefab = "hscharacterqijiguang.seg/prefab/item/瓷蒺藜.prefab";
				public const string _dao_cao_prefab = "hscharacterqijiguang.seg/prefab/item/稻草.prefab";
				public const string _hong_ying_qiang_prefab = "hscharacterqijiguang.seg/prefab/item/红缨枪.prefab";
				/// <summary>
				/// All 5 item paths, in ordinal order by the code point of the first character of
				/// each name, which is also the order of the constants. Building this array
				/// initializes only the item class, not its enclosing prefab class.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					"hscharacterqijiguang.seg/prefab/item/旗子.prefab", 
					"hscharacterqijiguang.seg/prefab/item/炮弹.prefab", 
					"hscharacterqijiguang.seg/prefab/item/瓷蒺藜.prefab", 
					"hscharacterqijiguang.seg/prefab/item/稻草.prefab", 
					"hscharacterqijiguang.seg/prefab/item/红缨枪.prefab", 
				};
			}
		}
		/// <summary>
		/// Groups the two audio subfolders. audio declares nothing itself, so a full list of clips
		/// is sound.all plus talkingvoice.all.
		/// </summary>
		public static class audio
		{
			/// <summary>
			/// Sound clip paths. Each identifier is the file name with .ogg turned into _ogg, so
			/// qjg0103002.ogg becomes qjg0103002_ogg.
			/// </summary>
			public static class sound
			{
				public const string qjg0103002_ogg = "hscharacterqijiguang.seg/audio/sound/qjg0103002.ogg";
				public const string qjg0202001_ogg = "hscharacterqijiguang.seg/audio/sound/qjg0202001.ogg";
				public const string qjg0204001_ogg = "hscharacterqijiguang.seg/audio/sound/qjg0204001.ogg";
				public const string qjg0303001_ogg = "hscharacterqijiguang.seg/audio/sound/qjg0303001.ogg";
				public const string qjg0304001_ogg = "hscharacterqijiguang.seg/audio/sound/qjg0304001.ogg";
				public const string qjg0403001_ogg = "hscharacterqijiguang.seg/audio/sound/qjg0403001.ogg";
				public const string qjg0403002_ogg = "hscharacterqijiguang.seg/audio/sound/qjg0403002.ogg";
				public const string qjg0404001_ogg = "hscharacterqijiguang.seg/audio/sound/qjg0404001.ogg";
				/// <summary>
				/// The 8 sound paths in constant order. The literals are duplicated rather than
				/// shared with the constants, so both lists must be changed together or they drift
				/// apart.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					"hscharacterqijiguang.seg/audio/sound/qjg0103002.ogg", 
					"hscharacterqijiguang.seg/audio/sound/qjg0202001.ogg", 
					"hscharacterqijiguang.seg/audio/sound/qjg0204001.ogg", 
					"hscharacterqijiguang.seg/audio/sound/qjg0303001.ogg", 
					"hscharacterqijiguang.seg/audio/sound/qjg0304001.ogg", 
					"hscharacterqijiguang.seg/audio/sound/qjg0403001.ogg", 
					"hscharacterqijiguang.seg/audio/sound/qjg0403002.ogg", 
					"hscharacterqijiguang.seg/audio/sound/qjg0404001.ogg", 
				};
			}
			/// <summary>
			/// Voice clip paths whose file names use hyphen-separated groups after a letter prefix
			/// and a number.
			/// </summary>
			public static class talkingvoice
			{
				/// <summary>
				/// Hyphens become underscores, so db231-2-02.ogg maps to db231_2_02_ogg, while the
				/// number leading each name stays joined to its letters. Two files differing only
				/// by a hyphen versus an underscore would collide as duplicate members.
				/// </summary>
				public const string db231_2_02_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/db231-2-02.ogg";
				public const string db231_3_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/db231-3-01.ogg";
				public const string db231_3_03_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/db231-3-03.ogg";
				public const string db232_2_02_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/db232-2-02.ogg";
				public const string db232_3_02_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/db232-3-02.ogg";
				public const string db232_3_04_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/db232-3-04.ogg";
				public const string db233_2_02_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/db233-2-02.ogg";
				public const string db233_3_02_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/db233-3-02.ogg";
				public const string db234_2_02_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/db234-2-02.ogg";
				public const string db234_3_02_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/db234-3-02.ogg";
				public const string db235_2_02_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/db235-2-02.ogg";
				public const string db235_3_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/db235-3-01.ogg";
				public const string db235_3_03_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/db235-3-03.ogg";
				public const string db235_5_02_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/db235-5-02.ogg";
				public const string xdd231_1_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd231-1-01.ogg";
				public const string xdd231_2_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd231-2-01.ogg";
				public const string xdd231_2_03_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd231-2-03.ogg";
				public const string xdd231_3_02_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd231-3-02.ogg";
				public const string xdd232_1_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd232-1-01.ogg";
				public const string xdd232_2_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd232-2-01.ogg";
				public const string xdd232_3_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd232-3-01.ogg";
				public const string xdd232_3_03_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd232-3-03.ogg";
				public const string xdd233_1_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd233-1-01.ogg";
				public const string xdd233_2_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd233-2-01.ogg";
				public const string xdd233_3_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd233-3-01.ogg";
				public const string xdd234_1_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd234-1-01.ogg";
				public const string xdd234_2_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd234-2-01.ogg";
				public const string xdd234_3_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd234-3-01.ogg";
				public const string xdd235_1_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd235-1-01.ogg";
				public const string xdd235_2_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd235-2-01.ogg";
				public const string xdd235_3_02_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd235-3-02.ogg";
				public const string xdd235_3_04_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd235-3-04.ogg";
				public const string xdd235_5_01_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd235-5-01.ogg";
				public const string xdd235_5_03_ogg = "hscharacterqijiguang.seg/audio/talkingvoice/xdd235-5-03.ogg";
				/// <summary>
				/// Lists the 34 talkingvoice paths: the 14 db entries first, then the 20 xdd
				/// entries, each group ordered character by character. Reading this array triggers
				/// only the talkingvoice class's own initialization, not that of sound or prefab.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					"hscharacterqijiguang.seg/audio/talkingvoice/db231-2-02.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/db231-3-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/db231-3-03.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/db232-2-02.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/db232-3-02.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/db232-3-04.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/db233-2-02.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/db233-3-02.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/db234-2-02.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/db234-3-02.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/db235-2-02.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/db235-3-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/db235-3-03.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/db235-5-02.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd231-1-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd231-2-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd231-2-03.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd231-3-02.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd232-1-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd232-2-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd232-3-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd232-3-03.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd233-1-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd233-2-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd233-3-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd234-1-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd234-2-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd234-3-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd235-1-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd235-2-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd235-3-02.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd235-3-04.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd235-5-01.ogg", 
					"hscharacterqijiguang.seg/audio/talkingvoice/xdd235-5-03.ogg", 
				};
			}
		}
	}
}
