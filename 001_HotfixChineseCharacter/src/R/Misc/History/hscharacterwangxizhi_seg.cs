/*
 * Holds fixed asset paths for three character bundles, one top-level static class each, with
 * nested classes that follow the bundle's folder layout: prefab, prefab/item, audio/sound,
 * audio/talkingvoice, and for one bundle, material. Each path is a const string built as bundle
 * folder, subfolder and file name joined by forward slashes. Most leaf classes also expose a
 * static readonly array named all, which lists that class's constants once each in declaration
 * order, so callers can walk a folder without naming each file. Nothing is computed at run time
 * except those arrays, which are filled when each class is first used.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// The class name is the bundle folder name with its dot turned into an underscore, so
    /// hscharacterwangxizhi.seg becomes hscharacterwangxizhi_seg. Every path in this class starts
    /// with that folder, and each nested class name matches the subfolder its paths point into.
    /// </summary>
    public static class hscharacterwangxizhi_seg
    {
        /// <summary>
        /// Each constant name is the file name with the dot before the extension turned into an
        /// underscore, so wangxizhi0102.prefab becomes wangxizhi0102_prefab. Because these are
        /// const, any assembly that reads them has the text compiled in, so renaming an asset means
        /// changing the string and rebuilding every caller.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// The four digits after the bundle name form two pairs: the first pair runs 01 to 05
            /// and the second pair starts at 02 in every group here. The set has gaps, so code
            /// should take names from this class or from all rather than build them by counting.
            /// </summary>
            public const string wangxizhi0102_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0102.prefab";
            public const string wangxizhi0103_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0103.prefab";
            public const string wangxizhi0104_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0104.prefab";
            public const string wangxizhi0202_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0202.prefab";
            public const string wangxizhi0203_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0203.prefab";
            public const string wangxizhi0204_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0204.prefab";
            public const string wangxizhi0302_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0302.prefab";
            public const string wangxizhi0303_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0303.prefab";
            public const string wangxizhi0304_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0304.prefab";
            public const string wangxizhi0402_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0402.prefab";
            public const string wangxizhi0403_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0403.prefab";
            /// <summary>
            /// Group 04 jumps from 0403 to 0405 with no 0404, while groups 01, 02, 03 and 05 run
            /// 02, 03, 04. A loop that formats wangxizhi04{n}.prefab for n from 02 to 04 would ask
            /// for a path that is not declared here.
            /// </summary>
            public const string wangxizhi0405_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0405.prefab";
            public const string wangxizhi0502_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0502.prefab";
            public const string wangxizhi0503_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0503.prefab";
            public const string wangxizhi0504_prefab = "hscharacterwangxizhi.seg/prefab/wangxizhi0504.prefab";
            /// <summary>
            /// Item prefabs sit one folder deeper, under prefab/item, and have their own all array.
            /// The outer prefab.all does not include them, so a caller that needs every prefab in
            /// the bundle must read both arrays.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// These file names are not ASCII, so the identifier starts with an underscore and
                /// spells each part in Latin letters split by underscores. The string keeps the
                /// real file name, and only the string is used as the path.
                /// </summary>
                public const string _fu_tou_prefab = "hscharacterwangxizhi.seg/prefab/item/斧头.prefab";
                public const string _shi_tou_prefab = "hscharacterwangxizhi.seg/prefab/item/石头.prefab";
                public const string _jiu_gang_prefab = "hscharacterwangxizhi.seg/prefab/item/酒缸.prefab";
                /// <summary>
                /// Three entries in declaration order, the same as the three constants above. A new
                /// item constant is reached through this array only once it is added here as well.
                /// </summary>
                public static readonly string[] all = new string[] { _fu_tou_prefab, _shi_tou_prefab, _jiu_gang_prefab };
            }

            /// <summary>
            /// Fifteen entries, matching the fifteen top-level prefab constants in the same order,
            /// with the three item paths left out. The order follows the declarations, so index 11
            /// is wangxizhi0405_prefab and not a 0404 file.
            /// </summary>
            public static readonly string[] all = new string[] { wangxizhi0102_prefab, wangxizhi0103_prefab, wangxizhi0104_prefab, wangxizhi0202_prefab, wangxizhi0203_prefab, wangxizhi0204_prefab, wangxizhi0302_prefab, wangxizhi0303_prefab, wangxizhi0304_prefab, wangxizhi0402_prefab, wangxizhi0403_prefab, wangxizhi0405_prefab, wangxizhi0502_prefab, wangxizhi0503_prefab, wangxizhi0504_prefab };
        }

        /// <summary>
        /// The audio class holds no paths or array of its own. Sound effects and talking voice are
        /// split into two classes, and a caller that wants all audio must join sound.all and
        /// talkingvoice.all.
        /// </summary>
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Sound file names are a short prefix followed by seven digits. This bundle has
                /// four sound clips, and all of them come from groups 03 and 04.
                /// </summary>
                public const string wxz0302001_ogg = "hscharacterwangxizhi.seg/audio/sound/wxz0302001.ogg";
                public const string wxz0402001_ogg = "hscharacterwangxizhi.seg/audio/sound/wxz0402001.ogg";
                public const string wxz0403001_ogg = "hscharacterwangxizhi.seg/audio/sound/wxz0403001.ogg";
                public const string wxz0405001_ogg = "hscharacterwangxizhi.seg/audio/sound/wxz0405001.ogg";
                /// <summary>
                /// Four entries in declaration order. Since each const is compiled into callers
                /// while this array is read at run time, a path changed here reaches callers
                /// through all at once, but through the const only after they are rebuilt.
                /// </summary>
                public static readonly string[] all = new string[] { wxz0302001_ogg, wxz0402001_ogg, wxz0403001_ogg, wxz0405001_ogg };
            }

            /// <summary>
            /// Talking-voice file names use hyphens, which cannot appear in a C# identifier, so
            /// each constant name swaps the hyphens for underscores. For example, db166-3-01.ogg
            /// becomes db166_3_01_ogg, and the string keeps the hyphens.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// Names begin with either db or xdd, then a three-digit number and two
                /// hyphen-separated fields. The db entries are declared first, and within each
                /// prefix the numbers rise.
                /// </summary>
                public const string db166_3_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/db166-3-01.ogg";
                public const string db170_3_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/db170-3-01.ogg";
                public const string xdd166_1_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd166-1-01.ogg";
                public const string xdd166_2_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd166-2-01.ogg";
                public const string xdd166_3_02_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd166-3-02.ogg";
                public const string xdd167_1_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd167-1-01.ogg";
                public const string xdd167_2_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd167-2-01.ogg";
                public const string xdd168_1_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd168-1-01.ogg";
                public const string xdd168_2_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd168-2-01.ogg";
                public const string xdd169_1_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd169-1-01.ogg";
                public const string xdd169_2_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd169-2-01.ogg";
                public const string xdd169_4_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd169-4-01.ogg";
                public const string xdd169_5_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd169-5-01.ogg";
                public const string xdd170_1_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd170-1-01.ogg";
                public const string xdd170_2_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd170-2-01.ogg";
                public const string xdd170_3_02_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd170-3-02.ogg";
                public const string xdd170_4_01_ogg = "hscharacterwangxizhi.seg/audio/talkingvoice/xdd170-4-01.ogg";
                /// <summary>
                /// Seventeen entries: the two db clips first, then the fifteen xdd clips, in
                /// declaration order. In this bundle the three-digit number runs only from 166 to
                /// 170, and not every combination of the later fields exists, for example xdd169
                /// has no third clip.
                /// </summary>
                public static readonly string[] all = new string[] { db166_3_01_ogg, db170_3_01_ogg, xdd166_1_01_ogg, xdd166_2_01_ogg, xdd166_3_02_ogg, xdd167_1_01_ogg, xdd167_2_01_ogg, xdd168_1_01_ogg, xdd168_2_01_ogg, xdd169_1_01_ogg, xdd169_2_01_ogg, xdd169_4_01_ogg, xdd169_5_01_ogg, xdd170_1_01_ogg, xdd170_2_01_ogg, xdd170_3_02_ogg, xdd170_4_01_ogg };
            }
        }
    }

    /// <summary>
    /// Laid out the same way as the class above, with one extra nested class, material. Its prefab
    /// set also has fifteen entries, but the gaps fall in different places.
    /// </summary>
    public static class hscharacterweiqing_seg
    {
        public static class prefab
        {
            public const string weiqing0102_prefab = "hscharacterweiqing.seg/prefab/weiqing0102.prefab";
            public const string weiqing0103_prefab = "hscharacterweiqing.seg/prefab/weiqing0103.prefab";
            public const string weiqing0104_prefab = "hscharacterweiqing.seg/prefab/weiqing0104.prefab";
            public const string weiqing0202_prefab = "hscharacterweiqing.seg/prefab/weiqing0202.prefab";
            public const string weiqing0203_prefab = "hscharacterweiqing.seg/prefab/weiqing0203.prefab";
            /// <summary>
            /// Group 02 goes 0202, 0203, 0205 and skips 0204. Every other group in this class runs
            /// 02, 03, 04, so any index-based lookup must not assume the same suffixes across
            /// bundles.
            /// </summary>
            public const string weiqing0205_prefab = "hscharacterweiqing.seg/prefab/weiqing0205.prefab";
            public const string weiqing0302_prefab = "hscharacterweiqing.seg/prefab/weiqing0302.prefab";
            public const string weiqing0303_prefab = "hscharacterweiqing.seg/prefab/weiqing0303.prefab";
            public const string weiqing0304_prefab = "hscharacterweiqing.seg/prefab/weiqing0304.prefab";
            public const string weiqing0402_prefab = "hscharacterweiqing.seg/prefab/weiqing0402.prefab";
            public const string weiqing0403_prefab = "hscharacterweiqing.seg/prefab/weiqing0403.prefab";
            public const string weiqing0404_prefab = "hscharacterweiqing.seg/prefab/weiqing0404.prefab";
            public const string weiqing0502_prefab = "hscharacterweiqing.seg/prefab/weiqing0502.prefab";
            public const string weiqing0503_prefab = "hscharacterweiqing.seg/prefab/weiqing0503.prefab";
            public const string weiqing0504_prefab = "hscharacterweiqing.seg/prefab/weiqing0504.prefab";
            public static class item
            {
                public const string _shao_zi_prefab = "hscharacterweiqing.seg/prefab/item/勺子.prefab";
                public const string _nu_che_prefab = "hscharacterweiqing.seg/prefab/item/弩车.prefab";
                /// <summary>
                /// Two entries, one for each item constant above. Unlike the other two bundles,
                /// this one has only two item prefabs, so code must not assume a fixed item count.
                /// </summary>
                public static readonly string[] all = new string[] { _shao_zi_prefab, _nu_che_prefab };
            }

            /// <summary>
            /// Fifteen entries in declaration order, with the two item paths left out. Index 5 is
            /// weiqing0205_prefab, where the other bundles have their 04 file.
            /// </summary>
            public static readonly string[] all = new string[] { weiqing0102_prefab, weiqing0103_prefab, weiqing0104_prefab, weiqing0202_prefab, weiqing0203_prefab, weiqing0205_prefab, weiqing0302_prefab, weiqing0303_prefab, weiqing0304_prefab, weiqing0402_prefab, weiqing0403_prefab, weiqing0404_prefab, weiqing0502_prefab, weiqing0503_prefab, weiqing0504_prefab };
        }

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Four sound clips. The 0504 group has two clips, numbered 001 and 002, while this
                /// bundle has no 0504001 counterpart for groups 01 or 04.
                /// </summary>
                public const string wq0104002_ogg = "hscharacterweiqing.seg/audio/sound/wq0104002.ogg";
                public const string wq0402001_ogg = "hscharacterweiqing.seg/audio/sound/wq0402001.ogg";
                public const string wq0504001_ogg = "hscharacterweiqing.seg/audio/sound/wq0504001.ogg";
                public const string wq0504002_ogg = "hscharacterweiqing.seg/audio/sound/wq0504002.ogg";
                public static readonly string[] all = new string[] { wq0104002_ogg, wq0402001_ogg, wq0504001_ogg, wq0504002_ogg };
            }

            public static class talkingvoice
            {
                public const string db126_2_02_ogg = "hscharacterweiqing.seg/audio/talkingvoice/db126-2-02.ogg";
                public const string db126_3_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/db126-3-01.ogg";
                public const string db127_2_02_ogg = "hscharacterweiqing.seg/audio/talkingvoice/db127-2-02.ogg";
                public const string db127_3_02_ogg = "hscharacterweiqing.seg/audio/talkingvoice/db127-3-02.ogg";
                public const string db127_5_02_ogg = "hscharacterweiqing.seg/audio/talkingvoice/db127-5-02.ogg";
                public const string db128_2_02_ogg = "hscharacterweiqing.seg/audio/talkingvoice/db128-2-02.ogg";
                public const string db128_3_02_ogg = "hscharacterweiqing.seg/audio/talkingvoice/db128-3-02.ogg";
                public const string db129_2_02_ogg = "hscharacterweiqing.seg/audio/talkingvoice/db129-2-02.ogg";
                public const string db129_4_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/db129-4-01.ogg";
                public const string db130_2_02_ogg = "hscharacterweiqing.seg/audio/talkingvoice/db130-2-02.ogg";
                public const string db130_4_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/db130-4-01.ogg";
                public const string db130_4_03_ogg = "hscharacterweiqing.seg/audio/talkingvoice/db130-4-03.ogg";
                public const string db130_5_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/db130-5-01.ogg";
                public const string xdd126_1_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd126-1-01.ogg";
                public const string xdd126_2_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd126-2-01.ogg";
                public const string xdd127_1_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd127-1-01.ogg";
                public const string xdd127_2_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd127-2-01.ogg";
                public const string xdd127_3_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd127-3-01.ogg";
                public const string xdd127_3_03_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd127-3-03.ogg";
                public const string xdd127_5_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd127-5-01.ogg";
                public const string xdd128_1_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd128-1-01.ogg";
                public const string xdd128_2_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd128-2-01.ogg";
                public const string xdd128_3_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd128-3-01.ogg";
                public const string xdd129_1_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd129-1-01.ogg";
                public const string xdd129_2_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd129-2-01.ogg";
                public const string xdd129_4_02_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd129-4-02.ogg";
                public const string xdd130_1_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd130-1-01.ogg";
                public const string xdd130_2_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd130-2-01.ogg";
                public const string xdd130_3_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd130-3-01.ogg";
                public const string xdd130_4_02_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd130-4-02.ogg";
                public const string xdd130_5_01_ogg = "hscharacterweiqing.seg/audio/talkingvoice/xdd130-5-01.ogg";
                /// <summary>
                /// Thirty-one entries: thirteen db clips, then eighteen xdd clips, each run in
                /// declaration order. The last field is not always 01; for example, db130-4 has 01
                /// and 03 and no 02, so callers should not build these names from a counter.
                /// </summary>
                public static readonly string[] all = new string[] { db126_2_02_ogg, db126_3_01_ogg, db127_2_02_ogg, db127_3_02_ogg, db127_5_02_ogg, db128_2_02_ogg, db128_3_02_ogg, db129_2_02_ogg, db129_4_01_ogg, db130_2_02_ogg, db130_4_01_ogg, db130_4_03_ogg, db130_5_01_ogg, xdd126_1_01_ogg, xdd126_2_01_ogg, xdd127_1_01_ogg, xdd127_2_01_ogg, xdd127_3_01_ogg, xdd127_3_03_ogg, xdd127_5_01_ogg, xdd128_1_01_ogg, xdd128_2_01_ogg, xdd128_3_01_ogg, xdd129_1_01_ogg, xdd129_2_01_ogg, xdd129_4_02_ogg, xdd130_1_01_ogg, xdd130_2_01_ogg, xdd130_3_01_ogg, xdd130_4_02_ogg, xdd130_5_01_ogg };
            }
        }

        /// <summary>
        /// Material paths have no all array, so code that walks only the all arrays of a bundle
        /// will never see this file. It must be referenced by its constant.
        /// </summary>
        public static class material
        {
            /// <summary>
            /// The only constant in this class, and the only material path across the three
            /// bundles. The identifier follows the same underscore and Latin-letter rule used for
            /// the non-ASCII item prefab names.
            /// </summary>
            public const string _ye_wan_sha_mo_mat = "hscharacterweiqing.seg/material/夜晚沙漠.mat";
        }
    }

    /// <summary>
    /// Same layout as the first bundle, with prefab, prefab/item, audio/sound and
    /// audio/talkingvoice. It has the largest sound and talking-voice sets of the three.
    /// </summary>
    public static class hscharacterwuchenen_seg
    {
        public static class prefab
        {
            public const string wuchenen0102_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0102.prefab";
            public const string wuchenen0103_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0103.prefab";
            public const string wuchenen0104_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0104.prefab";
            public const string wuchenen0202_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0202.prefab";
            public const string wuchenen0203_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0203.prefab";
            public const string wuchenen0204_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0204.prefab";
            public const string wuchenen0302_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0302.prefab";
            /// <summary>
            /// Group 03 goes 0302, 0304, 0305 and has no 0303. Group 05 likewise ends at 0505
            /// instead of 0504, so two groups here differ from the common 02, 03, 04 pattern.
            /// </summary>
            public const string wuchenen0304_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0304.prefab";
            public const string wuchenen0305_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0305.prefab";
            public const string wuchenen0402_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0402.prefab";
            public const string wuchenen0403_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0403.prefab";
            public const string wuchenen0404_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0404.prefab";
            public const string wuchenen0502_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0502.prefab";
            public const string wuchenen0503_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0503.prefab";
            public const string wuchenen0505_prefab = "hscharacterwuchenen.seg/prefab/wuchenen0505.prefab";
            public static class item
            {
                public const string _jian_prefab = "hscharacterwuchenen.seg/prefab/item/箭.prefab";
                public const string _cao_yao_prefab = "hscharacterwuchenen.seg/prefab/item/草药.prefab";
                public const string _luo_bu_prefab = "hscharacterwuchenen.seg/prefab/item/萝卜.prefab";
                /// <summary>
                /// Three item paths in declaration order, separate from prefab.all, just as in the
                /// first bundle.
                /// </summary>
                public static readonly string[] all = new string[] { _jian_prefab, _cao_yao_prefab, _luo_bu_prefab };
            }

            /// <summary>
            /// Fifteen entries in declaration order. Because the gaps differ, the same index points
            /// at different suffixes in the three bundles; for example, index 8 is 0305 here, but
            /// 0304 in the other two.
            /// </summary>
            public static readonly string[] all = new string[] { wuchenen0102_prefab, wuchenen0103_prefab, wuchenen0104_prefab, wuchenen0202_prefab, wuchenen0203_prefab, wuchenen0204_prefab, wuchenen0302_prefab, wuchenen0304_prefab, wuchenen0305_prefab, wuchenen0402_prefab, wuchenen0403_prefab, wuchenen0404_prefab, wuchenen0502_prefab, wuchenen0503_prefab, wuchenen0505_prefab };
        }

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Seven sound clips. Groups 0203 and 0402 each have two clips, numbered 001 and
                /// 002, so one prefab group can map to more than one sound.
                /// </summary>
                public const string wce0104001_ogg = "hscharacterwuchenen.seg/audio/sound/wce0104001.ogg";
                public const string wce0203001_ogg = "hscharacterwuchenen.seg/audio/sound/wce0203001.ogg";
                public const string wce0203002_ogg = "hscharacterwuchenen.seg/audio/sound/wce0203002.ogg";
                public const string wce0304001_ogg = "hscharacterwuchenen.seg/audio/sound/wce0304001.ogg";
                public const string wce0402001_ogg = "hscharacterwuchenen.seg/audio/sound/wce0402001.ogg";
                public const string wce0402002_ogg = "hscharacterwuchenen.seg/audio/sound/wce0402002.ogg";
                public const string wce0404001_ogg = "hscharacterwuchenen.seg/audio/sound/wce0404001.ogg";
                /// <summary>
                /// Seven entries, in the same order as the declarations above.
                /// </summary>
                public static readonly string[] all = new string[] { wce0104001_ogg, wce0203001_ogg, wce0203002_ogg, wce0304001_ogg, wce0402001_ogg, wce0402002_ogg, wce0404001_ogg };
            }

            public static class talkingvoice
            {
                /// <summary>
                /// Talking-voice names here use the numbers 221 to 225. The same
                /// hyphen-to-underscore swap applies, for example db221-2-02.ogg becomes
                /// db221_2_02_ogg.
                /// </summary>
                public const string db221_2_02_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/db221-2-02.ogg";
                public const string db222_4_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/db222-4-01.ogg";
                public const string db222_4_03_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/db222-4-03.ogg";
                public const string db223_2_02_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/db223-2-02.ogg";
                public const string db223_3_02_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/db223-3-02.ogg";
                public const string db223_4_02_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/db223-4-02.ogg";
                public const string db224_2_02_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/db224-2-02.ogg";
                public const string db224_3_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/db224-3-01.ogg";
                public const string db224_4_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/db224-4-01.ogg";
                public const string db224_4_03_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/db224-4-03.ogg";
                public const string db225_2_02_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/db225-2-02.ogg";
                public const string db225_3_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/db225-3-01.ogg";
                public const string db225_4_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/db225-4-01.ogg";
                public const string db225_5_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/db225-5-01.ogg";
                public const string xdd221_1_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd221-1-01.ogg";
                public const string xdd221_2_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd221-2-01.ogg";
                public const string xdd221_4_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd221-4-01.ogg";
                public const string xdd222_1_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd222-1-01.ogg";
                public const string xdd222_2_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd222-2-01.ogg";
                public const string xdd222_4_02_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd222-4-02.ogg";
                public const string xdd223_1_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd223-1-01.ogg";
                public const string xdd223_2_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd223-2-01.ogg";
                public const string xdd223_3_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd223-3-01.ogg";
                public const string xdd223_4_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd223-4-01.ogg";
                public const string xdd224_1_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd224-1-01.ogg";
                public const string xdd224_2_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd224-2-01.ogg";
                public const string xdd224_3_02_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd224-3-02.ogg";
                public const string xdd224_4_02_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd224-4-02.ogg";
                public const string xdd225_1_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd225-1-01.ogg";
                public const string xdd225_2_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd225-2-01.ogg";
                public const string xdd225_3_02_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd225-3-02.ogg";
                public const string xdd225_4_02_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd225-4-02.ogg";
                public const string xdd225_5_01_ogg = "hscharacterwuchenen.seg/audio/talkingvoice/xdd225-5-01.ogg";
                /// <summary>
                /// Thirty-three entries: fourteen db clips, then nineteen xdd clips. This is the
                /// largest array in the file, and each entry appears exactly once in declaration
                /// order.
                /// </summary>
                public static readonly string[] all = new string[] { db221_2_02_ogg, db222_4_01_ogg, db222_4_03_ogg, db223_2_02_ogg, db223_3_02_ogg, db223_4_02_ogg, db224_2_02_ogg, db224_3_01_ogg, db224_4_01_ogg, db224_4_03_ogg, db225_2_02_ogg, db225_3_01_ogg, db225_4_01_ogg, db225_5_01_ogg, xdd221_1_01_ogg, xdd221_2_01_ogg, xdd221_4_01_ogg, xdd222_1_01_ogg, xdd222_2_01_ogg, xdd222_4_02_ogg, xdd223_1_01_ogg, xdd223_2_01_ogg, xdd223_3_01_ogg, xdd223_4_01_ogg, xdd224_1_01_ogg, xdd224_2_01_ogg, xdd224_3_02_ogg, xdd224_4_02_ogg, xdd225_1_01_ogg, xdd225_2_01_ogg, xdd225_3_02_ogg, xdd225_4_02_ogg, xdd225_5_01_ogg };
            }
        }
    }
}
