/*
 * Maps each asset of two segment bundles to a constant path string, so callers refer to assets by
 * identifier instead of typing paths. Each top-level class covers one segment root and splits
 * prefabs, which have a nested item folder, from audio, which splits again into sound and
 * talkingvoice. Every leaf class pairs its constants with an all array that repeats them in
 * declaration order, so a caller can iterate a whole folder in one pass. There are no methods and
 * no state besides those arrays, so no call order is required.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// Root for paths beginning with "hscharacterxishi.seg/". The nested class names mirror the
    /// folders below that root, so hscharacterxishi.seg/audio/sound/xs0102001.ogg is reached as
    /// hscharacterxishi_seg.audio.sound.xs0102001_ogg.
    /// </summary>
    public static class hscharacterxishi_seg 
    {
        /// <summary>
        /// Holds the 16 top-level prefab paths of this segment. The item subfolder has its own
        /// nested class, and its entries are not part of this class's all array.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Each identifier is the file name with the extension dot replaced by an underscore,
            /// so ui_frm_xishi0104.prefab becomes ui_frm_xishi0104_prefab. Because these are const,
            /// C# copies the string into every compiled caller, and a changed path reaches a caller
            /// only when that caller is rebuilt.
            /// </summary>
            public const string ui_frm_xishi0104_prefab = "hscharacterxishi.seg/prefab/ui_frm_xishi0104.prefab";
            public const string xishi0102_prefab = "hscharacterxishi.seg/prefab/xishi0102.prefab";
            public const string xishi0103_prefab = "hscharacterxishi.seg/prefab/xishi0103.prefab";
            public const string xishi0104_prefab = "hscharacterxishi.seg/prefab/xishi0104.prefab";
            public const string xishi0202_prefab = "hscharacterxishi.seg/prefab/xishi0202.prefab";
            public const string xishi0203_prefab = "hscharacterxishi.seg/prefab/xishi0203.prefab";
            public const string xishi0204_prefab = "hscharacterxishi.seg/prefab/xishi0204.prefab";
            public const string xishi0302_prefab = "hscharacterxishi.seg/prefab/xishi0302.prefab";
            public const string xishi0303_prefab = "hscharacterxishi.seg/prefab/xishi0303.prefab";
            public const string xishi0305_prefab = "hscharacterxishi.seg/prefab/xishi0305.prefab";
            public const string xishi0402_prefab = "hscharacterxishi.seg/prefab/xishi0402.prefab";
            public const string xishi0403_prefab = "hscharacterxishi.seg/prefab/xishi0403.prefab";
            public const string xishi0404_prefab = "hscharacterxishi.seg/prefab/xishi0404.prefab";
            public const string xishi0502_prefab = "hscharacterxishi.seg/prefab/xishi0502.prefab";
            public const string xishi0503_prefab = "hscharacterxishi.seg/prefab/xishi0503.prefab";
            public const string xishi0505_prefab = "hscharacterxishi.seg/prefab/xishi0505.prefab";

            /// <summary>
            /// Lists the 16 constants above in the same order. A new constant is not added here
            /// automatically; it must be appended by hand, or iteration over all will skip it.
            /// readonly fixes only the array reference, so any caller can overwrite an element and
            /// every other user will see the change.
            /// </summary>
            public static readonly string[] all = new string[] {
                ui_frm_xishi0104_prefab,
                xishi0102_prefab,
                xishi0103_prefab,
                xishi0104_prefab,
                xishi0202_prefab,
                xishi0203_prefab,
                xishi0204_prefab,
                xishi0302_prefab,
                xishi0303_prefab,
                xishi0305_prefab,
                xishi0402_prefab,
                xishi0403_prefab,
                xishi0404_prefab,
                xishi0502_prefab,
                xishi0503_prefab,
                xishi0505_prefab
            };

            /// <summary>
            /// Holds paths under prefab/item. These file names use Chinese characters, so the
            /// identifiers are ASCII with a leading underscore and do not match the file name
            /// character for character.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// The string keeps the non-ASCII file name exactly. Renaming the asset file means
                /// editing this value, not only the identifier.
                /// </summary>
                public const string _die_yi_fu_prefab = "hscharacterxishi.seg/prefab/item/叠衣服.prefab";
                public const string _yi_fu0_prefab = "hscharacterxishi.seg/prefab/item/衣服0.prefab";
                public const string _yi_fu1_prefab = "hscharacterxishi.seg/prefab/item/衣服1.prefab";
                public const string _yi_fu2_prefab = "hscharacterxishi.seg/prefab/item/衣服2.prefab";
                public const string _yi_fu3_prefab = "hscharacterxishi.seg/prefab/item/衣服3.prefab";

                /// <summary>
                /// Five entries, one per constant above, kept apart from prefab.all. Code that
                /// wants every prefab of the segment has to walk both arrays.
                /// </summary>
                public static readonly string[] all = new string[] {
                    _die_yi_fu_prefab,
                    _yi_fu0_prefab,
                    _yi_fu1_prefab,
                    _yi_fu2_prefab,
                    _yi_fu3_prefab
                };
            }
        }

        /// <summary>
        /// Holds audio paths under hscharacterxishi.seg/audio, split by subfolder. This class has
        /// no all array of its own, so covering all the audio means combining sound.all and
        /// talkingvoice.all.
        /// </summary>
        public static class audio
        {
			/// <summary>
			/// Seven .ogg paths from audio/sound, all with the xs prefix.
			/// </summary>
			public static class sound
			{
				/// <summary>
				/// These file names contain no hyphens, so each identifier is just the file name
				/// with ".ogg" written as "_ogg".
				/// </summary>
				public const string xs0102001_ogg = "hscharacterxishi.seg/audio/sound/xs0102001.ogg";
				public const string xs0103001_ogg = "hscharacterxishi.seg/audio/sound/xs0103001.ogg";
				public const string xs0104001_ogg = "hscharacterxishi.seg/audio/sound/xs0104001.ogg";
				public const string xs0203001_ogg = "hscharacterxishi.seg/audio/sound/xs0203001.ogg";
				public const string xs0305001_ogg = "hscharacterxishi.seg/audio/sound/xs0305001.ogg";
				public const string xs0404001_ogg = "hscharacterxishi.seg/audio/sound/xs0404001.ogg";
				public const string xs0404002_ogg = "hscharacterxishi.seg/audio/sound/xs0404002.ogg";
		
				/// <summary>
				/// Seven entries that match the constants one for one. The array lists paths but
				/// does not check them, so an asset removed from the folder but left here will
				/// still be handed to whatever iterates it.
				/// </summary>
				public static readonly string[] all = new string[] {
					xs0102001_ogg,
					xs0103001_ogg,
					xs0104001_ogg,
					xs0203001_ogg,
					xs0305001_ogg,
					xs0404001_ogg,
					xs0404002_ogg
				};
			}

			/// <summary>
			/// Holds 34 paths from audio/talkingvoice in two name families, db and xdd.
			/// </summary>
			public static class talkingvoice
			{
				/// <summary>
				/// Hyphens in the file names become underscores in the identifiers, so
				/// db81-2-02.ogg maps to db81_2_02_ogg. The string keeps the hyphens, so code that
				/// builds a path from parts must join them with '-', not '_'.
				/// </summary>
				public const string db81_2_02_ogg = "hscharacterxishi.seg/audio/talkingvoice/db81-2-02.ogg";
				public const string db81_3_02_ogg = "hscharacterxishi.seg/audio/talkingvoice/db81-3-02.ogg";
				public const string db81_4_02_ogg = "hscharacterxishi.seg/audio/talkingvoice/db81-4-02.ogg";
				public const string db82_2_02_ogg = "hscharacterxishi.seg/audio/talkingvoice/db82-2-02.ogg";
				public const string db83_2_02_ogg = "hscharacterxishi.seg/audio/talkingvoice/db83-2-02.ogg";
				public const string db83_4_02_ogg = "hscharacterxishi.seg/audio/talkingvoice/db83-4-02.ogg";
				public const string db83_5_02_ogg = "hscharacterxishi.seg/audio/talkingvoice/db83-5-02.ogg";
				public const string db84_2_02_ogg = "hscharacterxishi.seg/audio/talkingvoice/db84-2-02.ogg";
				public const string db84_3_02_ogg = "hscharacterxishi.seg/audio/talkingvoice/db84-3-02.ogg";
				public const string db84_4_02_ogg = "hscharacterxishi.seg/audio/talkingvoice/db84-4-02.ogg";
				public const string db85_2_02_ogg = "hscharacterxishi.seg/audio/talkingvoice/db85-2-02.ogg";
				public const string db85_4_02_ogg = "hscharacterxishi.seg/audio/talkingvoice/db85-4-02.ogg";
				public const string xdd81_1_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd81-1-01.ogg";
				public const string xdd81_2_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd81-2-01.ogg";
				public const string xdd81_3_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd81-3-01.ogg";
				public const string xdd81_4_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd81-4-01.ogg";
				public const string xdd82_1_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd82-1-01.ogg";
				public const string xdd82_2_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd82-2-01.ogg";
				public const string xdd82_2_02_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd82-2-02.ogg";
				public const string xdd83_1_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd83-1-01.ogg";
				public const string xdd83_2_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd83-2-01.ogg";
				public const string xdd83_2_02_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd83-2-02.ogg";
				public const string xdd83_4_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd83-4-01.ogg";
				public const string xdd83_5_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd83-5-01.ogg";
				public const string xdd84_1_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd84-1-01.ogg";
				public const string xdd84_2_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd84-2-01.ogg";
				public const string xdd84_3_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd84-3-01.ogg";
				public const string xdd84_3_03_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd84-3-03.ogg";
				public const string xdd84_4_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd84-4-01.ogg";
				public const string xdd84_4_03_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd84-4-03.ogg";
				public const string xdd85_1_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd85-1-01.ogg";
				public const string xdd85_2_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd85-2-01.ogg";
				public const string xdd85_3_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd85-3-01.ogg";
				public const string xdd85_4_01_ogg = "hscharacterxishi.seg/audio/talkingvoice/xdd85-4-01.ogg";

				/// <summary>
				/// Lists the 12 db entries, then the 22 xdd entries, 34 in all, in the same order
				/// as the constants. A caller that reads this array by position depends on that
				/// order, so inserting an entry in the middle shifts every later index.
				/// </summary>
				public static readonly string[] all = new string[] {
					db81_2_02_ogg,
					db81_3_02_ogg,
					db81_4_02_ogg,
					db82_2_02_ogg,
					db83_2_02_ogg,
					db83_4_02_ogg,
					db83_5_02_ogg,
					db84_2_02_ogg,
					db84_3_02_ogg,
					db84_4_02_ogg,
					db85_2_02_ogg,
					db85_4_02_ogg,
					xdd81_1_01_ogg,
					xdd81_2_01_ogg,
					xdd81_3_01_ogg,
					xdd81_4_01_ogg,
					xdd82_1_01_ogg,
					xdd82_2_01_ogg,
					xdd82_2_02_ogg,
					xdd83_1_01_ogg,
					xdd83_2_01_ogg,
					xdd83_2_02_ogg,
					xdd83_4_01_ogg,
					xdd83_5_01_ogg,
					xdd84_1_01_ogg,
					xdd84_2_01_ogg,
					xdd84_3_01_ogg,
					xdd84_3_03_ogg,
					xdd84_4_01_ogg,
					xdd84_4_03_ogg,
					xdd85_1_01_ogg,
					xdd85_2_01_ogg,
					xdd85_3_01_ogg,
					xdd85_4_01_ogg
				};
			}
        }
    }
    /// <summary>
    /// Second segment, rooted at "hscharacterxiuchangcheng.seg/", with the same nested layout as
    /// the class above. The two classes share no base type or interface, so code that handles both
    /// has to name each class separately.
    /// </summary>
    public static class hscharacterxiuchangcheng_seg 
    {
        /// <summary>
        /// Holds 15 top-level prefab paths. Unlike the first segment, it has no ui_frm entry.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Same naming rule as the first segment: the file name with its '.' turned into '_'.
            /// </summary>
            public const string xiuchangcheng0102_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0102.prefab";
            public const string xiuchangcheng0103_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0103.prefab";
            public const string xiuchangcheng0104_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0104.prefab";
            public const string xiuchangcheng0202_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0202.prefab";
            public const string xiuchangcheng0203_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0203.prefab";
            public const string xiuchangcheng0205_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0205.prefab";
            public const string xiuchangcheng0302_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0302.prefab";
            public const string xiuchangcheng0303_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0303.prefab";
            public const string xiuchangcheng0304_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0304.prefab";
            public const string xiuchangcheng0402_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0402.prefab";
            public const string xiuchangcheng0403_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0403.prefab";
            public const string xiuchangcheng0404_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0404.prefab";
            public const string xiuchangcheng0502_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0502.prefab";
            public const string xiuchangcheng0503_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0503.prefab";
            public const string xiuchangcheng0505_prefab = "hscharacterxiuchangcheng.seg/prefab/xiuchangcheng0505.prefab";

            /// <summary>
            /// 15 entries in constant order. The item prefabs are again left out and are reached
            /// through item.all.
            /// </summary>
            public static readonly string[] all = new string[] {
                xiuchangcheng0102_prefab,
                xiuchangcheng0103_prefab,
                xiuchangcheng0104_prefab,
                xiuchangcheng0202_prefab,
                xiuchangcheng0203_prefab,
                xiuchangcheng0205_prefab,
                xiuchangcheng0302_prefab,
                xiuchangcheng0303_prefab,
                xiuchangcheng0304_prefab,
                xiuchangcheng0402_prefab,
                xiuchangcheng0403_prefab,
                xiuchangcheng0404_prefab,
                xiuchangcheng0502_prefab,
                xiuchangcheng0503_prefab,
                xiuchangcheng0505_prefab
            };

            /// <summary>
            /// Three item prefabs whose file names use Chinese characters, handled the same way as
            /// the first segment's item class.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// The identifier and the string are spelled differently, so a text search for the
                /// file name finds this value, not the member name.
                /// </summary>
                public const string _shi_tou_prefab = "hscharacterxiuchangcheng.seg/prefab/item/石头.prefab";
                public const string _zhuan_tou_prefab = "hscharacterxiuchangcheng.seg/prefab/item/砖头.prefab";
                public const string _jian_prefab = "hscharacterxiuchangcheng.seg/prefab/item/箭.prefab";

                /// <summary>
                /// Three entries, one per constant above, in the same order.
                /// </summary>
                public static readonly string[] all = new string[] {
                    _shi_tou_prefab,
                    _zhuan_tou_prefab,
                    _jian_prefab
                };
            }
        }

        /// <summary>
        /// Audio root for this segment. Like the first segment, it has no combined all array, so
        /// callers merge sound.all and talkingvoice.all themselves.
        /// </summary>
        public static class audio
        {
			/// <summary>
			/// Eleven .ogg paths under audio/sound, all with the xcc prefix.
			/// </summary>
			public static class sound
			{
				/// <summary>
				/// The identifier is the file name with ".ogg" written as "_ogg". These file names
				/// have no hyphens, so nothing else changes.
				/// </summary>
				public const string xcc0202001_ogg = "hscharacterxiuchangcheng.seg/audio/sound/xcc0202001.ogg";
				public const string xcc0302001_ogg = "hscharacterxiuchangcheng.seg/audio/sound/xcc0302001.ogg";
				public const string xcc0302002_ogg = "hscharacterxiuchangcheng.seg/audio/sound/xcc0302002.ogg";
				public const string xcc0304001_ogg = "hscharacterxiuchangcheng.seg/audio/sound/xcc0304001.ogg";
				public const string xcc0402001_ogg = "hscharacterxiuchangcheng.seg/audio/sound/xcc0402001.ogg";
				public const string xcc0402002_ogg = "hscharacterxiuchangcheng.seg/audio/sound/xcc0402002.ogg";
				public const string xcc0403001_ogg = "hscharacterxiuchangcheng.seg/audio/sound/xcc0403001.ogg";
				public const string xcc0403002_ogg = "hscharacterxiuchangcheng.seg/audio/sound/xcc0403002.ogg";
				public const string xcc0404001_ogg = "hscharacterxiuchangcheng.seg/audio/sound/xcc0404001.ogg";
				public const string xcc0404002_ogg = "hscharacterxiuchangcheng.seg/audio/sound/xcc0404002.ogg";
				public const string xcc0505001_ogg = "hscharacterxiuchangcheng.seg/audio/sound/xcc0505001.ogg";
		
				/// <summary>
				/// Eleven entries that match the constants above one for one, in the same order.
				/// </summary>
				public static readonly string[] all = new string[] {
					xcc0202001_ogg,
					xcc0302001_ogg,
					xcc0302002_ogg,
					xcc0304001_ogg,
					xcc0402001_ogg,
					xcc0402002_ogg,
					xcc0403001_ogg,
					xcc0403002_ogg,
					xcc0404001_ogg,
					xcc0404002_ogg,
					xcc0505001_ogg
				};
			}

			/// <summary>
			/// Holds 28 paths under audio/talkingvoice, again split into the db and xdd families.
			/// </summary>
			public static class talkingvoice
			{
				/// <summary>
				/// Uses the same hyphen-to-underscore naming as the first segment. The suffix
				/// digits come straight from each file name, so check every identifier against its
				/// own string rather than inferring it from its neighbours.
				/// </summary>
				public const string db111_2_02_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/db111-2-02.ogg";
				public const string db112_2_02_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/db112-2-02.ogg";
				public const string db112_4_02_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/db112-4-02.ogg";
				public const string db112_5_02_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/db112-5-02.ogg";
				public const string db113_2_02_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/db113-2-02.ogg";
				public const string db113_3_02_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/db113-3-02.ogg";
				public const string db114_2_02_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/db114-2-02.ogg";
				public const string db115_2_02_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/db115-2-02.ogg";
				public const string db115_3_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/db115-3-01.ogg";
				public const string db115_4_02_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/db115-4-02.ogg";
				public const string xdd111_1_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd111-1-01.ogg";
				public const string xdd111_2_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd111-2-01.ogg";
				public const string xdd111_2_03_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd111-2-03.ogg";
				public const string xdd111_3_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd111-3-01.ogg";
				public const string xdd112_1_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd112-1-01.ogg";
				public const string xdd112_2_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd112-2-01.ogg";
				public const string xdd112_4_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd112-4-01.ogg";
				public const string xdd112_5_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd112-5-01.ogg";
				public const string xdd112_5_03_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd112-5-03.ogg";
				public const string xdd113_1_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd113-1-01.ogg";
				public const string xdd113_2_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd113-2-01.ogg";
				public const string xdd113_3_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd113-3-01.ogg";
				public const string xdd114_1_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd114-1-01.ogg";
				public const string xdd114_2_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd114-2-01.ogg";
				public const string xdd115_1_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd115-1-01.ogg";
				public const string xdd115_2_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd115-2-01.ogg";
				public const string xdd115_3_02_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd115-3-02.ogg";
				public const string xdd115_4_01_ogg = "hscharacterxiuchangcheng.seg/audio/talkingvoice/xdd115-4-01.ogg";

				/// <summary>
				/// Lists the 10 db entries, then the 18 xdd entries, 28 in all, matching the
				/// constants one for one. Any constant added above must also be added here to be
				/// included in iteration.
				/// </summary>
				public static readonly string[] all = new string[] {
					db111_2_02_ogg,
					db112_2_02_ogg,
					db112_4_02_ogg,
					db112_5_02_ogg,
					db113_2_02_ogg,
					db113_3_02_ogg,
					db114_2_02_ogg,
					db115_2_02_ogg,
					db115_3_01_ogg,
					db115_4_02_ogg,
					xdd111_1_01_ogg,
					xdd111_2_01_ogg,
					xdd111_2_03_ogg,
					xdd111_3_01_ogg,
					xdd112_1_01_ogg,
					xdd112_2_01_ogg,
					xdd112_4_01_ogg,
					xdd112_5_01_ogg,
					xdd112_5_03_ogg,
					xdd113_1_01_ogg,
					xdd113_2_01_ogg,
					xdd113_3_01_ogg,
					xdd114_1_01_ogg,
					xdd114_2_01_ogg,
					xdd115_1_01_ogg,
					xdd115_2_01_ogg,
					xdd115_3_02_ogg,
					xdd115_4_01_ogg
				};
			}
        }
    }
}
