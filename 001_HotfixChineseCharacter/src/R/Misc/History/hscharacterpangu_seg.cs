/*
 * Holds asset paths as string constants, grouped into nested static classes whose names match the
 * folder segments below the hscharacterpangu.seg root. Each folder class has one const per file.
 * Most folder classes also have a static readonly all array that repeats the same paths in the
 * same order, so a caller can either name one asset or walk a whole folder. Nothing here loads or
 * checks files, so a path that does not match real content only fails where the string is used.
 * The nested classes share no state, and each one builds its own array the first time it is used.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
	/// <summary>
	/// Root of the tree. Its nested classes mirror the folders below the hscharacterpangu.seg
	/// prefix, so a path under prefab/item/ is reached as hscharacterpangu_seg.prefab.item. A new
	/// folder needs a matching nested class added by hand.
	/// </summary>
	public static class hscharacterpangu_seg
	{
		/// <summary>
		/// Constants for the files directly in the prefab folder. The item subfolder has its own
		/// class below, and none of its paths appear in this class's all array.
		/// </summary>
		public static class prefab
		{
			/// <summary>
			/// Each const is a compile-time constant, so its value is copied into every assembly
			/// that refers to it. If a file is renamed, both this value and those callers must be
			/// rebuilt, or the callers keep the old path. The identifier is the file name with the
			/// dot before the extension turned into an underscore, so pangu0102.prefab becomes
			/// pangu0102_prefab.
			/// </summary>
			public const string pangu0102_prefab = "hscharacterpangu.seg/prefab/pangu0102.prefab";
			public const string pangu0103_prefab = "hscharacterpangu.seg/prefab/pangu0103.prefab";
			public const string pangu0104_prefab = "hscharacterpangu.seg/prefab/pangu0104.prefab";
			public const string pangu0202_prefab = "hscharacterpangu.seg/prefab/pangu0202.prefab";
			public const string pangu0204_prefab = "hscharacterpangu.seg/prefab/pangu0204.prefab";
			public const string pangu0205_prefab = "hscharacterpangu.seg/prefab/pangu0205.prefab";
			public const string pangu0302_prefab = "hscharacterpangu.seg/prefab/pangu0302.prefab";
			public const string pangu0303_prefab = "hscharacterpangu.seg/prefab/pangu0303.prefab";
			public const string pangu0304_prefab = "hscharacterpangu.seg/prefab/pangu0304.prefab";
			public const string pangu0402_prefab = "hscharacterpangu.seg/prefab/pangu0402.prefab";
			public const string pangu0403_prefab = "hscharacterpangu.seg/prefab/pangu0403.prefab";
			public const string pangu0404_prefab = "hscharacterpangu.seg/prefab/pangu0404.prefab";
			public const string pangu0502_prefab = "hscharacterpangu.seg/prefab/pangu0502.prefab";
			public const string pangu0503_prefab = "hscharacterpangu.seg/prefab/pangu0503.prefab";
			public const string pangu0505_prefab = "hscharacterpangu.seg/prefab/pangu0505.prefab";
			/// <summary>
			/// Files whose names start with ui_frm_ keep that prefix in the identifier. They sort
			/// after the pangu entries because 'u' follows 'p' in ordinal order, and that order is
			/// kept throughout this folder.
			/// </summary>
			public const string ui_frm_pangu0403_prefab = "hscharacterpangu.seg/prefab/ui_frm_pangu0403.prefab";
			public const string ui_frm_pangu0404_prefab = "hscharacterpangu.seg/prefab/ui_frm_pangu0404.prefab";
			/// <summary>
			/// Lists the same 17 paths as the constants above, in the same order, as separate
			/// literals rather than references to them. A const added or removed above is not
			/// reflected here until this list is edited too. readonly fixes only the array
			/// reference: the elements stay writable, and every reader shares this single instance.
			/// The array is built when the prefab class is first initialized, independently of the
			/// other nested classes.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				"hscharacterpangu.seg/prefab/pangu0102.prefab", 
				"hscharacterpangu.seg/prefab/pangu0103.prefab", 
				"hscharacterpangu.seg/prefab/pangu0104.prefab", 
				"hscharacterpangu.seg/prefab/pangu0202.prefab", 
				"hscharacterpangu.seg/prefab/pangu0204.prefab", 
				"hscharacterpangu.seg/prefab/pangu0205.prefab", 
				"hscharacterpangu.seg/prefab/pangu0302.prefab", 
				"hscharacterpangu.seg/prefab/pangu0303.prefab", 
				"hscharacterpangu.seg/prefab/pangu0304.prefab", 
				"hscharacterpangu.seg/prefab/pangu0402.prefab", 
				"hscharacterpangu.seg/prefab/pangu0403.prefab", 
				"hscharacterpangu.seg/prefab/pangu0404.prefab", 
				"hscharacterpangu.seg/prefab/pangu0502.prefab", 
				"hscharacterpangu.seg/prefab/pangu0503.prefab", 
				"hscharacterpangu.seg/prefab/pangu0505.prefab", 
				"hscharacterpangu.seg/prefab/ui_frm_pangu0403.prefab", 
				"hscharacterpangu.seg/prefab/ui_frm_pangu0404.prefab", 
			};
			/// <summary>
			/// The item subfolder holds a single file and, unlike the other folders here, has no
			/// all array, so walking prefab.all never yields this path.
			/// </summary>
			public static class item
			{
				/// <summary>
				/// For a file name in non-ASCII characters, the identifier starts with an
				/// underscore and spells the name in ASCII, with the _prefab suffix taken from the
				/// extension as usual. The value keeps the original characters, and any string
				/// lookup must match them exactly.
				/// </summary>
				public const string _mian_hua_prefab = "hscharacterpangu.seg/prefab/item/棉花.prefab";
			}
		}
		/// <summary>
		/// Image paths for the ui folder. Every file shares one non-ASCII name prefix and differs
		/// only in its last part before .png.
		/// </summary>
		public static class ui
		{
			/// <summary>
			/// Each hyphen in the file name shows up as a double underscore between word groups in
			/// the identifier, while the value keeps the original hyphens.
			/// </summary>
			public const string _xin_han_zi__kai_tian_bi_di__yun01_png = "hscharacterpangu.seg/ui/新汉字-开天辟地-云01.png";
			public const string _xin_han_zi__kai_tian_bi_di__yun02_png = "hscharacterpangu.seg/ui/新汉字-开天辟地-云02.png";
			public const string _xin_han_zi__kai_tian_bi_di__yun_you_png = "hscharacterpangu.seg/ui/新汉字-开天辟地-云右.png";
			public const string _xin_han_zi__kai_tian_bi_di__yun_zuo_png = "hscharacterpangu.seg/ui/新汉字-开天辟地-云左.png";
			public const string _xin_han_zi__kai_tian_bi_di__cao_you_png = "hscharacterpangu.seg/ui/新汉字-开天辟地-草右.png";
			public const string _xin_han_zi__kai_tian_bi_di__cao_zuo_png = "hscharacterpangu.seg/ui/新汉字-开天辟地-草左.png";
			public const string _xin_han_zi__kai_tian_bi_di__wu_you_png = "hscharacterpangu.seg/ui/新汉字-开天辟地-雾右.png";
			public const string _xin_han_zi__kai_tian_bi_di__wu_zuo_png = "hscharacterpangu.seg/ui/新汉字-开天辟地-雾左.png";
			/// <summary>
			/// All 8 ui paths in declaration order, which is also ordinal order by code point: the
			/// digit-suffixed names come first within their group, and the groups follow one
			/// another by the code point of their first differing character.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				"hscharacterpangu.seg/ui/新汉字-开天辟地-云01.png", 
				"hscharacterpangu.seg/ui/新汉字-开天辟地-云02.png", 
				"hscharacterpangu.seg/ui/新汉字-开天辟地-云右.png", 
				"hscharacterpangu.seg/ui/新汉字-开天辟地-云左.png", 
				"hscharacterpangu.seg/ui/新汉字-开天辟地-草右.png", 
				"hscharacterpangu.seg/ui/新汉字-开天辟地-草左.png", 
				"hscharacterpangu.seg/ui/新汉字-开天辟地-雾右.png", 
				"hscharacterpangu.seg/ui/新汉字-开天辟地-雾左.png", 
			};
		}
		/// <summary>
		/// Audio paths split by subfolder. audio itself declares no constants and no all array, so
		/// covering every clip means reading both sound.all and talkingvoice.all.
		/// </summary>
		public static class audio
		{
			/// <summary>
			/// Clip paths in the sound folder. Each identifier is the file name with .ogg turned
			/// into _ogg.
			/// </summary>
			public static class sound
			{
				public const string pghd0102002_ogg = "hscharacterpangu.seg/audio/sound/pghd0102002.ogg";
				public const string pghd0103001_ogg = "hscharacterpangu.seg/audio/sound/pghd0103001.ogg";
				public const string pghd0103002_ogg = "hscharacterpangu.seg/audio/sound/pghd0103002.ogg";
				public const string pghd0104001_ogg = "hscharacterpangu.seg/audio/sound/pghd0104001.ogg";
				public const string pghd0104002_ogg = "hscharacterpangu.seg/audio/sound/pghd0104002.ogg";
				public const string pghd0104003_ogg = "hscharacterpangu.seg/audio/sound/pghd0104003.ogg";
				public const string pghd0402001_ogg = "hscharacterpangu.seg/audio/sound/pghd0402001.ogg";
				public const string pghd0403001_ogg = "hscharacterpangu.seg/audio/sound/pghd0403001.ogg";
				public const string pghd0403002_ogg = "hscharacterpangu.seg/audio/sound/pghd0403002.ogg";
				public const string pghd0403003_ogg = "hscharacterpangu.seg/audio/sound/pghd0403003.ogg";
				public const string pghd0405001_ogg = "hscharacterpangu.seg/audio/sound/pghd0405001.ogg";
				public const string pghd0405002_ogg = "hscharacterpangu.seg/audio/sound/pghd0405002.ogg";
				public const string pghd0405003_ogg = "hscharacterpangu.seg/audio/sound/pghd0405003.ogg";
				public const string pghd0505001_ogg = "hscharacterpangu.seg/audio/sound/pghd0505001.ogg";
				/// <summary>
				/// An underscore already in a file name is kept, so pghd0505001_1.ogg becomes
				/// pghd0505001_1_ogg. It is listed between pghd0505001 and pghd0505002 because '.'
				/// (0x2E) sorts before '_' (0x5F) in ordinal order.
				/// </summary>
				public const string pghd0505001_1_ogg = "hscharacterpangu.seg/audio/sound/pghd0505001_1.ogg";
				public const string pghd0505002_ogg = "hscharacterpangu.seg/audio/sound/pghd0505002.ogg";
				public const string pghd0505003_ogg = "hscharacterpangu.seg/audio/sound/pghd0505003.ogg";
				public const string pghd0505004_ogg = "hscharacterpangu.seg/audio/sound/pghd0505004.ogg";
				public const string pghd0505005_ogg = "hscharacterpangu.seg/audio/sound/pghd0505005.ogg";
				public const string pghd0505006_ogg = "hscharacterpangu.seg/audio/sound/pghd0505006.ogg";
				/// <summary>
				/// Holds the 20 sound paths in the same order as the constants. As with the other
				/// all arrays, the literals are repeated rather than shared, so the two lists must
				/// be edited together to stay equal.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					"hscharacterpangu.seg/audio/sound/pghd0102002.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0103001.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0103002.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0104001.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0104002.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0104003.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0402001.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0403001.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0403002.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0403003.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0405001.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0405002.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0405003.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0505001.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0505001_1.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0505002.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0505003.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0505004.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0505005.ogg", 
					"hscharacterpangu.seg/audio/sound/pghd0505006.ogg", 
				};
			}
			/// <summary>
			/// Clip paths in the talkingvoice folder, whose file names use hyphens between numeric
			/// groups.
			/// </summary>
			public static class talkingvoice
			{
				/// <summary>
				/// Hyphens become single underscores here, so db1-1-02.ogg maps to db1_1_02_ogg.
				/// Two files differing only by a hyphen versus an underscore would map to the same
				/// identifier and fail to compile as duplicate members.
				/// </summary>
				public const string db1_1_02_ogg = "hscharacterpangu.seg/audio/talkingvoice/db1-1-02.ogg";
				public const string db1_2_02_ogg = "hscharacterpangu.seg/audio/talkingvoice/db1-2-02.ogg";
				public const string db1_3_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/db1-3-01.ogg";
				public const string db1_4_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/db1-4-01.ogg";
				public const string db2_1_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/db2-1-01.ogg";
				public const string db2_2_02_ogg = "hscharacterpangu.seg/audio/talkingvoice/db2-2-02.ogg";
				public const string db2_4_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/db2-4-01.ogg";
				public const string db2_4_02_ogg = "hscharacterpangu.seg/audio/talkingvoice/db2-4-02.ogg";
				public const string db2_5_02_ogg = "hscharacterpangu.seg/audio/talkingvoice/db2-5-02.ogg";
				public const string db2_5_04_ogg = "hscharacterpangu.seg/audio/talkingvoice/db2-5-04.ogg";
				public const string db4_2_02_ogg = "hscharacterpangu.seg/audio/talkingvoice/db4-2-02.ogg";
				public const string db5_2_02_ogg = "hscharacterpangu.seg/audio/talkingvoice/db5-2-02.ogg";
				public const string db5_4_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/db5-4-01.ogg";
				public const string xdd1_1_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd1-1-01.ogg";
				public const string xdd1_1_03_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd1-1-03.ogg";
				public const string xdd1_2_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd1-2-01.ogg";
				public const string xdd1_3_02_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd1-3-02.ogg";
				public const string xdd1_4_02_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd1-4-02.ogg";
				public const string xdd2_2_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd2-2-01.ogg";
				public const string xdd2_4_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd2-4-01.ogg";
				public const string xdd2_4_02_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd2-4-02.ogg";
				public const string xdd2_5_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd2-5-01.ogg";
				public const string xdd2_5_03_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd2-5-03.ogg";
				public const string xdd3_1_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd3-1-01.ogg";
				public const string xdd3_2_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd3-2-01.ogg";
				public const string xdd4_1_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd4-1-01.ogg";
				public const string xdd4_2_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd4-2-01.ogg";
				public const string xdd5_1_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd5-1-01.ogg";
				public const string xdd5_2_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd5-2-01.ogg";
				public const string xdd5_3_01_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd5-3-01.ogg";
				public const string xdd5_4_02_ogg = "hscharacterpangu.seg/audio/talkingvoice/xdd5-4-02.ogg";
				/// <summary>
				/// Lists the 31 talkingvoice paths, with all 13 db entries before all 18 xdd
				/// entries because 'd' sorts before 'x'. Within a prefix, entries are compared
				/// character by character as written, not as numbers.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					"hscharacterpangu.seg/audio/talkingvoice/db1-1-02.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/db1-2-02.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/db1-3-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/db1-4-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/db2-1-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/db2-2-02.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/db2-4-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/db2-4-02.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/db2-5-02.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/db2-5-04.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/db4-2-02.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/db5-2-02.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/db5-4-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd1-1-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd1-1-03.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd1-2-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd1-3-02.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd1-4-02.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd2-2-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd2-4-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd2-4-02.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd2-5-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd2-5-03.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd3-1-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd3-2-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd4-1-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd4-2-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd5-1-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd5-2-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd5-3-01.ogg", 
					"hscharacterpangu.seg/audio/talkingvoice/xdd5-4-02.ogg", 
				};
			}
		}
	}
}
