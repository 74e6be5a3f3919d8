/*
 * Maps the files of the hscharacterhouyi.seg bundle folder to path constants, laid out like the
 * other character class in this namespace, with one nested static class per folder and one const
 * string per file. prefab, audio/sound and audio/talkingvoice also expose an all array with their
 * paths in declaration order, but prefab/item holds a single constant and has no such array. Paths
 * are relative, use forward slashes and begin with the bundle folder name; nothing here checks
 * that the files exist.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
	/// <summary>
	/// Shares its namespace with the other character classes, so the class name alone tells them
	/// apart; each class's paths start with its own folder prefix.
	/// </summary>
	public static class hscharacterhouyi_seg
	{
		/// <summary>
		/// Paths directly under prefab; as consts they are copied into calling assemblies at
		/// compile time, so a changed string takes effect there only after those callers are
		/// rebuilt.
		/// </summary>
		public static class prefab
		{
			/// <summary>
			/// The numbers in these names skip some values, for example 0203 is absent between 0202
			/// and 0204, so callers cannot build a name by counting and must use the listed
			/// constants or all.
			/// </summary>
			public const string houyi0102_prefab = "hscharacterhouyi.seg/prefab/houyi0102.prefab";

			public const string houyi0103_prefab = "hscharacterhouyi.seg/prefab/houyi0103.prefab";

			public const string houyi0104_prefab = "hscharacterhouyi.seg/prefab/houyi0104.prefab";

			public const string houyi0202_prefab = "hscharacterhouyi.seg/prefab/houyi0202.prefab";

			public const string houyi0204_prefab = "hscharacterhouyi.seg/prefab/houyi0204.prefab";

			public const string houyi0205_prefab = "hscharacterhouyi.seg/prefab/houyi0205.prefab";

			public const string houyi0302_prefab = "hscharacterhouyi.seg/prefab/houyi0302.prefab";

			public const string houyi0303_prefab = "hscharacterhouyi.seg/prefab/houyi0303.prefab";

			public const string houyi0304_prefab = "hscharacterhouyi.seg/prefab/houyi0304.prefab";

			public const string houyi0402_prefab = "hscharacterhouyi.seg/prefab/houyi0402.prefab";

			public const string houyi0403_prefab = "hscharacterhouyi.seg/prefab/houyi0403.prefab";

			public const string houyi0404_prefab = "hscharacterhouyi.seg/prefab/houyi0404.prefab";

			public const string houyi0502_prefab = "hscharacterhouyi.seg/prefab/houyi0502.prefab";

			public const string houyi0503_prefab = "hscharacterhouyi.seg/prefab/houyi0503.prefab";

			public const string houyi0505_prefab = "hscharacterhouyi.seg/prefab/houyi0505.prefab";

			/// <summary>
			/// Repeats the 15 prefab paths as literals rather than referencing the constants, so
			/// both must be edited together; readonly protects the field, not the array's elements.
			/// Item paths are not included.
			/// </summary>
			public readonly static string [] all      = new string[]{"hscharacterhouyi.seg/prefab/houyi0102.prefab", "hscharacterhouyi.seg/prefab/houyi0103.prefab", "hscharacterhouyi.seg/prefab/houyi0104.prefab", "hscharacterhouyi.seg/prefab/houyi0202.prefab", "hscharacterhouyi.seg/prefab/houyi0204.prefab", "hscharacterhouyi.seg/prefab/houyi0205.prefab", "hscharacterhouyi.seg/prefab/houyi0302.prefab", "hscharacterhouyi.seg/prefab/houyi0303.prefab", "hscharacterhouyi.seg/prefab/houyi0304.prefab", "hscharacterhouyi.seg/prefab/houyi0402.prefab", "hscharacterhouyi.seg/prefab/houyi0403.prefab", "hscharacterhouyi.seg/prefab/houyi0404.prefab", "hscharacterhouyi.seg/prefab/houyi0502.prefab", "hscharacterhouyi.seg/prefab/houyi0503.prefab", "hscharacterhouyi.seg/prefab/houyi0505.prefab"};
			/// <summary>
			/// Nested in prefab to mirror the prefab/item folder; unlike the other folder classes
			/// it has no all array, so code that needs every item must name _jian_prefab directly.
			/// </summary>
			public static class item
			{
				/// <summary>
				/// The identifier is an ASCII form with a leading underscore; the path keeps the
				/// non-ASCII file name, and only the path must match the asset.
				/// </summary>
				public const string _jian_prefab = "hscharacterhouyi.seg/prefab/item/箭.prefab";
			}
		}

		/// <summary>
		/// Container for the two audio subfolders; it holds no paths itself.
		/// </summary>
		public static class audio
		{
			/// <summary>
			/// Sound clip constants; each name keeps the file's digits and ends in _ogg for the
			/// extension.
			/// </summary>
			public static class sound
			{
				public const string hy0204001_ogg = "hscharacterhouyi.seg/audio/sound/hy0204001.ogg";

				public const string hy0304001_ogg = "hscharacterhouyi.seg/audio/sound/hy0304001.ogg";

				public const string hy0502001_ogg = "hscharacterhouyi.seg/audio/sound/hy0502001.ogg";

				public const string hy0503001_ogg = "hscharacterhouyi.seg/audio/sound/hy0503001.ogg";

				public const string hy0503002_ogg = "hscharacterhouyi.seg/audio/sound/hy0503002.ogg";

				public const string hy0505001_ogg = "hscharacterhouyi.seg/audio/sound/hy0505001.ogg";

				/// <summary>
				/// Lists all 6 sound paths in declaration order.
				/// </summary>
				public readonly static string [] all      = new string[]{"hscharacterhouyi.seg/audio/sound/hy0204001.ogg", "hscharacterhouyi.seg/audio/sound/hy0304001.ogg", "hscharacterhouyi.seg/audio/sound/hy0502001.ogg", "hscharacterhouyi.seg/audio/sound/hy0503001.ogg", "hscharacterhouyi.seg/audio/sound/hy0503002.ogg", "hscharacterhouyi.seg/audio/sound/hy0505001.ogg"};
			}

			/// <summary>
			/// Spoken lines in two name groups, db and xdd, with every db path ahead of every xdd
			/// path both in the declarations and in all.
			/// </summary>
			public static class talkingvoice
			{
				/// <summary>
				/// Hyphens become underscores and the extension dot becomes _ogg, so db51-2-02.ogg
				/// maps to db51_2_02_ogg.
				/// </summary>
				public const string db51_2_02_ogg = "hscharacterhouyi.seg/audio/talkingvoice/db51-2-02.ogg";

				public const string db51_4_02_ogg = "hscharacterhouyi.seg/audio/talkingvoice/db51-4-02.ogg";

				public const string db52_2_02_ogg = "hscharacterhouyi.seg/audio/talkingvoice/db52-2-02.ogg";

				public const string db52_3_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/db52-3-01.ogg";

				public const string db53_2_02_ogg = "hscharacterhouyi.seg/audio/talkingvoice/db53-2-02.ogg";

				public const string db53_3_02_ogg = "hscharacterhouyi.seg/audio/talkingvoice/db53-3-02.ogg";

				public const string db54_2_02_ogg = "hscharacterhouyi.seg/audio/talkingvoice/db54-2-02.ogg";

				public const string db54_3_02_ogg = "hscharacterhouyi.seg/audio/talkingvoice/db54-3-02.ogg";

				public const string db54_4_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/db54-4-01.ogg";

				public const string db55_3_02_ogg = "hscharacterhouyi.seg/audio/talkingvoice/db55-3-02.ogg";

				public const string db55_4_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/db55-4-01.ogg";

				public const string db55_5_02_ogg = "hscharacterhouyi.seg/audio/talkingvoice/db55-5-02.ogg";

				public const string xdd51_1_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd51-1-01.ogg";

				public const string xdd51_2_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd51-2-01.ogg";

				public const string xdd51_3_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd51-3-01.ogg";

				public const string xdd51_4_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd51-4-01.ogg";

				public const string xdd52_1_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd52-1-01.ogg";

				public const string xdd52_2_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd52-2-01.ogg";

				public const string xdd53_1_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd53-1-01.ogg";

				public const string xdd53_2_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd53-2-01.ogg";

				public const string xdd53_3_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd53-3-01.ogg";

				public const string xdd54_1_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd54-1-01.ogg";

				public const string xdd54_2_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd54-2-01.ogg";

				public const string xdd54_2_03_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd54-2-03.ogg";

				public const string xdd54_3_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd54-3-01.ogg";

				public const string xdd54_4_02_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd54-4-02.ogg";

				public const string xdd55_1_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd55-1-01.ogg";

				public const string xdd55_2_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd55-2-01.ogg";

				public const string xdd55_3_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd55-3-01.ogg";

				public const string xdd55_3_03_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd55-3-03.ogg";

				public const string xdd55_4_02_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd55-4-02.ogg";

				public const string xdd55_5_01_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd55-5-01.ogg";

				public const string xdd55_5_03_ogg = "hscharacterhouyi.seg/audio/talkingvoice/xdd55-5-03.ogg";

				/// <summary>
				/// Holds all 33 talking-voice paths, 12 db and 21 xdd, as literals duplicating the
				/// constants; an entry added above but not here is invisible to code that loops
				/// over all.
				/// </summary>
				public readonly static string [] all      = new string[]{"hscharacterhouyi.seg/audio/talkingvoice/db51-2-02.ogg", "hscharacterhouyi.seg/audio/talkingvoice/db51-4-02.ogg", "hscharacterhouyi.seg/audio/talkingvoice/db52-2-02.ogg", "hscharacterhouyi.seg/audio/talkingvoice/db52-3-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/db53-2-02.ogg", "hscharacterhouyi.seg/audio/talkingvoice/db53-3-02.ogg", "hscharacterhouyi.seg/audio/talkingvoice/db54-2-02.ogg", "hscharacterhouyi.seg/audio/talkingvoice/db54-3-02.ogg", "hscharacterhouyi.seg/audio/talkingvoice/db54-4-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/db55-3-02.ogg", "hscharacterhouyi.seg/audio/talkingvoice/db55-4-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/db55-5-02.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd51-1-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd51-2-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd51-3-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd51-4-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd52-1-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd52-2-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd53-1-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd53-2-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd53-3-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd54-1-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd54-2-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd54-2-03.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd54-3-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd54-4-02.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd55-1-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd55-2-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd55-3-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd55-3-03.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd55-4-02.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd55-5-01.ogg", "hscharacterhouyi.seg/audio/talkingvoice/xdd55-5-03.ogg"};
			}
		}
	}
}
