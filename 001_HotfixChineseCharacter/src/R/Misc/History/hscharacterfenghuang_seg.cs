/*
 * Maps every file in the hscharacterfenghuang.seg bundle folder to a compile-time path string, so
 * callers can name an asset by a constant instead of typing its path. Nested static classes follow
 * the folder tree: prefab, prefab/item, audio/sound and audio/talkingvoice each hold one constant
 * per file, plus an all array listing that folder's paths in declaration order. Paths are
 * relative, use forward slashes and start with the bundle folder name. Nothing here loads or
 * checks an asset, so a path that no longer matches a file goes unnoticed in this code.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
	/// <summary>
	/// Root class for the bundle; it has no members of its own apart from the nested folder
	/// classes, and every path below starts with the same folder prefix.
	/// </summary>
	public static class hscharacterfenghuang_seg
	{
		/// <summary>
		/// Paths directly under prefab. Because these are const, C# copies each value into every
		/// assembly that references it at compile time, so renaming a prefab file means changing
		/// the string here and rebuilding those callers, not only this one.
		/// </summary>
		public static class prefab
		{
			/// <summary>
			/// The identifier comes from the file name with the dot before the extension turned
			/// into an underscore, so fenghuang0102.prefab becomes fenghuang0102_prefab; following
			/// that pattern for new entries keeps names predictable.
			/// </summary>
			public const string fenghuang0102_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0102.prefab";

			public const string fenghuang0103_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0103.prefab";

			public const string fenghuang0105_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0105.prefab";

			public const string fenghuang0202_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0202.prefab";

			public const string fenghuang0203_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0203.prefab";

			public const string fenghuang0204_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0204.prefab";

			public const string fenghuang0302_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0302.prefab";

			public const string fenghuang0303_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0303.prefab";

			public const string fenghuang0304_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0304.prefab";

			public const string fenghuang0402_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0402.prefab";

			public const string fenghuang0403_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0403.prefab";

			public const string fenghuang0404_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0404.prefab";

			public const string fenghuang0502_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0502.prefab";

			public const string fenghuang0503_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0503.prefab";

			public const string fenghuang0505_prefab = "hscharacterfenghuang.seg/prefab/fenghuang0505.prefab";

			/// <summary>
			/// The only path in this folder whose file name does not start with fenghuang; it sits
			/// in the same folder, so it is also listed in all.
			/// </summary>
			public const string ui_frm_fenghuang0503_prefab = "hscharacterfenghuang.seg/prefab/ui_frm_fenghuang0503.prefab";

			/// <summary>
			/// Repeats all 16 paths above as literals in the same order rather than referencing the
			/// constants, so adding, removing or renaming a constant without editing this array
			/// leaves the two out of step. readonly fixes only the field's reference; any caller
			/// can still assign the array's elements, and every later reader would see that change.
			/// Paths in the nested item folder are not included here.
			/// </summary>
			public readonly static string [] all      = new string[]{"hscharacterfenghuang.seg/prefab/fenghuang0102.prefab", "hscharacterfenghuang.seg/prefab/fenghuang0103.prefab", "hscharacterfenghuang.seg/prefab/fenghuang0105.prefab", "hscharacterfenghuang.seg/prefab/fenghuang0202.prefab", "hscharacterfenghuang.seg/prefab/fenghuang0203.prefab", "hscharacterfenghuang.seg/prefab/fenghuang0204.prefab", "hscharacterfenghuang.seg/prefab/fenghuang0302.prefab", "hscharacterfenghuang.seg/prefab/fenghuang0303.prefab", "hscharacterfenghuang.seg/prefab/fenghuang0304.prefab", "hscharacterfenghuang.seg/prefab/fenghuang0402.prefab", "hscharacterfenghuang.seg/prefab/fenghuang0403.prefab", "hscharacterfenghuang.seg/prefab/fenghuang0404.prefab", "hscharacterfenghuang.seg/prefab/fenghuang0502.prefab", "hscharacterfenghuang.seg/prefab/fenghuang0503.prefab", "hscharacterfenghuang.seg/prefab/fenghuang0505.prefab", "hscharacterfenghuang.seg/prefab/ui_frm_fenghuang0503.prefab"};
			/// <summary>
			/// Files in the prefab/item subfolder, nested inside prefab so the C# access path
			/// mirrors the folder path, as in prefab.item._tao_zi_prefab.
			/// </summary>
			public static class item
			{
				/// <summary>
				/// The constant name is an ASCII form with a leading underscore, while the string
				/// keeps the real non-ASCII file name; only the string has to match the asset, so
				/// the identifier can change without touching the file.
				/// </summary>
				public const string _shan_zhu_prefab = "hscharacterfenghuang.seg/prefab/item/山竹.prefab";

				public const string _tao_zi_prefab = "hscharacterfenghuang.seg/prefab/item/桃子.prefab";

				public const string _ju_zi_prefab = "hscharacterfenghuang.seg/prefab/item/橘子.prefab";

				public const string _yu_mao1_prefab = "hscharacterfenghuang.seg/prefab/item/羽毛1.prefab";

				public const string _yu_mao2_prefab = "hscharacterfenghuang.seg/prefab/item/羽毛2.prefab";

				public const string _yu_mao3_prefab = "hscharacterfenghuang.seg/prefab/item/羽毛3.prefab";

				public const string _yu_mao4_prefab = "hscharacterfenghuang.seg/prefab/item/羽毛4.prefab";

				public const string _pin_guo_prefab = "hscharacterfenghuang.seg/prefab/item/苹果.prefab";

				/// <summary>
				/// Holds the 8 item paths in the same order as the constants above; like the prefab
				/// list, it is built from literals and must be edited alongside them.
				/// </summary>
				public readonly static string [] all      = new string[]{"hscharacterfenghuang.seg/prefab/item/山竹.prefab", "hscharacterfenghuang.seg/prefab/item/桃子.prefab", "hscharacterfenghuang.seg/prefab/item/橘子.prefab", "hscharacterfenghuang.seg/prefab/item/羽毛1.prefab", "hscharacterfenghuang.seg/prefab/item/羽毛2.prefab", "hscharacterfenghuang.seg/prefab/item/羽毛3.prefab", "hscharacterfenghuang.seg/prefab/item/羽毛4.prefab", "hscharacterfenghuang.seg/prefab/item/苹果.prefab"};
			}
		}

		/// <summary>
		/// Groups the audio subfolders and holds no paths itself, so there is no combined list of
		/// every audio file.
		/// </summary>
		public static class audio
		{
			/// <summary>
			/// Short sound clips, all in .ogg files; the digits of each file name carry over
			/// unchanged into the identifier.
			/// </summary>
			public static class sound
			{
				public const string fhhd0104002_ogg = "hscharacterfenghuang.seg/audio/sound/fhhd0104002.ogg";

				public const string fhhd0303001_ogg = "hscharacterfenghuang.seg/audio/sound/fhhd0303001.ogg";

				public const string fhhd0304001_ogg = "hscharacterfenghuang.seg/audio/sound/fhhd0304001.ogg";

				public const string fhhd0403001_ogg = "hscharacterfenghuang.seg/audio/sound/fhhd0403001.ogg";

				public const string fhhd0503001_ogg = "hscharacterfenghuang.seg/audio/sound/fhhd0503001.ogg";

				public const string fhhd0505002_ogg = "hscharacterfenghuang.seg/audio/sound/fhhd0505002.ogg";

				/// <summary>
				/// Lists the 6 sound paths in declaration order, each the same string as one
				/// constant above.
				/// </summary>
				public readonly static string [] all      = new string[]{"hscharacterfenghuang.seg/audio/sound/fhhd0104002.ogg", "hscharacterfenghuang.seg/audio/sound/fhhd0303001.ogg", "hscharacterfenghuang.seg/audio/sound/fhhd0304001.ogg", "hscharacterfenghuang.seg/audio/sound/fhhd0403001.ogg", "hscharacterfenghuang.seg/audio/sound/fhhd0503001.ogg", "hscharacterfenghuang.seg/audio/sound/fhhd0505002.ogg"};
			}

			/// <summary>
			/// Spoken lines in two name groups, db and xdd; every db file is declared and listed
			/// before any xdd file.
			/// </summary>
			public static class talkingvoice
			{
				/// <summary>
				/// Hyphens are not valid in identifiers, so they become underscores and
				/// db46-2-02.ogg turns into db46_2_02_ogg. Two files that differ only by hyphen
				/// versus underscore would map to the same identifier and fail to compile.
				/// </summary>
				public const string db46_2_02_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/db46-2-02.ogg";

				public const string db46_4_02_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/db46-4-02.ogg";

				public const string db46_5_02_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/db46-5-02.ogg";

				public const string db47_2_02_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/db47-2-02.ogg";

				public const string db47_3_02_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/db47-3-02.ogg";

				public const string db48_2_02_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/db48-2-02.ogg";

				public const string db49_2_02_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/db49-2-02.ogg";

				public const string db49_3_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/db49-3-01.ogg";

				public const string db49_3_03_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/db49-3-03.ogg";

				public const string db49_4_02_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/db49-4-02.ogg";

				public const string db50_2_02_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/db50-2-02.ogg";

				public const string db50_2_04_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/db50-2-04.ogg";

				public const string db50_4_02_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/db50-4-02.ogg";

				public const string xdd46_1_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd46-1-01.ogg";

				public const string xdd46_2_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd46-2-01.ogg";

				public const string xdd46_4_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd46-4-01.ogg";

				public const string xdd46_5_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd46-5-01.ogg";

				public const string xdd46_5_03_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd46-5-03.ogg";

				public const string xdd47_1_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd47-1-01.ogg";

				public const string xdd47_2_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd47-2-01.ogg";

				public const string xdd47_3_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd47-3-01.ogg";

				public const string xdd48_1_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd48-1-01.ogg";

				public const string xdd48_2_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd48-2-01.ogg";

				public const string xdd48_2_03_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd48-2-03.ogg";

				public const string xdd48_3_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd48-3-01.ogg";

				public const string xdd49_1_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd49-1-01.ogg";

				public const string xdd49_2_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd49-2-01.ogg";

				public const string xdd49_3_02_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd49-3-02.ogg";

				public const string xdd49_4_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd49-4-01.ogg";

				public const string xdd50_1_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd50-1-01.ogg";

				public const string xdd50_2_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd50-2-01.ogg";

				public const string xdd50_2_03_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd50-2-03.ogg";

				public const string xdd50_3_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd50-3-01.ogg";

				public const string xdd50_4_01_ogg = "hscharacterfenghuang.seg/audio/talkingvoice/xdd50-4-01.ogg";

				/// <summary>
				/// Holds all 34 talking-voice paths, 13 db and 21 xdd, as literals; a file declared
				/// as a constant but left out here is skipped by any code that iterates all.
				/// </summary>
				public readonly static string [] all      = new string[]{"hscharacterfenghuang.seg/audio/talkingvoice/db46-2-02.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/db46-4-02.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/db46-5-02.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/db47-2-02.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/db47-3-02.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/db48-2-02.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/db49-2-02.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/db49-3-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/db49-3-03.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/db49-4-02.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/db50-2-02.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/db50-2-04.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/db50-4-02.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd46-1-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd46-2-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd46-4-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd46-5-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd46-5-03.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd47-1-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd47-2-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd47-3-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd48-1-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd48-2-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd48-2-03.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd48-3-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd49-1-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd49-2-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd49-3-02.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd49-4-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd50-1-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd50-2-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd50-2-03.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd50-3-01.ogg", "hscharacterfenghuang.seg/audio/talkingvoice/xdd50-4-01.ogg"};
			}
		}
	}
}
