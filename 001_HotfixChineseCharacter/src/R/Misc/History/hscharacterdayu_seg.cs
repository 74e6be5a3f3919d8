/* [MANUAL REGION] < DO NOT REMOVE THIS LINE > */

namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// 汉字的故事 dayu素材
    /// 历史向 人物段
    /// </summary>
    public static class hscharacterdayu_seg
    {
        /// <summary>
        /// Each constant is a path built from the "hscharacterdayu.seg" root, a folder name and a
        /// file name, joined with forward slashes. The nested class names repeat those folder
        /// names, so a constant's place in the type tree matches its place in the path. Nothing
        /// here checks that the file exists, so renaming or moving an asset means editing its
        /// string by hand.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Each identifier is the file name with its dot turned into an underscore, so
            /// dayu0102.prefab becomes dayu0102_prefab. Being const, the value is copied into every
            /// calling assembly at compile time. A caller built against an earlier copy of this
            /// class keeps the old string until it is rebuilt.
            /// </summary>
            public const string dayu0102_prefab = "hscharacterdayu.seg/prefab/dayu0102.prefab";
            public const string dayu0103_prefab = "hscharacterdayu.seg/prefab/dayu0103.prefab";
            public const string dayu0105_prefab = "hscharacterdayu.seg/prefab/dayu0105.prefab";
            public const string dayu0202_prefab = "hscharacterdayu.seg/prefab/dayu0202.prefab";
            public const string dayu0203_prefab = "hscharacterdayu.seg/prefab/dayu0203.prefab";
            public const string dayu0204_prefab = "hscharacterdayu.seg/prefab/dayu0204.prefab";
            public const string dayu0302_prefab = "hscharacterdayu.seg/prefab/dayu0302.prefab";
            public const string dayu0303_prefab = "hscharacterdayu.seg/prefab/dayu0303.prefab";
            public const string dayu0304_prefab = "hscharacterdayu.seg/prefab/dayu0304.prefab";
            public const string dayu0402_prefab = "hscharacterdayu.seg/prefab/dayu0402.prefab";
            public const string dayu0403_prefab = "hscharacterdayu.seg/prefab/dayu0403.prefab";
            public const string dayu0405_prefab = "hscharacterdayu.seg/prefab/dayu0405.prefab";
            public const string dayu0502_prefab = "hscharacterdayu.seg/prefab/dayu0502.prefab";
            public const string dayu0503_prefab = "hscharacterdayu.seg/prefab/dayu0503.prefab";
            public const string dayu0504_prefab = "hscharacterdayu.seg/prefab/dayu0504.prefab";
            
            
            /// <summary>
            /// Lists the fifteen constants above in declaration order, which is also ascending by
            /// file name; dayu0102_prefab is at index 0 and dayu0504_prefab at index 14. A new
            /// prefab has to be added twice, once as a constant and once here, or this list will
            /// lack it. The array is created when the type is first initialized. Reading a const
            /// alone does not trigger that, because the const value is inlined at the call site.
            /// </summary>
            public static readonly string[] all = {
                dayu0102_prefab,
                dayu0103_prefab,
                dayu0105_prefab,
                dayu0202_prefab,
                dayu0203_prefab,
                dayu0204_prefab,
                dayu0302_prefab,
                dayu0303_prefab,
                dayu0304_prefab,
                dayu0402_prefab,
                dayu0403_prefab,
                dayu0405_prefab,
                dayu0502_prefab,
                dayu0503_prefab,
                dayu0504_prefab,
            };
            /// <summary>
            /// Holds paths in the item subfolder under prefab, which are left out of prefab.all, so
            /// code that wants every prefab for this root must read both arrays. The file stems
            /// here are Chinese characters, while the identifiers use a Latin spelling with a
            /// leading underscore. To match a file on disk to its constant, search by the string
            /// value rather than the name.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// The path goes one folder deeper than the prefabs above, ending in prefab/item/
                /// before the file name.
                /// </summary>
                public const string _chi_zi_prefab = "hscharacterdayu.seg/prefab/item/尺子.prefab";
                public const string _sao_ba_prefab = "hscharacterdayu.seg/prefab/item/扫把.prefab";
                public const string _fang_da_jing_prefab = "hscharacterdayu.seg/prefab/item/放大镜.prefab";
                
                
                /// <summary>
                /// Three entries in declaration order, with _chi_zi_prefab at index 0 and
                /// _fang_da_jing_prefab at index 2. The readonly modifier fixes only the array
                /// reference; its elements can still be assigned. Any such write is seen by every
                /// reader of this static field.
                /// </summary>
                public static readonly string[] all = {
                    _chi_zi_prefab,
                    _sao_ba_prefab,
                    _fang_da_jing_prefab,
                };
            }
        }
        /// <summary>
        /// Groups the Ogg audio paths for this root. The audio class has no array of its own, so no
        /// single list covers both the sound and talkingvoice folders.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Short sound clips whose file stems are "dyhd" followed by seven digits. Each
            /// constant name keeps the stem and turns ".ogg" into "_ogg".
            /// </summary>
            public static class sound
            {
                public const string dyhd0105001_ogg = "hscharacterdayu.seg/audio/sound/dyhd0105001.ogg";
                public const string dyhd0204001_ogg = "hscharacterdayu.seg/audio/sound/dyhd0204001.ogg";
                public const string dyhd0204002_ogg = "hscharacterdayu.seg/audio/sound/dyhd0204002.ogg";
                public const string dyhd0204003_ogg = "hscharacterdayu.seg/audio/sound/dyhd0204003.ogg";
                public const string dyhd0302001_ogg = "hscharacterdayu.seg/audio/sound/dyhd0302001.ogg";
                public const string dyhd0303001_ogg = "hscharacterdayu.seg/audio/sound/dyhd0303001.ogg";
                public const string dyhd0304001_ogg = "hscharacterdayu.seg/audio/sound/dyhd0304001.ogg";
                public const string dyhd0504001_ogg = "hscharacterdayu.seg/audio/sound/dyhd0504001.ogg";
                public const string dyhd0504002_ogg = "hscharacterdayu.seg/audio/sound/dyhd0504002.ogg";
                
                
                /// <summary>
                /// Nine entries in declaration order: all[0] is dyhd0105001_ogg and all[8] is
                /// dyhd0504002_ogg. Inserting a path in the middle moves every later entry up by
                /// one index.
                /// </summary>
                public static readonly string[] all = {
                    dyhd0105001_ogg,
                    dyhd0204001_ogg,
                    dyhd0204002_ogg,
                    dyhd0204003_ogg,
                    dyhd0302001_ogg,
                    dyhd0303001_ogg,
                    dyhd0304001_ogg,
                    dyhd0504001_ogg,
                    dyhd0504002_ogg,
                };
            }
            /// <summary>
            /// Voice clip paths whose file names contain hyphens. Hyphens are not legal in C#
            /// identifiers, so each one becomes an underscore: db56-2-02.ogg is exposed as
            /// db56_2_02_ogg.
            /// </summary>
            public static class talkingvoice
            {
                public const string db56_2_02_ogg = "hscharacterdayu.seg/audio/talkingvoice/db56-2-02.ogg";
                public const string db56_5_02_ogg = "hscharacterdayu.seg/audio/talkingvoice/db56-5-02.ogg";
                public const string db57_2_02_ogg = "hscharacterdayu.seg/audio/talkingvoice/db57-2-02.ogg";
                public const string db58_2_02_ogg = "hscharacterdayu.seg/audio/talkingvoice/db58-2-02.ogg";
                public const string db58_3_02_ogg = "hscharacterdayu.seg/audio/talkingvoice/db58-3-02.ogg";
                public const string db59_2_02_ogg = "hscharacterdayu.seg/audio/talkingvoice/db59-2-02.ogg";
                public const string db59_3_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/db59-3-01.ogg";
                public const string db60_2_02_ogg = "hscharacterdayu.seg/audio/talkingvoice/db60-2-02.ogg";
                public const string db60_4_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/db60-4-01.ogg";
                /// <summary>
                /// The xdd entries come after every db entry because the constants are sorted by
                /// whole file name, not by the number after the prefix. So xdd56_1_01_ogg follows
                /// db60_4_01_ogg even though 56 is less than 60.
                /// </summary>
                public const string xdd56_1_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd56-1-01.ogg";
                public const string xdd56_2_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd56-2-01.ogg";
                public const string xdd56_3_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd56-3-01.ogg";
                public const string xdd56_5_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd56-5-01.ogg";
                public const string xdd56_5_03_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd56-5-03.ogg";
                public const string xdd57_1_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd57-1-01.ogg";
                public const string xdd57_2_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd57-2-01.ogg";
                public const string xdd57_2_03_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd57-2-03.ogg";
                public const string xdd57_3_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd57-3-01.ogg";
                public const string xdd58_1_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd58-1-01.ogg";
                public const string xdd58_2_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd58-2-01.ogg";
                public const string xdd58_3_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd58-3-01.ogg";
                public const string xdd59_1_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd59-1-01.ogg";
                public const string xdd59_2_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd59-2-01.ogg";
                public const string xdd59_2_03_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd59-2-03.ogg";
                public const string xdd59_3_02_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd59-3-02.ogg";
                public const string xdd60_1_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd60-1-01.ogg";
                public const string xdd60_2_01_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd60-2-01.ogg";
                public const string xdd60_4_02_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd60-4-02.ogg";
                public const string xdd60_4_03_ogg = "hscharacterdayu.seg/audio/talkingvoice/xdd60-4-03.ogg";
                
                
                /// <summary>
                /// Holds all 29 voice paths. The nine db entries sit at indices 0 to 8 and the
                /// twenty xdd entries at 9 to 28, so all[9] is xdd56_1_01_ogg and all[28] is
                /// xdd60_4_03_ogg. Code that picks clips by index depends on this order.
                /// </summary>
                public static readonly string[] all = {
                    db56_2_02_ogg,
                    db56_5_02_ogg,
                    db57_2_02_ogg,
                    db58_2_02_ogg,
                    db58_3_02_ogg,
                    db59_2_02_ogg,
                    db59_3_01_ogg,
                    db60_2_02_ogg,
                    db60_4_01_ogg,
                    xdd56_1_01_ogg,
                    xdd56_2_01_ogg,
                    xdd56_3_01_ogg,
                    xdd56_5_01_ogg,
                    xdd56_5_03_ogg,
                    xdd57_1_01_ogg,
                    xdd57_2_01_ogg,
                    xdd57_2_03_ogg,
                    xdd57_3_01_ogg,
                    xdd58_1_01_ogg,
                    xdd58_2_01_ogg,
                    xdd58_3_01_ogg,
                    xdd59_1_01_ogg,
                    xdd59_2_01_ogg,
                    xdd59_2_03_ogg,
                    xdd59_3_02_ogg,
                    xdd60_1_01_ogg,
                    xdd60_2_01_ogg,
                    xdd60_4_02_ogg,
                    xdd60_4_03_ogg,
                };
            }
        }
    }
    /// <summary>
    /// 汉字的故事 dufu素材
    /// 历史向 人物段
    /// </summary>
    public static class hscharacterdufu_seg
    {
        /// <summary>
        /// Follows the layout of hscharacterdayu_seg under the "hscharacterdufu.seg" root, but it
        /// has no item subclass. Here prefab.all is the only array of prefab paths.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Names use the same dot-to-underscore rule as the dayu prefabs. The different root
            /// folder keeps these paths apart from the dayu ones even where the digits match.
            /// </summary>
            public const string dufu0102_prefab = "hscharacterdufu.seg/prefab/dufu0102.prefab";
            public const string dufu0103_prefab = "hscharacterdufu.seg/prefab/dufu0103.prefab";
            public const string dufu0104_prefab = "hscharacterdufu.seg/prefab/dufu0104.prefab";
            public const string dufu0202_prefab = "hscharacterdufu.seg/prefab/dufu0202.prefab";
            public const string dufu0204_prefab = "hscharacterdufu.seg/prefab/dufu0204.prefab";
            public const string dufu0205_prefab = "hscharacterdufu.seg/prefab/dufu0205.prefab";
            public const string dufu0302_prefab = "hscharacterdufu.seg/prefab/dufu0302.prefab";
            public const string dufu0304_prefab = "hscharacterdufu.seg/prefab/dufu0304.prefab";
            public const string dufu0305_prefab = "hscharacterdufu.seg/prefab/dufu0305.prefab";
            public const string dufu0402_prefab = "hscharacterdufu.seg/prefab/dufu0402.prefab";
            public const string dufu0403_prefab = "hscharacterdufu.seg/prefab/dufu0403.prefab";
            public const string dufu0405_prefab = "hscharacterdufu.seg/prefab/dufu0405.prefab";
            public const string dufu0502_prefab = "hscharacterdufu.seg/prefab/dufu0502.prefab";
            public const string dufu0503_prefab = "hscharacterdufu.seg/prefab/dufu0503.prefab";
            public const string dufu0505_prefab = "hscharacterdufu.seg/prefab/dufu0505.prefab";
            
            
            /// <summary>
            /// Fifteen prefab paths in declaration order, from dufu0102_prefab at index 0 to
            /// dufu0505_prefab at index 14. Like every all array here, it is filled once when the
            /// type is initialized and is shared by all callers.
            /// </summary>
            public static readonly string[] all = {
                dufu0102_prefab,
                dufu0103_prefab,
                dufu0104_prefab,
                dufu0202_prefab,
                dufu0204_prefab,
                dufu0205_prefab,
                dufu0302_prefab,
                dufu0304_prefab,
                dufu0305_prefab,
                dufu0402_prefab,
                dufu0403_prefab,
                dufu0405_prefab,
                dufu0502_prefab,
                dufu0503_prefab,
                dufu0505_prefab,
            };
        }
        /// <summary>
        /// Audio paths for this root. As in the dayu class, the sound and talkingvoice lists are
        /// kept apart, with no combined array.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// The sound stems here begin with "df" rather than the "dyhd" used under the dayu
            /// root. A search by file prefix has to use the prefix that belongs to each root.
            /// </summary>
            public static class sound
            {
                public const string df0302001_ogg = "hscharacterdufu.seg/audio/sound/df0302001.ogg";
                public const string df0302002_ogg = "hscharacterdufu.seg/audio/sound/df0302002.ogg";
                public const string df0403001_ogg = "hscharacterdufu.seg/audio/sound/df0403001.ogg";
                
                
                /// <summary>
                /// Length 3: df0302001_ogg, df0302002_ogg and df0403001_ogg at indices 0, 1 and 2.
                /// </summary>
                public static readonly string[] all = {
                    df0302001_ogg,
                    df0302002_ogg,
                    df0403001_ogg,
                };
            }
            /// <summary>
            /// Voice paths named with the same hyphen-to-underscore rule as the dayu voices. The
            /// numbers after db and xdd run from 191 to 195 here instead of 56 to 60, so a constant
            /// name alone also shows which root it belongs to.
            /// </summary>
            public static class talkingvoice
            {
                public const string db191_2_02_ogg = "hscharacterdufu.seg/audio/talkingvoice/db191-2-02.ogg";
                public const string db192_2_02_ogg = "hscharacterdufu.seg/audio/talkingvoice/db192-2-02.ogg";
                public const string db192_3_02_ogg = "hscharacterdufu.seg/audio/talkingvoice/db192-3-02.ogg";
                public const string db192_5_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/db192-5-01.ogg";
                public const string db193_2_02_ogg = "hscharacterdufu.seg/audio/talkingvoice/db193-2-02.ogg";
                public const string db193_4_02_ogg = "hscharacterdufu.seg/audio/talkingvoice/db193-4-02.ogg";
                public const string db194_2_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/db194-2-01.ogg";
                public const string db194_3_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/db194-3-01.ogg";
                public const string db195_3_02_ogg = "hscharacterdufu.seg/audio/talkingvoice/db195-3-02.ogg";
                public const string db195_4_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/db195-4-01.ogg";
                public const string db195_5_02_ogg = "hscharacterdufu.seg/audio/talkingvoice/db195-5-02.ogg";
                /// <summary>
                /// The xdd block starts here, after eleven db constants, and is again placed after
                /// them because "db" sorts before "xdd".
                /// </summary>
                public const string xdd191_1_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd191-1-01.ogg";
                public const string xdd191_2_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd191-2-01.ogg";
                public const string xdd192_1_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd192-1-01.ogg";
                public const string xdd192_2_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd192-2-01.ogg";
                public const string xdd192_3_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd192-3-01.ogg";
                public const string xdd192_5_02_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd192-5-02.ogg";
                public const string xdd193_1_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd193-1-01.ogg";
                public const string xdd193_2_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd193-2-01.ogg";
                public const string xdd193_2_03_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd193-2-03.ogg";
                public const string xdd193_3_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd193-3-01.ogg";
                public const string xdd194_1_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd194-1-01.ogg";
                public const string xdd194_3_02_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd194-3-02.ogg";
                public const string xdd195_1_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd195-1-01.ogg";
                public const string xdd195_2_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd195-2-01.ogg";
                public const string xdd195_3_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd195-3-01.ogg";
                public const string xdd195_4_02_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd195-4-02.ogg";
                public const string xdd195_5_01_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd195-5-01.ogg";
                public const string xdd195_5_03_ogg = "hscharacterdufu.seg/audio/talkingvoice/xdd195-5-03.ogg";
                
                
                /// <summary>
                /// Twenty-nine paths: eleven db entries at indices 0 to 10 and eighteen xdd entries
                /// at 11 to 28. So all[11] is xdd191_1_01_ogg and all[28] is xdd195_5_03_ogg. A
                /// path added as a constant but not listed here is invisible to any code that walks
                /// this array.
                /// </summary>
                public static readonly string[] all = {
                    db191_2_02_ogg,
                    db192_2_02_ogg,
                    db192_3_02_ogg,
                    db192_5_01_ogg,
                    db193_2_02_ogg,
                    db193_4_02_ogg,
                    db194_2_01_ogg,
                    db194_3_01_ogg,
                    db195_3_02_ogg,
                    db195_4_01_ogg,
                    db195_5_02_ogg,
                    xdd191_1_01_ogg,
                    xdd191_2_01_ogg,
                    xdd192_1_01_ogg,
                    xdd192_2_01_ogg,
                    xdd192_3_01_ogg,
                    xdd192_5_02_ogg,
                    xdd193_1_01_ogg,
                    xdd193_2_01_ogg,
                    xdd193_2_03_ogg,
                    xdd193_3_01_ogg,
                    xdd194_1_01_ogg,
                    xdd194_3_02_ogg,
                    xdd195_1_01_ogg,
                    xdd195_2_01_ogg,
                    xdd195_3_01_ogg,
                    xdd195_4_02_ogg,
                    xdd195_5_01_ogg,
                    xdd195_5_03_ogg,
                };
            }
        }
    }
}
/* [MANUAL REGION] < DO NOT REMOVE THIS LINE > */
