/*
 * Maps the assets of the hscharactersunbin.seg folder to string constants, so code can name a
 * material, prefab or audio clip by identifier instead of typing its path. Nested static classes
 * follow the folder layout: material, prefab, prefab/item, audio/sound and audio/talkingvoice. The
 * material, prefab, sound and talkingvoice classes each hold one const per file plus an all array
 * that repeats the same paths in the same order. Nothing here runs logic or holds changing state;
 * the only runtime objects are the all arrays. Every value is the path in its summary minus the
 * leading History/ or Audio/History/ segment.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
	/// <summary>
	/// Outer holder whose name is the folder name hscharactersunbin.seg with the dot written as an
	/// underscore. Its nested class names (material, prefab, audio) also appear in the sibling
	/// holder in this namespace, so references need the outer class name to tell them apart, as in
	/// hscharactersunbin_seg.prefab.sunbin0102_prefab.
	/// </summary>
	public static class hscharactersunbin_seg
	{
		/// <summary>
		/// Constants for the material folder. Identifiers are made from file names by turning '.'
		/// into '_', and names written in Chinese characters come out as identifiers starting with
		/// an underscore, as in _bai_ma_mat, while the value keeps the original characters. Because
		/// each value is const, the compiler copies it into every calling assembly, so a changed
		/// path only reaches those callers after they are rebuilt.
		/// </summary>
		public static class material
		{
			/// <summary>History/hscharactersunbin.seg/material/白马.mat</summary>
			public const string _bai_ma_mat = "hscharactersunbin.seg/material/白马.mat";
			/// <summary>History/hscharactersunbin.seg/material/红马.mat</summary>
			public const string _hong_ma_mat = "hscharactersunbin.seg/material/红马.mat";
			
			/// <summary>
			/// Both material paths, in the same order as the constants above, for code that needs
			/// to walk or preload the whole set. The entries are literal copies rather than
			/// references to the constants, so moving or renaming a file means editing the path in
			/// both places. If only one place is edited, all.Length stays 2 but one entry no longer
			/// matches its constant. The field is readonly but the array is not, so writing an
			/// element changes it for every reader in the process.
			/// </summary>
			public static readonly string[] all = { "hscharactersunbin.seg/material/白马.mat","hscharactersunbin.seg/material/红马.mat", };
		}

		/// <summary>
		/// Constants for files directly in the prefab folder: fifteen numbered sunbin prefabs plus
		/// ui_frm_sunbin0203. The four-digit numbers are copied from the file names and do not form
		/// a continuous run; for example, there is no 0204 between 0203 and 0205. Code must
		/// therefore not build names by counting.
		/// </summary>
		public static class prefab
		{
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0102.prefab</summary>
			public const string sunbin0102_prefab = "hscharactersunbin.seg/prefab/sunbin0102.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0103.prefab</summary>
			public const string sunbin0103_prefab = "hscharactersunbin.seg/prefab/sunbin0103.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0104.prefab</summary>
			public const string sunbin0104_prefab = "hscharactersunbin.seg/prefab/sunbin0104.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0202.prefab</summary>
			public const string sunbin0202_prefab = "hscharactersunbin.seg/prefab/sunbin0202.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0203.prefab</summary>
			public const string sunbin0203_prefab = "hscharactersunbin.seg/prefab/sunbin0203.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0205.prefab</summary>
			public const string sunbin0205_prefab = "hscharactersunbin.seg/prefab/sunbin0205.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0302.prefab</summary>
			public const string sunbin0302_prefab = "hscharactersunbin.seg/prefab/sunbin0302.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0303.prefab</summary>
			public const string sunbin0303_prefab = "hscharactersunbin.seg/prefab/sunbin0303.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0304.prefab</summary>
			public const string sunbin0304_prefab = "hscharactersunbin.seg/prefab/sunbin0304.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0402.prefab</summary>
			public const string sunbin0402_prefab = "hscharactersunbin.seg/prefab/sunbin0402.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0403.prefab</summary>
			public const string sunbin0403_prefab = "hscharactersunbin.seg/prefab/sunbin0403.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0404.prefab</summary>
			public const string sunbin0404_prefab = "hscharactersunbin.seg/prefab/sunbin0404.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0502.prefab</summary>
			public const string sunbin0502_prefab = "hscharactersunbin.seg/prefab/sunbin0502.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0503.prefab</summary>
			public const string sunbin0503_prefab = "hscharactersunbin.seg/prefab/sunbin0503.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/sunbin0504.prefab</summary>
			public const string sunbin0504_prefab = "hscharactersunbin.seg/prefab/sunbin0504.prefab";
			/// <summary>History/hscharactersunbin.seg/prefab/ui_frm_sunbin0203.prefab</summary>
			public const string ui_frm_sunbin0203_prefab = "hscharactersunbin.seg/prefab/ui_frm_sunbin0203.prefab";
			
			/// <summary>
			/// Sixteen paths, matching the sixteen constants above in order, including the ui_frm
			/// entry. It covers only this folder level. The 稻草.prefab path in the nested item class
			/// is not in this array, so code that iterates prefab.all to preload assets will not
			/// reach it.
			/// </summary>
			public static readonly string[] all = { "hscharactersunbin.seg/prefab/sunbin0102.prefab","hscharactersunbin.seg/prefab/sunbin0103.prefab","hscharactersunbin.seg/prefab/sunbin0104.prefab","hscharactersunbin.seg/prefab/sunbin0202.prefab","hscharactersunbin.seg/prefab/sunbin0203.prefab","hscharactersunbin.seg/prefab/sunbin0205.prefab","hscharactersunbin.seg/prefab/sunbin0302.prefab","hscharactersunbin.seg/prefab/sunbin0303.prefab","hscharactersunbin.seg/prefab/sunbin0304.prefab","hscharactersunbin.seg/prefab/sunbin0402.prefab","hscharactersunbin.seg/prefab/sunbin0403.prefab","hscharactersunbin.seg/prefab/sunbin0404.prefab","hscharactersunbin.seg/prefab/sunbin0502.prefab","hscharactersunbin.seg/prefab/sunbin0503.prefab","hscharactersunbin.seg/prefab/sunbin0504.prefab","hscharactersunbin.seg/prefab/ui_frm_sunbin0203.prefab", };

			/// <summary>
			/// Subfolder prefab/item, exposed as its own nested class so its path reads as
			/// prefab.item._dao_cao_prefab. It has a single constant and no all array, so that
			/// constant is the only way to reach this path.
			/// </summary>
			public static class item
			{
				/// <summary>History/hscharactersunbin.seg/prefab/item/稻草.prefab</summary>
				public const string _dao_cao_prefab = "hscharactersunbin.seg/prefab/item/稻草.prefab";
			}
		}

		/// <summary>
		/// Groups the two audio subfolders. It declares no constants and no all array of its own.
		/// Code that wants every clip must combine sound.all and talkingvoice.all: 9 plus 30 gives
		/// 39 paths.
		/// </summary>
		public static class audio
		{
			/// <summary>
			/// Constants for audio/sound. hdhd0504002.ogg has a different prefix from the
			/// sb-numbered clips but sits in the same folder and is listed the same way.
			/// </summary>
			public static class sound
			{
				/// <summary>Audio/History/hscharactersunbin.seg/audio/sound/hdhd0504002.ogg</summary>
				public const string hdhd0504002_ogg = "hscharactersunbin.seg/audio/sound/hdhd0504002.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/sound/sb0102001.ogg</summary>
				public const string sb0102001_ogg = "hscharactersunbin.seg/audio/sound/sb0102001.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/sound/sb0202001.ogg</summary>
				public const string sb0202001_ogg = "hscharactersunbin.seg/audio/sound/sb0202001.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/sound/sb0202002.ogg</summary>
				public const string sb0202002_ogg = "hscharactersunbin.seg/audio/sound/sb0202002.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/sound/sb0203001.ogg</summary>
				public const string sb0203001_ogg = "hscharactersunbin.seg/audio/sound/sb0203001.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/sound/sb0302001.ogg</summary>
				public const string sb0302001_ogg = "hscharactersunbin.seg/audio/sound/sb0302001.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/sound/sb0302002.ogg</summary>
				public const string sb0302002_ogg = "hscharactersunbin.seg/audio/sound/sb0302002.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/sound/sb0303001.ogg</summary>
				public const string sb0303001_ogg = "hscharactersunbin.seg/audio/sound/sb0303001.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/sound/sb0304001.ogg</summary>
				public const string sb0304001_ogg = "hscharactersunbin.seg/audio/sound/sb0304001.ogg";
				
				/// <summary>
				/// All nine sound paths, hdhd0504002 first, in the order of the constants above. As
				/// in the other arrays, the strings are written out again rather than taken from
				/// the constants, so both must change together.
				/// </summary>
				public static readonly string[] all = { "hscharactersunbin.seg/audio/sound/hdhd0504002.ogg","hscharactersunbin.seg/audio/sound/sb0102001.ogg","hscharactersunbin.seg/audio/sound/sb0202001.ogg","hscharactersunbin.seg/audio/sound/sb0202002.ogg","hscharactersunbin.seg/audio/sound/sb0203001.ogg","hscharactersunbin.seg/audio/sound/sb0302001.ogg","hscharactersunbin.seg/audio/sound/sb0302002.ogg","hscharactersunbin.seg/audio/sound/sb0303001.ogg","hscharactersunbin.seg/audio/sound/sb0304001.ogg", };
			}

			/// <summary>
			/// Constants for audio/talkingvoice: eleven db-prefixed and nineteen xdd-prefixed
			/// clips. Hyphens in file names become underscores in identifiers, so db66-2-02.ogg is
			/// reached as db66_2_02_ogg while its value keeps the hyphens. Code that compares
			/// against a real file name must use the value, not the identifier.
			/// </summary>
			public static class talkingvoice
			{
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/db66-2-02.ogg</summary>
				public const string db66_2_02_ogg = "hscharactersunbin.seg/audio/talkingvoice/db66-2-02.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/db66-4-02.ogg</summary>
				public const string db66_4_02_ogg = "hscharactersunbin.seg/audio/talkingvoice/db66-4-02.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/db67-2-02.ogg</summary>
				public const string db67_2_02_ogg = "hscharactersunbin.seg/audio/talkingvoice/db67-2-02.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/db67-5-02.ogg</summary>
				public const string db67_5_02_ogg = "hscharactersunbin.seg/audio/talkingvoice/db67-5-02.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/db68-2-02.ogg</summary>
				public const string db68_2_02_ogg = "hscharactersunbin.seg/audio/talkingvoice/db68-2-02.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/db69-2-02.ogg</summary>
				public const string db69_2_02_ogg = "hscharactersunbin.seg/audio/talkingvoice/db69-2-02.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/db69-4-02.ogg</summary>
				public const string db69_4_02_ogg = "hscharactersunbin.seg/audio/talkingvoice/db69-4-02.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/db70-2-02.ogg</summary>
				public const string db70_2_02_ogg = "hscharactersunbin.seg/audio/talkingvoice/db70-2-02.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/db70-3-01.ogg</summary>
				public const string db70_3_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/db70-3-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/db70-3-03.ogg</summary>
				public const string db70_3_03_ogg = "hscharactersunbin.seg/audio/talkingvoice/db70-3-03.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/db70-5-01.ogg</summary>
				public const string db70_5_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/db70-5-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd66-1-01.ogg</summary>
				public const string xdd66_1_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd66-1-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd66-2-01.ogg</summary>
				public const string xdd66_2_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd66-2-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd66-2-03.ogg</summary>
				public const string xdd66_2_03_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd66-2-03.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd66-3-01.ogg</summary>
				public const string xdd66_3_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd66-3-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd66-4-01.ogg</summary>
				public const string xdd66_4_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd66-4-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd67-1-01.ogg</summary>
				public const string xdd67_1_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd67-1-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd67-2-01.ogg</summary>
				public const string xdd67_2_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd67-2-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd67-5-01.ogg</summary>
				public const string xdd67_5_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd67-5-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd68-1-01.ogg</summary>
				public const string xdd68_1_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd68-1-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd68-2-01.ogg</summary>
				public const string xdd68_2_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd68-2-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd68-3-01.ogg</summary>
				public const string xdd68_3_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd68-3-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd69-1-01.ogg</summary>
				public const string xdd69_1_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd69-1-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd69-2-01.ogg</summary>
				public const string xdd69_2_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd69-2-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd69-4-01.ogg</summary>
				public const string xdd69_4_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd69-4-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd70-1-01.ogg</summary>
				public const string xdd70_1_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd70-1-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd70-2-01.ogg</summary>
				public const string xdd70_2_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd70-2-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd70-3-02.ogg</summary>
				public const string xdd70_3_02_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd70-3-02.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd70-4-01.ogg</summary>
				public const string xdd70_4_01_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd70-4-01.ogg";
				/// <summary>Audio/History/hscharactersunbin.seg/audio/talkingvoice/xdd70-5-02.ogg</summary>
				public const string xdd70_5_02_ogg = "hscharactersunbin.seg/audio/talkingvoice/xdd70-5-02.ogg";
				
				/// <summary>
				/// Thirty paths, the db group followed by the xdd group, matching the constants one
				/// for one. Adding a clip means adding both a constant and an entry here. The
				/// trailing comma inside the braces is legal C# and lets a new entry be appended
				/// without touching the previous line.
				/// </summary>
				public static readonly string[] all = { "hscharactersunbin.seg/audio/talkingvoice/db66-2-02.ogg","hscharactersunbin.seg/audio/talkingvoice/db66-4-02.ogg","hscharactersunbin.seg/audio/talkingvoice/db67-2-02.ogg","hscharactersunbin.seg/audio/talkingvoice/db67-5-02.ogg","hscharactersunbin.seg/audio/talkingvoice/db68-2-02.ogg","hscharactersunbin.seg/audio/talkingvoice/db69-2-02.ogg","hscharactersunbin.seg/audio/talkingvoice/db69-4-02.ogg","hscharactersunbin.seg/audio/talkingvoice/db70-2-02.ogg","hscharactersunbin.seg/audio/talkingvoice/db70-3-01.ogg","hscharactersunbin.seg/audio/talkingvoice/db70-3-03.ogg","hscharactersunbin.seg/audio/talkingvoice/db70-5-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd66-1-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd66-2-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd66-2-03.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd66-3-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd66-4-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd67-1-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd67-2-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd67-5-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd68-1-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd68-2-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd68-3-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd69-1-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd69-2-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd69-4-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd70-1-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd70-2-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd70-3-02.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd70-4-01.ogg","hscharactersunbin.seg/audio/talkingvoice/xdd70-5-02.ogg", };
			}
		}
	}
}
