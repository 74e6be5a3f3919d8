/*
 * Gives the asset paths in the hscharacterlibing.seg bundle as string constants, with nested
 * static classes for the prefab, prefab/item, audio/sound and audio/talkingvoice folders matching
 * the path segments. Outside the item folder, a constant's name is its file name with dots and
 * hyphens changed to underscores. For example, xdd102-3-02.ogg is reached as
 * hscharacterlibing_seg.audio.talkingvoice.xdd102_3_02_ogg. Next to its constants, each folder
 * class has a static readonly all array repeating the same strings in declaration order. There are
 * no methods and nothing to set up before use.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
	/// <summary>
	/// Shares its layout with hscharacterlibai_seg, but the file lists differ in length and
	/// numbering, so code written against one class cannot assume the other has a constant of the
	/// same name.
	/// </summary>
	public static class hscharacterlibing_seg
	{

		public static class prefab
		{
			/// <summary>
			/// The prefab numbers skip some values: 0203 is absent while 0204 and 0205 are present,
			/// the reverse of hscharacterlibai_seg. Code that builds these paths from numbers
			/// instead of using the constants may ask for a file not listed here.
			/// </summary>
			public const string libing0102_prefab = "hscharacterlibing.seg/prefab/libing0102.prefab";
			public const string libing0103_prefab = "hscharacterlibing.seg/prefab/libing0103.prefab";
			public const string libing0104_prefab = "hscharacterlibing.seg/prefab/libing0104.prefab";
			public const string libing0202_prefab = "hscharacterlibing.seg/prefab/libing0202.prefab";
			public const string libing0204_prefab = "hscharacterlibing.seg/prefab/libing0204.prefab";
			public const string libing0205_prefab = "hscharacterlibing.seg/prefab/libing0205.prefab";
			public const string libing0302_prefab = "hscharacterlibing.seg/prefab/libing0302.prefab";
			public const string libing0303_prefab = "hscharacterlibing.seg/prefab/libing0303.prefab";
			public const string libing0304_prefab = "hscharacterlibing.seg/prefab/libing0304.prefab";
			public const string libing0402_prefab = "hscharacterlibing.seg/prefab/libing0402.prefab";
			public const string libing0403_prefab = "hscharacterlibing.seg/prefab/libing0403.prefab";
			public const string libing0404_prefab = "hscharacterlibing.seg/prefab/libing0404.prefab";
			public const string libing0502_prefab = "hscharacterlibing.seg/prefab/libing0502.prefab";
			public const string libing0503_prefab = "hscharacterlibing.seg/prefab/libing0503.prefab";
			public const string libing0504_prefab = "hscharacterlibing.seg/prefab/libing0504.prefab";
			
			/// <summary>
			/// Fifteen literals copied from the constants above in the same order. The item
			/// subfolder's five prefabs are not included, so a full list of this bundle's prefabs
			/// needs both this array and item.all.
			/// </summary>
			public static readonly string[] all = new []
			{
				"hscharacterlibing.seg/prefab/libing0102.prefab", "hscharacterlibing.seg/prefab/libing0103.prefab", "hscharacterlibing.seg/prefab/libing0104.prefab", "hscharacterlibing.seg/prefab/libing0202.prefab", "hscharacterlibing.seg/prefab/libing0204.prefab", "hscharacterlibing.seg/prefab/libing0205.prefab", "hscharacterlibing.seg/prefab/libing0302.prefab", "hscharacterlibing.seg/prefab/libing0303.prefab", "hscharacterlibing.seg/prefab/libing0304.prefab", "hscharacterlibing.seg/prefab/libing0402.prefab", "hscharacterlibing.seg/prefab/libing0403.prefab", "hscharacterlibing.seg/prefab/libing0404.prefab", "hscharacterlibing.seg/prefab/libing0502.prefab", "hscharacterlibing.seg/prefab/libing0503.prefab", "hscharacterlibing.seg/prefab/libing0504.prefab", 
			};
			
			/// <summary>
			/// Constants for the item subfolder, whose file names are written in Chinese
			/// characters. The string value carries those characters unchanged, so any edit to it
			/// must keep the exact Unicode text of the stored file name.
			/// </summary>
			public static class item
			{
				public const string _bu_yu_wang_prefab = "hscharacterlibing.seg/prefab/item/捕鱼网.prefab";
				public const string _fu_tou_prefab = "hscharacterlibing.seg/prefab/item/斧头.prefab";
				public const string _shi_tou_prefab = "hscharacterlibing.seg/prefab/item/石头.prefab";
				public const string _zhu_zi_prefab = "hscharacterlibing.seg/prefab/item/竹子.prefab";
				public const string _gao_zi_prefab = "hscharacterlibing.seg/prefab/item/镐子.prefab";

                /// <summary>
                /// Five item paths, same order as the constants, kept as separate literals that
                /// must be edited in step with them.
                /// </summary>
                public static readonly string[] all = new[]
				{
					"hscharacterlibing.seg/prefab/item/捕鱼网.prefab", "hscharacterlibing.seg/prefab/item/斧头.prefab", "hscharacterlibing.seg/prefab/item/石头.prefab", "hscharacterlibing.seg/prefab/item/竹子.prefab", "hscharacterlibing.seg/prefab/item/镐子.prefab", 
				};
			}
		}

		public static class audio
		{
			// 音效
			public static class sound
			{
				/// <summary>
				/// These eight sound paths share the lb prefix with the sounds in
				/// hscharacterlibai_seg, and lb0303001_ogg and lb0404001_ogg exist under both
				/// classes, pointing into different bundles.
				/// </summary>
				public const string lb0102001_ogg = "hscharacterlibing.seg/audio/sound/lb0102001.ogg";
				public const string lb0202001_ogg = "hscharacterlibing.seg/audio/sound/lb0202001.ogg";
				public const string lb0204001_ogg = "hscharacterlibing.seg/audio/sound/lb0204001.ogg";
				public const string lb0205001_ogg = "hscharacterlibing.seg/audio/sound/lb0205001.ogg";
				public const string lb0302001_ogg = "hscharacterlibing.seg/audio/sound/lb0302001.ogg";
				public const string lb0303001_ogg = "hscharacterlibing.seg/audio/sound/lb0303001.ogg";
				public const string lb0304001_ogg = "hscharacterlibing.seg/audio/sound/lb0304001.ogg";
				public const string lb0404001_ogg = "hscharacterlibing.seg/audio/sound/lb0404001.ogg";

                /// <summary>
                /// Eight entries, one per sound constant above and in the same order.
                /// </summary>
                public static readonly string[] all = new[]
				{
					"hscharacterlibing.seg/audio/sound/lb0102001.ogg", "hscharacterlibing.seg/audio/sound/lb0202001.ogg", "hscharacterlibing.seg/audio/sound/lb0204001.ogg", "hscharacterlibing.seg/audio/sound/lb0205001.ogg", "hscharacterlibing.seg/audio/sound/lb0302001.ogg", "hscharacterlibing.seg/audio/sound/lb0303001.ogg", "hscharacterlibing.seg/audio/sound/lb0304001.ogg", "hscharacterlibing.seg/audio/sound/lb0404001.ogg", 
				};
			}
			
			public static class talkingvoice
			{
				/// <summary>
				/// The db group holds 13 files. Several base numbers, such as db102, have more than
				/// one variant, told apart only by the two trailing number pairs.
				/// </summary>
				public const string db101_2_02_ogg = "hscharacterlibing.seg/audio/talkingvoice/db101-2-02.ogg";
				public const string db102_2_02_ogg = "hscharacterlibing.seg/audio/talkingvoice/db102-2-02.ogg";
				public const string db102_3_03_ogg = "hscharacterlibing.seg/audio/talkingvoice/db102-3-03.ogg";
				public const string db102_4_02_ogg = "hscharacterlibing.seg/audio/talkingvoice/db102-4-02.ogg";
				public const string db102_5_02_ogg = "hscharacterlibing.seg/audio/talkingvoice/db102-5-02.ogg";
				public const string db103_2_02_ogg = "hscharacterlibing.seg/audio/talkingvoice/db103-2-02.ogg";
				public const string db103_3_02_ogg = "hscharacterlibing.seg/audio/talkingvoice/db103-3-02.ogg";
				public const string db103_4_02_ogg = "hscharacterlibing.seg/audio/talkingvoice/db103-4-02.ogg";
				public const string db104_2_02_ogg = "hscharacterlibing.seg/audio/talkingvoice/db104-2-02.ogg";
				public const string db104_3_02_ogg = "hscharacterlibing.seg/audio/talkingvoice/db104-3-02.ogg";
				public const string db105_2_02_ogg = "hscharacterlibing.seg/audio/talkingvoice/db105-2-02.ogg";
				public const string db105_4_02_ogg = "hscharacterlibing.seg/audio/talkingvoice/db105-4-02.ogg";
				public const string db105_5_02_ogg = "hscharacterlibing.seg/audio/talkingvoice/db105-5-02.ogg";

				/// <summary>
				/// The xdd group holds 22 files and, like the db group, is listed in ascending name
				/// order, which the all array below also follows.
				/// </summary>
				public const string xdd101_1_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd101-1-01.ogg";
				public const string xdd101_2_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd101-2-01.ogg";
				public const string xdd101_4_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd101-4-01.ogg";
				public const string xdd102_1_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd102-1-01.ogg";
				public const string xdd102_2_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd102-2-01.ogg";
				public const string xdd102_3_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd102-3-01.ogg";
				public const string xdd102_3_02_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd102-3-02.ogg";
				public const string xdd102_4_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd102-4-01.ogg";
				public const string xdd102_4_03_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd102-4-03.ogg";
				public const string xdd102_5_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd102-5-01.ogg";
				public const string xdd103_1_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd103-1-01.ogg";
				public const string xdd103_2_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd103-2-01.ogg";
				public const string xdd103_3_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd103-3-01.ogg";
				public const string xdd103_4_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd103-4-01.ogg";
				public const string xdd104_1_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd104-1-01.ogg";
				public const string xdd104_2_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd104-2-01.ogg";
				public const string xdd104_3_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd104-3-01.ogg";
				public const string xdd105_1_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd105-1-01.ogg";
				public const string xdd105_2_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd105-2-01.ogg";
				public const string xdd105_4_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd105-4-01.ogg";
				public const string xdd105_4_03_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd105-4-03.ogg";
				public const string xdd105_5_01_ogg = "hscharacterlibing.seg/audio/talkingvoice/xdd105-5-01.ogg";

                /// <summary>
                /// Holds all 35 voice paths, with the 13 db entries first and then the 22 xdd
                /// entries. A voice added to the constants but not here will be missed by anything
                /// that reads this array.
                /// </summary>
                public static readonly string[] all = new[]
				{
					"hscharacterlibing.seg/audio/talkingvoice/db101-2-02.ogg", "hscharacterlibing.seg/audio/talkingvoice/db102-2-02.ogg", "hscharacterlibing.seg/audio/talkingvoice/db102-3-03.ogg", "hscharacterlibing.seg/audio/talkingvoice/db102-4-02.ogg", "hscharacterlibing.seg/audio/talkingvoice/db102-5-02.ogg", "hscharacterlibing.seg/audio/talkingvoice/db103-2-02.ogg", "hscharacterlibing.seg/audio/talkingvoice/db103-3-02.ogg", "hscharacterlibing.seg/audio/talkingvoice/db103-4-02.ogg", "hscharacterlibing.seg/audio/talkingvoice/db104-2-02.ogg", "hscharacterlibing.seg/audio/talkingvoice/db104-3-02.ogg", "hscharacterlibing.seg/audio/talkingvoice/db105-2-02.ogg", "hscharacterlibing.seg/audio/talkingvoice/db105-4-02.ogg", "hscharacterlibing.seg/audio/talkingvoice/db105-5-02.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd101-1-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd101-2-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd101-4-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd102-1-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd102-2-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd102-3-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd102-3-02.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd102-4-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd102-4-03.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd102-5-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd103-1-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd103-2-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd103-3-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd103-4-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd104-1-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd104-2-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd104-3-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd105-1-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd105-2-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd105-4-01.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd105-4-03.ogg", "hscharacterlibing.seg/audio/talkingvoice/xdd105-5-01.ogg", 
				};
			}
		}
	}
}
