/*
 * Holds the asset paths of the hscharacterlibai.seg bundle as compile-time string constants. They
 * are grouped in nested static classes whose nesting mirrors the folders in each path, so
 * hscharacterlibai_seg.audio.sound.lb0103001_ogg holds
 * hscharacterlibai.seg/audio/sound/lb0103001.ogg. Outside the item folder, an identifier is the
 * file name with its dot and hyphens turned into underscores, so db181-2-02.ogg becomes
 * db181_2_02_ogg. Every folder class also carries an all array that repeats its constants as
 * literals in the same order, giving the folder's files as one array. There are no methods and
 * nothing to set up before use.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
	/// <summary>
	/// Named after the bundle root with its dot replaced by an underscore, because a dot cannot
	/// appear inside a C# identifier; the hscharacterlibing_seg class below follows the same shape.
	/// </summary>
	public static class hscharacterlibai_seg
	{
		public static class prefab
		{
			/// <summary>
			/// Each prefab identifier keeps the .prefab suffix as _prefab, so renaming a file means
			/// renaming its constant as well as changing the string.
			/// </summary>
			public const string libai0102_prefab = "hscharacterlibai.seg/prefab/libai0102.prefab";
			public const string libai0103_prefab = "hscharacterlibai.seg/prefab/libai0103.prefab";
			public const string libai0104_prefab = "hscharacterlibai.seg/prefab/libai0104.prefab";
			public const string libai0202_prefab = "hscharacterlibai.seg/prefab/libai0202.prefab";
			public const string libai0203_prefab = "hscharacterlibai.seg/prefab/libai0203.prefab";
			public const string libai0205_prefab = "hscharacterlibai.seg/prefab/libai0205.prefab";
			public const string libai0302_prefab = "hscharacterlibai.seg/prefab/libai0302.prefab";
			public const string libai0303_prefab = "hscharacterlibai.seg/prefab/libai0303.prefab";
			public const string libai0304_prefab = "hscharacterlibai.seg/prefab/libai0304.prefab";
			public const string libai0402_prefab = "hscharacterlibai.seg/prefab/libai0402.prefab";
			public const string libai0403_prefab = "hscharacterlibai.seg/prefab/libai0403.prefab";
			public const string libai0404_prefab = "hscharacterlibai.seg/prefab/libai0404.prefab";
			public const string libai0502_prefab = "hscharacterlibai.seg/prefab/libai0502.prefab";
			public const string libai0503_prefab = "hscharacterlibai.seg/prefab/libai0503.prefab";
			public const string libai0505_prefab = "hscharacterlibai.seg/prefab/libai0505.prefab";
			
			/// <summary>
			/// Lists the 15 prefab paths above as separate literals rather than references to the
			/// constants, so adding, removing or renaming a prefab needs the same edit in both
			/// places. It leaves out the five paths in the nested item class, which has its own all
			/// array.
			/// </summary>
			public static readonly string[] all = new []
			{
				"hscharacterlibai.seg/prefab/libai0102.prefab", "hscharacterlibai.seg/prefab/libai0103.prefab", "hscharacterlibai.seg/prefab/libai0104.prefab", "hscharacterlibai.seg/prefab/libai0202.prefab", "hscharacterlibai.seg/prefab/libai0203.prefab", "hscharacterlibai.seg/prefab/libai0205.prefab", "hscharacterlibai.seg/prefab/libai0302.prefab", "hscharacterlibai.seg/prefab/libai0303.prefab", "hscharacterlibai.seg/prefab/libai0304.prefab", "hscharacterlibai.seg/prefab/libai0402.prefab", "hscharacterlibai.seg/prefab/libai0403.prefab", "hscharacterlibai.seg/prefab/libai0404.prefab", "hscharacterlibai.seg/prefab/libai0502.prefab", "hscharacterlibai.seg/prefab/libai0503.prefab", "hscharacterlibai.seg/prefab/libai0505.prefab", 
			};
			
			/// <summary>
			/// Maps the item subfolder, whose file names are Chinese characters. The identifiers
			/// cannot copy those names, so it is the string values, not the identifiers, that must
			/// match the stored files exactly, character for character.
			/// </summary>
			public static class item
			{
				public const string _shu_prefab = "hscharacterlibai.seg/prefab/item/书.prefab";
				public const string _jiu_shao_prefab = "hscharacterlibai.seg/prefab/item/酒勺.prefab";
				public const string _jiu_hu_prefab = "hscharacterlibai.seg/prefab/item/酒壶.prefab";
				public const string _jiu_gang_prefab = "hscharacterlibai.seg/prefab/item/酒缸.prefab";
				public const string _tie_chu_prefab = "hscharacterlibai.seg/prefab/item/铁杵.prefab";

                /// <summary>
                /// Holds the five item paths in declaration order, again as independent literals
                /// that must be kept in step with the constants.
                /// </summary>
                public static readonly string[] all = new[]
				{
					"hscharacterlibai.seg/prefab/item/书.prefab", "hscharacterlibai.seg/prefab/item/酒勺.prefab", "hscharacterlibai.seg/prefab/item/酒壶.prefab", "hscharacterlibai.seg/prefab/item/酒缸.prefab", "hscharacterlibai.seg/prefab/item/铁杵.prefab", 
				};
			}
		}

		public static class audio
		{
			// 音效
			public static class sound
			{
				/// <summary>
				/// Identifiers such as lb0303001_ogg also appear under
				/// hscharacterlibing_seg.audio.sound with a different bundle prefix, so the outer
				/// class qualifier is what selects which file is meant.
				/// </summary>
				public const string lb0103001_ogg = "hscharacterlibai.seg/audio/sound/lb0103001.ogg";
				public const string lb0104001_ogg = "hscharacterlibai.seg/audio/sound/lb0104001.ogg";
				public const string lb0303001_ogg = "hscharacterlibai.seg/audio/sound/lb0303001.ogg";
				public const string lb0303002_ogg = "hscharacterlibai.seg/audio/sound/lb0303002.ogg";
				public const string lb0403001_ogg = "hscharacterlibai.seg/audio/sound/lb0403001.ogg";
				public const string lb0404001_ogg = "hscharacterlibai.seg/audio/sound/lb0404001.ogg";
				public const string lb0503001_ogg = "hscharacterlibai.seg/audio/sound/lb0503001.ogg";
				public const string lb0503002_ogg = "hscharacterlibai.seg/audio/sound/lb0503002.ogg";
				public const string lb0503003_ogg = "hscharacterlibai.seg/audio/sound/lb0503003.ogg";

                /// <summary>
                /// Nine entries, matching the nine sound constants one for one and in order.
                /// </summary>
                public static readonly string[] all = new[]
				{
					"hscharacterlibai.seg/audio/sound/lb0103001.ogg", "hscharacterlibai.seg/audio/sound/lb0104001.ogg", "hscharacterlibai.seg/audio/sound/lb0303001.ogg", "hscharacterlibai.seg/audio/sound/lb0303002.ogg", "hscharacterlibai.seg/audio/sound/lb0403001.ogg", "hscharacterlibai.seg/audio/sound/lb0404001.ogg", "hscharacterlibai.seg/audio/sound/lb0503001.ogg", "hscharacterlibai.seg/audio/sound/lb0503002.ogg", "hscharacterlibai.seg/audio/sound/lb0503003.ogg", 
				};
			}
			
			public static class talkingvoice
			{
				/// <summary>
				/// Voice lines come in two groups, the db files first and the xdd files after a
				/// blank line; the all array below keeps that grouping.
				/// </summary>
				public const string db181_2_02_ogg = "hscharacterlibai.seg/audio/talkingvoice/db181-2-02.ogg";
				public const string db182_2_02_ogg = "hscharacterlibai.seg/audio/talkingvoice/db182-2-02.ogg";
				public const string db183_2_02_ogg = "hscharacterlibai.seg/audio/talkingvoice/db183-2-02.ogg";
				public const string db184_2_02_ogg = "hscharacterlibai.seg/audio/talkingvoice/db184-2-02.ogg";
				public const string db185_2_02_ogg = "hscharacterlibai.seg/audio/talkingvoice/db185-2-02.ogg";
				public const string db185_4_01_ogg = "hscharacterlibai.seg/audio/talkingvoice/db185-4-01.ogg";
				public const string db185_5_02_ogg = "hscharacterlibai.seg/audio/talkingvoice/db185-5-02.ogg";
				public const string db185_5_04_ogg = "hscharacterlibai.seg/audio/talkingvoice/db185-5-04.ogg";

				public const string xdd181_1_01_ogg = "hscharacterlibai.seg/audio/talkingvoice/xdd181-1-01.ogg";
				public const string xdd181_2_01_ogg = "hscharacterlibai.seg/audio/talkingvoice/xdd181-2-01.ogg";
				public const string xdd182_1_01_ogg = "hscharacterlibai.seg/audio/talkingvoice/xdd182-1-01.ogg";
				public const string xdd182_2_01_ogg = "hscharacterlibai.seg/audio/talkingvoice/xdd182-2-01.ogg";
				public const string xdd183_1_01_ogg = "hscharacterlibai.seg/audio/talkingvoice/xdd183-1-01.ogg";
				public const string xdd183_2_01_ogg = "hscharacterlibai.seg/audio/talkingvoice/xdd183-2-01.ogg";
				public const string xdd184_1_01_ogg = "hscharacterlibai.seg/audio/talkingvoice/xdd184-1-01.ogg";
				public const string xdd184_2_01_ogg = "hscharacterlibai.seg/audio/talkingvoice/xdd184-2-01.ogg";
				public const string xdd185_1_01_ogg = "hscharacterlibai.seg/audio/talkingvoice/xdd185-1-01.ogg";
				public const string xdd185_2_01_ogg = "hscharacterlibai.seg/audio/talkingvoice/xdd185-2-01.ogg";
				public const string xdd185_4_02_ogg = "hscharacterlibai.seg/audio/talkingvoice/xdd185-4-02.ogg";
				public const string xdd185_5_01_ogg = "hscharacterlibai.seg/audio/talkingvoice/xdd185-5-01.ogg";
				public const string xdd185_5_03_ogg = "hscharacterlibai.seg/audio/talkingvoice/xdd185-5-03.ogg";

                /// <summary>
                /// Contains all 21 voice paths, the eight db ones followed by the thirteen xdd
                /// ones, each in the same order as the constants.
                /// </summary>
                public static readonly string[] all = new[]
				{
					"hscharacterlibai.seg/audio/talkingvoice/db181-2-02.ogg", "hscharacterlibai.seg/audio/talkingvoice/db182-2-02.ogg", "hscharacterlibai.seg/audio/talkingvoice/db183-2-02.ogg", "hscharacterlibai.seg/audio/talkingvoice/db184-2-02.ogg", "hscharacterlibai.seg/audio/talkingvoice/db185-2-02.ogg", "hscharacterlibai.seg/audio/talkingvoice/db185-4-01.ogg", "hscharacterlibai.seg/audio/talkingvoice/db185-5-02.ogg", "hscharacterlibai.seg/audio/talkingvoice/db185-5-04.ogg", "hscharacterlibai.seg/audio/talkingvoice/xdd181-1-01.ogg", "hscharacterlibai.seg/audio/talkingvoice/xdd181-2-01.ogg", "hscharacterlibai.seg/audio/talkingvoice/xdd182-1-01.ogg", "hscharacterlibai.seg/audio/talkingvoice/xdd182-2-01.ogg", "hscharacterlibai.seg/audio/talkingvoice/xdd183-1-01.ogg", "hscharacterlibai.seg/audio/talkingvoice/xdd183-2-01.ogg", "hscharacterlibai.seg/audio/talkingvoice/xdd184-1-01.ogg", "hscharacterlibai.seg/audio/talkingvoice/xdd184-2-01.ogg", "hscharacterlibai.seg/audio/talkingvoice/xdd185-1-01.ogg", "hscharacterlibai.seg/audio/talkingvoice/xdd185-2-01.ogg", "hscharacterlibai.seg/audio/talkingvoice/xdd185-4-02.ogg", "hscharacterlibai.seg/audio/talkingvoice/xdd185-5-01.ogg", "hscharacterlibai.seg/audio/talkingvoice/xdd185-5-03.ogg", 
				};
			}
		}
	}
}
