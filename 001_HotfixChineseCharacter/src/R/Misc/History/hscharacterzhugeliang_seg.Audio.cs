/*
 * Gives named constants for the audio files of the hscharacterzhugeliang.seg folder, laid out as
 * in the other character's audio file. There are seven sound clips and thirty-two talkingvoice
 * clips, each exposed as a const and again inside the all array of its group. Both groups sit in
 * the audio class of a partial static class whose prefab paths are declared in a separate part.
 * Values are relative paths that keep the .ogg extension; resolving and playing them happens in
 * code that uses these constants.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
	public static partial class hscharacterzhugeliang_seg
	{
		/// <summary>
		/// 音频全名
		/// </summary>
		public static class audio
		{
			/// <summary>
			/// The first sound clip carries the snhd prefix instead of zgl. It comes first in both
			/// the constants and the all array because ordinal order puts 's' before 'z'. Entries
			/// are therefore not grouped by the numeric code after the prefix: snhd0403001 sits
			/// ahead of zgl0102002.
			/// </summary>
			public static class sound
			{
				/// <summary>
				/// Each path is relative to the folder root and includes the extension, so whatever
				/// resolves it receives the file name exactly as stored, with nothing added or
				/// stripped here.
				/// </summary>
				public const string snhd0403001_ogg =
					"hscharacterzhugeliang.seg/audio/sound/snhd0403001.ogg";

				public const string zgl0102002_ogg =
					"hscharacterzhugeliang.seg/audio/sound/zgl0102002.ogg";

				public const string zgl0103001_ogg =
					"hscharacterzhugeliang.seg/audio/sound/zgl0103001.ogg";

				public const string zgl0103002_ogg =
					"hscharacterzhugeliang.seg/audio/sound/zgl0103002.ogg";

				public const string zgl0202001_ogg =
					"hscharacterzhugeliang.seg/audio/sound/zgl0202001.ogg";

				public const string zgl0305001_ogg =
					"hscharacterzhugeliang.seg/audio/sound/zgl0305001.ogg";

				/// <summary>
				/// The all array below holds the same seven literals in the same order as these
				/// constants. Adding a clip means adding both a const and an array entry, because
				/// nothing builds one from the other at run time.
				/// </summary>
				public const string zgl0404001_ogg =
					"hscharacterzhugeliang.seg/audio/sound/zgl0404001.ogg";

				/// <summary>
				/// 全部音效
				/// </summary>
				public static readonly string[] all =
				{
					"hscharacterzhugeliang.seg/audio/sound/snhd0403001.ogg",
					"hscharacterzhugeliang.seg/audio/sound/zgl0102002.ogg",
					"hscharacterzhugeliang.seg/audio/sound/zgl0103001.ogg",
					"hscharacterzhugeliang.seg/audio/sound/zgl0103002.ogg",
					"hscharacterzhugeliang.seg/audio/sound/zgl0202001.ogg",
					"hscharacterzhugeliang.seg/audio/sound/zgl0305001.ogg",
					"hscharacterzhugeliang.seg/audio/sound/zgl0404001.ogg"
				};
			}

			/// <summary>
			/// Thirteen db clips and nineteen xdd clips, 32 in all. Hyphens in file names become
			/// underscores, so db156-4-01.ogg is db156_4_01_ogg.
			/// </summary>
			public static class talkingvoice
			{
				public const string db156_2_02_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/db156-2-02.ogg";

				public const string db156_3_02_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/db156-3-02.ogg";

				/// <summary>
				/// Unlike most db clips, which end in 02, db156-4-01 ends in 01. The suffix varies
				/// per file and is copied as it stands.
				/// </summary>
				public const string db156_4_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/db156-4-01.ogg";

				public const string db157_2_02_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/db157-2-02.ogg";

				public const string db158_2_02_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/db158-2-02.ogg";

				public const string db158_3_02_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/db158-3-02.ogg";

				public const string db158_4_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/db158-4-01.ogg";

				public const string db159_2_02_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/db159-2-02.ogg";

				public const string db159_3_02_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/db159-3-02.ogg";

				public const string db160_2_02_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/db160-2-02.ogg";

				/// <summary>
				/// db160 has four clips, and db160-4-01 and db160-4-03 share the middle part 4, so
				/// a lookup keyed only on the first two parts would be ambiguous.
				/// </summary>
				public const string db160_4_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/db160-4-01.ogg";

				public const string db160_4_03_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/db160-4-03.ogg";

				public const string db160_5_02_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/db160-5-02.ogg";

				/// <summary>
				/// The xdd entries follow all db entries in the array, matching the ordinal order
				/// of the file names.
				/// </summary>
				public const string xdd156_1_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd156-1-01.ogg";

				public const string xdd156_2_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd156-2-01.ogg";

				public const string xdd156_3_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd156-3-01.ogg";

				public const string xdd156_4_02_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd156-4-02.ogg";

				public const string xdd157_1_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd157-1-01.ogg";

				public const string xdd157_2_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd157-2-01.ogg";

				public const string xdd158_1_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd158-1-01.ogg";

				public const string xdd158_2_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd158-2-01.ogg";

				public const string xdd158_3_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd158-3-01.ogg";

				public const string xdd158_4_02_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd158-4-02.ogg";

				public const string xdd159_1_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd159-1-01.ogg";

				public const string xdd159_2_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd159-2-01.ogg";

				public const string xdd159_3_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd159-3-01.ogg";

				public const string xdd159_3_03_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd159-3-03.ogg";

				public const string xdd160_1_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd160-1-01.ogg";

				public const string xdd160_2_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd160-2-01.ogg";

				public const string xdd160_3_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd160-3-01.ogg";

				public const string xdd160_4_02_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd160-4-02.ogg";

				/// <summary>
				/// The last const and the last array entry are the same path, xdd160-5-01.ogg. The
				/// array repeats all 32 literals, and being static readonly only its reference is
				/// fixed, so the one array instance is shared by every reader.
				/// </summary>
				public const string xdd160_5_01_ogg =
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd160-5-01.ogg";

				/// <summary>
				/// 全部音效
				/// </summary>
				public static readonly string[] all =
				{
					"hscharacterzhugeliang.seg/audio/talkingvoice/db156-2-02.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/db156-3-02.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/db156-4-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/db157-2-02.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/db158-2-02.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/db158-3-02.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/db158-4-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/db159-2-02.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/db159-3-02.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/db160-2-02.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/db160-4-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/db160-4-03.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/db160-5-02.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd156-1-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd156-2-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd156-3-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd156-4-02.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd157-1-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd157-2-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd158-1-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd158-2-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd158-3-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd158-4-02.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd159-1-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd159-2-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd159-3-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd159-3-03.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd160-1-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd160-2-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd160-3-01.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd160-4-02.ogg",
					"hscharacterzhugeliang.seg/audio/talkingvoice/xdd160-5-01.ogg"
				};
			}
		}
	}
}
