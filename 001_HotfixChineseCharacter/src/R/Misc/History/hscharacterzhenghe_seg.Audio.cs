/*
 * Maps the audio asset paths of the hscharacterzhenghe.seg folder to named string constants, split
 * into a sound group and a talkingvoice group under the audio class of a partial static class. The
 * prefab part of that class lives in another file, and the compiler joins the parts into one type.
 * Each group pairs one const per clip with an all array that repeats the same literal paths in the
 * same order, so code can either name a single clip or walk the whole group. Nothing here loads or
 * checks the files: every value is a relative path with forward slashes, and code that uses these
 * constants must resolve it.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
	public static partial class hscharacterzhenghe_seg
	{
		/// <summary>
		/// 音频全名
		/// </summary>
		public static class audio
		{
			/// <summary>
			/// Eleven .ogg clips under audio/sound. Each const name is the file name with the dot
			/// before the extension replaced by an underscore, so zh0103001.ogg becomes
			/// zh0103001_ogg.
			/// </summary>
			public static class sound
			{
				/// <summary>
				/// Because this is a const, its path is copied into each call site when that code
				/// is compiled, so a change here reaches only code rebuilt against this class.
				/// </summary>
				public const string zh0103001_ogg =
					"hscharacterzhenghe.seg/audio/sound/zh0103001.ogg";

				public const string zh0104001_ogg =
					"hscharacterzhenghe.seg/audio/sound/zh0104001.ogg";

				public const string zh0203001_ogg =
					"hscharacterzhenghe.seg/audio/sound/zh0203001.ogg";

				public const string zh0205001_ogg =
					"hscharacterzhenghe.seg/audio/sound/zh0205001.ogg";

				public const string zh0205002_ogg =
					"hscharacterzhenghe.seg/audio/sound/zh0205002.ogg";

				public const string zh0302001_ogg =
					"hscharacterzhenghe.seg/audio/sound/zh0302001.ogg";

				public const string zh0302002_ogg =
					"hscharacterzhenghe.seg/audio/sound/zh0302002.ogg";

				public const string zh0404001_ogg =
					"hscharacterzhenghe.seg/audio/sound/zh0404001.ogg";

				public const string zh0503001_ogg =
					"hscharacterzhenghe.seg/audio/sound/zh0503001.ogg";

				public const string zh0504001_ogg =
					"hscharacterzhenghe.seg/audio/sound/zh0504001.ogg";

				/// <summary>
				/// The all array below does not reference these constants but repeats their
				/// literals, so renaming or moving a clip means editing both the const and its
				/// matching array entry, or the two will disagree. Its eleven entries run in
				/// ordinal order of the file name, with zh0103001 first and zh0504002 last.
				/// </summary>
				public const string zh0504002_ogg =
					"hscharacterzhenghe.seg/audio/sound/zh0504002.ogg";

				/// <summary>
				/// 全部音效
				/// </summary>
				public static readonly string[] all =
				{
					"hscharacterzhenghe.seg/audio/sound/zh0103001.ogg",
					"hscharacterzhenghe.seg/audio/sound/zh0104001.ogg",
					"hscharacterzhenghe.seg/audio/sound/zh0203001.ogg",
					"hscharacterzhenghe.seg/audio/sound/zh0205001.ogg",
					"hscharacterzhenghe.seg/audio/sound/zh0205002.ogg",
					"hscharacterzhenghe.seg/audio/sound/zh0302001.ogg",
					"hscharacterzhenghe.seg/audio/sound/zh0302002.ogg",
					"hscharacterzhenghe.seg/audio/sound/zh0404001.ogg",
					"hscharacterzhenghe.seg/audio/sound/zh0503001.ogg",
					"hscharacterzhenghe.seg/audio/sound/zh0504001.ogg",
					"hscharacterzhenghe.seg/audio/sound/zh0504002.ogg"
				};
			}

			/// <summary>
			/// Thirty-nine dialogue clips under audio/talkingvoice: fifteen with the db prefix and
			/// twenty-four with the xdd prefix. Hyphens cannot appear in a C# identifier, so each
			/// hyphen in a file name becomes an underscore, and db226-2-02.ogg is exposed as
			/// db226_2_02_ogg.
			/// </summary>
			public static class talkingvoice
			{
				/// <summary>
				/// The middle part of the name is written without padding and the last part with
				/// two digits, as in db226-2-02. Any code that builds these paths from numbers
				/// instead of using the const must keep that padding, or the string will not match.
				/// </summary>
				public const string db226_2_02_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db226-2-02.ogg";

				public const string db226_3_02_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db226-3-02.ogg";

				public const string db227_2_02_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db227-2-02.ogg";

				public const string db227_4_02_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db227-4-02.ogg";

				public const string db227_5_02_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db227-5-02.ogg";

				public const string db228_2_02_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db228-2-02.ogg";

				public const string db228_3_02_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db228-3-02.ogg";

				public const string db228_4_02_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db228-4-02.ogg";

				public const string db229_2_02_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db229-2-02.ogg";

				/// <summary>
				/// The last part is not fixed per first number. db229-3-01 and db229-3-03 sit next
				/// to db229-2-02, so code cannot assume a single suffix for one prefix and number.
				/// </summary>
				public const string db229_3_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db229-3-01.ogg";

				public const string db229_3_03_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db229-3-03.ogg";

				public const string db229_4_02_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db229-4-02.ogg";

				public const string db230_2_02_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db230-2-02.ogg";

				public const string db230_3_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db230-3-01.ogg";

				public const string db230_4_02_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/db230-4-02.ogg";

				/// <summary>
				/// The xdd group starts here. In the array it follows every db entry, because 'd'
				/// sorts before 'x' in ordinal comparison.
				/// </summary>
				public const string xdd226_1_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd226-1-01.ogg";

				public const string xdd226_2_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd226-2-01.ogg";

				public const string xdd226_3_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd226-3-01.ogg";

				public const string xdd226_3_03_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd226-3-03.ogg";

				public const string xdd227_1_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd227-1-01.ogg";

				public const string xdd227_2_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd227-2-01.ogg";

				public const string xdd227_4_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd227-4-01.ogg";

				public const string xdd227_5_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd227-5-01.ogg";

				public const string xdd228_1_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd228-1-01.ogg";

				public const string xdd228_2_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd228-2-01.ogg";

				/// <summary>
				/// Two clips can share the first two parts and differ only in the last one, here
				/// xdd228-2-01 and xdd228-2-03, so each needs its own constant.
				/// </summary>
				public const string xdd228_2_03_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd228-2-03.ogg";

				public const string xdd228_3_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd228-3-01.ogg";

				public const string xdd228_4_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd228-4-01.ogg";

				public const string xdd228_4_03_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd228-4-03.ogg";

				public const string xdd229_1_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd229-1-01.ogg";

				public const string xdd229_2_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd229-2-01.ogg";

				public const string xdd229_3_02_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd229-3-02.ogg";

				public const string xdd229_3_04_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd229-3-04.ogg";

				public const string xdd229_4_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd229-4-01.ogg";

				public const string xdd230_1_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd230-1-01.ogg";

				public const string xdd230_2_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd230-2-01.ogg";

				public const string xdd230_2_03_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd230-2-03.ogg";

				public const string xdd230_3_02_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd230-3-02.ogg";

				/// <summary>
				/// As in the sound group, the all array below repeats these 39 literals in the same
				/// order rather than pointing at the constants. static readonly fixes only the
				/// array reference; the array object itself is one instance shared by every reader.
				/// </summary>
				public const string xdd230_4_01_ogg =
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd230-4-01.ogg";

				/// <summary>
				/// 全部音效
				/// </summary>
				public static readonly string[] all =
				{
					"hscharacterzhenghe.seg/audio/talkingvoice/db226-2-02.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/db226-3-02.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/db227-2-02.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/db227-4-02.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/db227-5-02.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/db228-2-02.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/db228-3-02.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/db228-4-02.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/db229-2-02.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/db229-3-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/db229-3-03.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/db229-4-02.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/db230-2-02.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/db230-3-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/db230-4-02.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd226-1-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd226-2-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd226-3-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd226-3-03.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd227-1-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd227-2-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd227-4-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd227-5-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd228-1-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd228-2-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd228-2-03.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd228-3-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd228-4-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd228-4-03.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd229-1-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd229-2-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd229-3-02.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd229-3-04.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd229-4-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd230-1-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd230-2-01.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd230-2-03.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd230-3-02.ogg",
					"hscharacterzhenghe.seg/audio/talkingvoice/xdd230-4-01.ogg"
				};
			}
		}
	}
}
