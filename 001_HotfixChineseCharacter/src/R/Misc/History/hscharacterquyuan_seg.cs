/*
 * Maps asset files to constant path strings, with one outer static class per bundle and a nested
 * class for each folder inside it. Every path starts with the bundle name and then repeats the
 * folder layout, so a class's nesting matches the start of each string it holds. Each leaf class
 * pairs its constants with an array named all that lists the same strings in the same order. Code
 * can therefore reach one asset by its identifier or walk a whole folder through that array.
 * Nothing here changes at run time and no call order is needed: const values are fixed at compile
 * time, and each array is built once, before its class is first used.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// 资源已分类为:
    /// 1. 按场景或系列划分的资源
    /// 2. AB包名与文件目录一致
    /// Gen At: 2025/12/17 17:57:57
    /// </summary>
    public static class hscharacterquyuan_seg
    {
        /// <summary>
        /// Holds the prefab paths of the quyuan bundle, all beginning with
        /// "hscharacterquyuan.seg/prefab/". Files in the item subfolder live one level deeper, in
        /// the nested item class, rather than here.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// The identifier is the file name with its extension dot turned into an underscore, so
            /// quyuan0102.prefab becomes quyuan0102_prefab. A C# const is copied into each caller
            /// when that caller is compiled, so a changed path reaches callers only once they are
            /// rebuilt.
            /// </summary>
            public const string quyuan0102_prefab = "hscharacterquyuan.seg/prefab/quyuan0102.prefab";
            public const string quyuan0103_prefab = "hscharacterquyuan.seg/prefab/quyuan0103.prefab";
            public const string quyuan0104_prefab = "hscharacterquyuan.seg/prefab/quyuan0104.prefab";
            public const string quyuan0202_prefab = "hscharacterquyuan.seg/prefab/quyuan0202.prefab";
            public const string quyuan0203_prefab = "hscharacterquyuan.seg/prefab/quyuan0203.prefab";
            public const string quyuan0204_prefab = "hscharacterquyuan.seg/prefab/quyuan0204.prefab";
            public const string quyuan0302_prefab = "hscharacterquyuan.seg/prefab/quyuan0302.prefab";
            public const string quyuan0303_prefab = "hscharacterquyuan.seg/prefab/quyuan0303.prefab";
            public const string quyuan0304_prefab = "hscharacterquyuan.seg/prefab/quyuan0304.prefab";
            public const string quyuan0402_prefab = "hscharacterquyuan.seg/prefab/quyuan0402.prefab";
            public const string quyuan0404_prefab = "hscharacterquyuan.seg/prefab/quyuan0404.prefab";
            public const string quyuan0405_prefab = "hscharacterquyuan.seg/prefab/quyuan0405.prefab";
            public const string quyuan0502_prefab = "hscharacterquyuan.seg/prefab/quyuan0502.prefab";
            public const string quyuan0503_prefab = "hscharacterquyuan.seg/prefab/quyuan0503.prefab";
            public const string quyuan0504_prefab = "hscharacterquyuan.seg/prefab/quyuan0504.prefab";
            /// <summary>
            /// The ui_frm_ entries come after every quyuan entry because 'u' sorts after 'q'. That
            /// is why they close both this constant list and the array below.
            /// </summary>
            public const string ui_frm_quyuan0405_prefab = "hscharacterquyuan.seg/prefab/ui_frm_quyuan0405.prefab";
            public const string ui_frm_quyuan0504_prefab = "hscharacterquyuan.seg/prefab/ui_frm_quyuan0504.prefab";
            /// <summary>
            /// Lists the 17 prefab paths of this class in declaration order and leaves out the 5 in
            /// the nested item class. A new constant above is not picked up here unless it is also
            /// added to this initializer.
            /// </summary>
            public static readonly string[] all = new string[] {
                    quyuan0102_prefab,
                    quyuan0103_prefab,
                    quyuan0104_prefab,
                    quyuan0202_prefab,
                    quyuan0203_prefab,
                    quyuan0204_prefab,
                    quyuan0302_prefab,
                    quyuan0303_prefab,
                    quyuan0304_prefab,
                    quyuan0402_prefab,
                    quyuan0404_prefab,
                    quyuan0405_prefab,
                    quyuan0502_prefab,
                    quyuan0503_prefab,
                    quyuan0504_prefab,
                    ui_frm_quyuan0405_prefab,
                    ui_frm_quyuan0504_prefab,
            };
            /// <summary>
            /// Nested one level below prefab, matching the "prefab/item/" segment in its paths. Its
            /// array is separate from the parent's, so walking prefab.all never reaches these
            /// files.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// These file names are Chinese, and each maps to an identifier that starts with an
                /// underscore and spells the name in Latin letters. For example, 元宝.prefab becomes
                /// _yuan_bao_prefab, while the string keeps the original characters.
                /// </summary>
                public const string _yuan_bao_prefab = "hscharacterquyuan.seg/prefab/item/元宝.prefab";
                /// <summary>
                /// The same file name 石头.prefab also appears in the saoliuhe bundle. The two paths
                /// differ only in their bundle prefix, and the identical identifier _shi_tou_prefab
                /// is kept apart by its enclosing class.
                /// </summary>
                public const string _shi_tou_prefab = "hscharacterquyuan.seg/prefab/item/石头.prefab";
                public const string _zhuan_kuai_prefab = "hscharacterquyuan.seg/prefab/item/砖块.prefab";
                public const string _mi_prefab = "hscharacterquyuan.seg/prefab/item/米.prefab";
                /// <summary>
                /// 米.prefab and 米碗.prefab share their first character, and the shorter name is
                /// listed first because a prefix sorts before longer names that extend it.
                /// </summary>
                public const string _mi_wan_prefab = "hscharacterquyuan.seg/prefab/item/米碗.prefab";
                /// <summary>
                /// Holds these 5 item paths in the same order as the constants above.
                /// </summary>
                public static readonly string[] all = new string[] {
                        _yuan_bao_prefab,
                        _shi_tou_prefab,
                        _zhuan_kuai_prefab,
                        _mi_prefab,
                        _mi_wan_prefab,
                };
            }
        }
        /// <summary>
        ///  人工诠释资源
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Sound effect paths, each stored under "audio/sound/" inside the quyuan bundle and
            /// named with a qy prefix followed by digits.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// For example, "hscharacterquyuan.seg/audio/sound/qy0102001.ogg" becomes
                /// qy0102001_ogg. Only the extension dot needs replacing, because the rest of the
                /// name is already a valid identifier.
                /// </summary>
                public const string qy0102001_ogg = "hscharacterquyuan.seg/audio/sound/qy0102001.ogg";
                public const string qy0202001_ogg = "hscharacterquyuan.seg/audio/sound/qy0202001.ogg";
                public const string qy0203001_ogg = "hscharacterquyuan.seg/audio/sound/qy0203001.ogg";
                public const string qy0204001_ogg = "hscharacterquyuan.seg/audio/sound/qy0204001.ogg";
                public const string qy0302001_ogg = "hscharacterquyuan.seg/audio/sound/qy0302001.ogg";
                public const string qy0303001_ogg = "hscharacterquyuan.seg/audio/sound/qy0303001.ogg";
                /// <summary>
                /// qy0303001 and qy0303002 differ only in their last digit. They are separate files
                /// with separate constants, and both appear in the array.
                /// </summary>
                public const string qy0303002_ogg = "hscharacterquyuan.seg/audio/sound/qy0303002.ogg";
                public const string qy0405001_ogg = "hscharacterquyuan.seg/audio/sound/qy0405001.ogg";
                public const string qy0405002_ogg = "hscharacterquyuan.seg/audio/sound/qy0405002.ogg";
                public const string qy0504001_ogg = "hscharacterquyuan.seg/audio/sound/qy0504001.ogg";
                public const string qy0504002_ogg = "hscharacterquyuan.seg/audio/sound/qy0504002.ogg";
                public const string qy0504003_ogg = "hscharacterquyuan.seg/audio/sound/qy0504003.ogg";
                /// <summary>
                /// Lists the 12 sound paths in declared order. Like every other all array here, it
                /// is built once, from the const values, before the class is first used.
                /// </summary>
                public static readonly string[] all = new string[] {
                        qy0102001_ogg,
                        qy0202001_ogg,
                        qy0203001_ogg,
                        qy0204001_ogg,
                        qy0302001_ogg,
                        qy0303001_ogg,
                        qy0303002_ogg,
                        qy0405001_ogg,
                        qy0405002_ogg,
                        qy0504001_ogg,
                        qy0504002_ogg,
                        qy0504003_ogg,
                };
            }

            /// <summary>
            /// Spoken lines are kept apart from sound effects in their own class and folder, so
            /// sound.all and talkingvoice.all never share an entry.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// Hyphens are not legal in C# identifiers, so each hyphen becomes an underscore,
                /// and so does the extension dot. For example, db100-2-02.ogg turns into
                /// db100_2_02_ogg.
                /// </summary>
                public const string db100_2_02_ogg = "hscharacterquyuan.seg/audio/talkingvoice/db100-2-02.ogg";
                public const string db100_4_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/db100-4-01.ogg";
                public const string db100_4_03_ogg = "hscharacterquyuan.seg/audio/talkingvoice/db100-4-03.ogg";
                public const string db100_5_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/db100-5-01.ogg";
                /// <summary>
                /// db96 comes after db100-5-01 because the order compares characters, not numbers.
                /// Since '1' sorts before '9', every db100 entry precedes the db96 entries.
                /// </summary>
                public const string db96_2_02_ogg = "hscharacterquyuan.seg/audio/talkingvoice/db96-2-02.ogg";
                public const string db96_4_02_ogg = "hscharacterquyuan.seg/audio/talkingvoice/db96-4-02.ogg";
                public const string db97_2_02_ogg = "hscharacterquyuan.seg/audio/talkingvoice/db97-2-02.ogg";
                public const string db98_2_02_ogg = "hscharacterquyuan.seg/audio/talkingvoice/db98-2-02.ogg";
                public const string db99_2_02_ogg = "hscharacterquyuan.seg/audio/talkingvoice/db99-2-02.ogg";
                public const string db99_4_02_ogg = "hscharacterquyuan.seg/audio/talkingvoice/db99-4-02.ogg";
                public const string db99_5_02_ogg = "hscharacterquyuan.seg/audio/talkingvoice/db99-5-02.ogg";
                /// <summary>
                /// The xdd entries follow all db entries because 'x' comes after 'd'. Within them
                /// the same character order puts xdd100 ahead of xdd96.
                /// </summary>
                public const string xdd100_1_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd100-1-01.ogg";
                public const string xdd100_2_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd100-2-01.ogg";
                public const string xdd100_2_03_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd100-2-03.ogg";
                public const string xdd100_3_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd100-3-01.ogg";
                public const string xdd100_4_02_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd100-4-02.ogg";
                public const string xdd100_5_02_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd100-5-02.ogg";
                public const string xdd96_1_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd96-1-01.ogg";
                public const string xdd96_2_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd96-2-01.ogg";
                public const string xdd96_4_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd96-4-01.ogg";
                public const string xdd97_1_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd97-1-01.ogg";
                public const string xdd97_2_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd97-2-01.ogg";
                public const string xdd98_1_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd98-1-01.ogg";
                public const string xdd98_2_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd98-2-01.ogg";
                public const string xdd98_2_02_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd98-2-02.ogg";
                public const string xdd99_1_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd99-1-01.ogg";
                public const string xdd99_2_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd99-2-01.ogg";
                public const string xdd99_4_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd99-4-01.ogg";
                public const string xdd99_5_01_ogg = "hscharacterquyuan.seg/audio/talkingvoice/xdd99-5-01.ogg";
                /// <summary>
                /// Lists all 29 voice paths, 11 db entries and then 18 xdd entries, in the same
                /// order as the constants above.
                /// </summary>
                public static readonly string[] all = new string[] {
                        db100_2_02_ogg,
                        db100_4_01_ogg,
                        db100_4_03_ogg,
                        db100_5_01_ogg,
                        db96_2_02_ogg,
                        db96_4_02_ogg,
                        db97_2_02_ogg,
                        db98_2_02_ogg,
                        db99_2_02_ogg,
                        db99_4_02_ogg,
                        db99_5_02_ogg,
                        xdd100_1_01_ogg,
                        xdd100_2_01_ogg,
                        xdd100_2_03_ogg,
                        xdd100_3_01_ogg,
                        xdd100_4_02_ogg,
                        xdd100_5_02_ogg,
                        xdd96_1_01_ogg,
                        xdd96_2_01_ogg,
                        xdd96_4_01_ogg,
                        xdd97_1_01_ogg,
                        xdd97_2_01_ogg,
                        xdd98_1_01_ogg,
                        xdd98_2_01_ogg,
                        xdd98_2_02_ogg,
                        xdd99_1_01_ogg,
                        xdd99_2_01_ogg,
                        xdd99_4_01_ogg,
                        xdd99_5_01_ogg,
                };
            }
        }
    }
}

namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// 资源已分类为:
    /// 1. 按场景或系列划分的资源
    /// 2. AB包名与文件目录一致
    /// Gen At: 2025/12/17 17:58:13
    /// </summary>
    public static class hscharactersaoliuhe_seg
    {
        /// <summary>
        ///  材质
        /// </summary>
        public static class material
        {
            /// <summary>
            /// Material paths, with the .mat extension turned into a _mat suffix. Like the Chinese
            /// item names, they get a leading underscore, so 和氏璧.mat becomes _he_shi_bi_mat.
            /// </summary>
            public const string _he_shi_bi_mat = "hscharactersaoliuhe.seg/material/和氏璧.mat";
            public const string _zhuang_shi_mat = "hscharactersaoliuhe.seg/material/装饰.mat";
            public const string _long_fu_mat = "hscharactersaoliuhe.seg/material/龙符.mat";
            /// <summary>
            /// Lists the 3 material paths. The quyuan bundle has no material class, so the two
            /// outer classes do not expose the same set of nested classes.
            /// </summary>
            public static readonly string[] all = new string[] {
                    _he_shi_bi_mat,
                    _zhuang_shi_mat,
                    _long_fu_mat,
            };
        }
        /// <summary>
        /// Has the same shape as the quyuan prefab class, but every path starts with
        /// "hscharactersaoliuhe.seg/". The outer class therefore decides which bundle prefix a
        /// constant carries.
        /// </summary>
        public static class prefab
        {
            public const string saoliuhe0102_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0102.prefab";
            public const string saoliuhe0103_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0103.prefab";
            public const string saoliuhe0104_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0104.prefab";
            public const string saoliuhe0202_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0202.prefab";
            public const string saoliuhe0203_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0203.prefab";
            /// <summary>
            /// The numbers in these names do not run in steps of one; here 0205 follows 0203. Paths
            /// must therefore be taken from these constants rather than built by counting.
            /// </summary>
            public const string saoliuhe0205_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0205.prefab";
            public const string saoliuhe0302_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0302.prefab";
            public const string saoliuhe0303_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0303.prefab";
            public const string saoliuhe0304_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0304.prefab";
            public const string saoliuhe0402_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0402.prefab";
            public const string saoliuhe0403_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0403.prefab";
            public const string saoliuhe0404_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0404.prefab";
            public const string saoliuhe0502_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0502.prefab";
            public const string saoliuhe0503_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0503.prefab";
            public const string saoliuhe0504_prefab = "hscharactersaoliuhe.seg/prefab/saoliuhe0504.prefab";
            /// <summary>
            /// Lists the 15 prefab paths in declared order. Unlike the quyuan array it has no
            /// ui_frm entries, so every name here starts with saoliuhe.
            /// </summary>
            public static readonly string[] all = new string[] {
                    saoliuhe0102_prefab,
                    saoliuhe0103_prefab,
                    saoliuhe0104_prefab,
                    saoliuhe0202_prefab,
                    saoliuhe0203_prefab,
                    saoliuhe0205_prefab,
                    saoliuhe0302_prefab,
                    saoliuhe0303_prefab,
                    saoliuhe0304_prefab,
                    saoliuhe0402_prefab,
                    saoliuhe0403_prefab,
                    saoliuhe0404_prefab,
                    saoliuhe0502_prefab,
                    saoliuhe0503_prefab,
                    saoliuhe0504_prefab,
            };
            /// <summary>
            /// Item prefabs in the "prefab/item/" folder: 3 here, against 5 in the quyuan bundle.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// 刀, 石头 and 笔 keep their Chinese characters in the string, and only the identifier
                /// is spelled in Latin letters. A search by file name must therefore look at the
                /// string, not the identifier.
                /// </summary>
                public const string _dao_prefab = "hscharactersaoliuhe.seg/prefab/item/刀.prefab";
                public const string _shi_tou_prefab = "hscharactersaoliuhe.seg/prefab/item/石头.prefab";
                public const string _bi_prefab = "hscharactersaoliuhe.seg/prefab/item/笔.prefab";
                /// <summary>
                /// Lists the 3 item paths in declared order.
                /// </summary>
                public static readonly string[] all = new string[] {
                        _dao_prefab,
                        _shi_tou_prefab,
                        _bi_prefab,
                };
            }
        }
        /// <summary>
        ///  人工诠释资源
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Sound effect paths for this bundle use an slh prefix. As in the quyuan audio.sound
            /// class, they are exposed through one string array field named all.
            /// </summary>
            public static class sound
            {
                public const string slh0103001_ogg = "hscharactersaoliuhe.seg/audio/sound/slh0103001.ogg";
                public const string slh0104001_ogg = "hscharactersaoliuhe.seg/audio/sound/slh0104001.ogg";
                /// <summary>
                /// slh0104001 and slh0104002 differ only in their last digit and map to separate
                /// files, each with its own constant and its own array entry.
                /// </summary>
                public const string slh0104002_ogg = "hscharactersaoliuhe.seg/audio/sound/slh0104002.ogg";
                public const string slh0202001_ogg = "hscharactersaoliuhe.seg/audio/sound/slh0202001.ogg";
                public const string slh0203001_ogg = "hscharactersaoliuhe.seg/audio/sound/slh0203001.ogg";
                public const string slh0205001_ogg = "hscharactersaoliuhe.seg/audio/sound/slh0205001.ogg";
                public const string slh0303001_ogg = "hscharactersaoliuhe.seg/audio/sound/slh0303001.ogg";
                public const string slh0304001_ogg = "hscharactersaoliuhe.seg/audio/sound/slh0304001.ogg";
                /// <summary>
                /// Lists the 8 sound paths in declared order.
                /// </summary>
                public static readonly string[] all = new string[] {
                        slh0103001_ogg,
                        slh0104001_ogg,
                        slh0104002_ogg,
                        slh0202001_ogg,
                        slh0203001_ogg,
                        slh0205001_ogg,
                        slh0303001_ogg,
                        slh0304001_ogg,
                };
            }

            /// <summary>
            /// Voice line paths for this bundle, named with the same hyphen-to-underscore rule as
            /// the quyuan talkingvoice class.
            /// </summary>
            public static class talkingvoice
            {
                public const string db106_2_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db106-2-02.ogg";
                public const string db106_3_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db106-3-02.ogg";
                public const string db106_4_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db106-4-02.ogg";
                public const string db106_4_04_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db106-4-04.ogg";
                public const string db107_2_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db107-2-02.ogg";
                public const string db107_5_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db107-5-02.ogg";
                public const string db108_2_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db108-2-02.ogg";
                public const string db108_3_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db108-3-02.ogg";
                public const string db108_4_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db108-4-02.ogg";
                public const string db109_2_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db109-2-02.ogg";
                public const string db109_3_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db109-3-02.ogg";
                public const string db109_3_04_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db109-3-04.ogg";
                public const string db109_4_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db109-4-02.ogg";
                /// <summary>
                /// db110 sorts after db109 because, after the shared "db1", '1' is greater than
                /// '0'. The order stays by character even where the numbers happen to agree with
                /// it.
                /// </summary>
                public const string db110_2_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db110-2-02.ogg";
                public const string db110_3_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db110-3-01.ogg";
                public const string db110_3_03_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db110-3-03.ogg";
                public const string db110_5_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db110-5-01.ogg";
                public const string db110_5_03_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/db110-5-03.ogg";
                /// <summary>
                /// The xdd entries start here, after all 18 db entries, because 'x' sorts after
                /// 'd'.
                /// </summary>
                public const string xdd106_1_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd106-1-01.ogg";
                public const string xdd106_2_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd106-2-01.ogg";
                public const string xdd106_3_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd106-3-01.ogg";
                public const string xdd106_4_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd106-4-01.ogg";
                public const string xdd106_4_03_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd106-4-03.ogg";
                public const string xdd107_1_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd107-1-01.ogg";
                public const string xdd107_2_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd107-2-02.ogg";
                public const string xdd107_5_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd107-5-01.ogg";
                public const string xdd107_5_03_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd107-5-03.ogg";
                public const string xdd108_1_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd108-1-01.ogg";
                public const string xdd108_2_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd108-2-01.ogg";
                public const string xdd108_3_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd108-3-01.ogg";
                public const string xdd108_4_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd108-4-01.ogg";
                public const string xdd109_1_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd109-1-01.ogg";
                public const string xdd109_2_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd109-2-01.ogg";
                public const string xdd109_3_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd109-3-01.ogg";
                public const string xdd109_3_03_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd109-3-03.ogg";
                public const string xdd109_4_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd109-4-01.ogg";
                public const string xdd109_4_03_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd109-4-03.ogg";
                public const string xdd110_1_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd110-1-01.ogg";
                public const string xdd110_2_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd110-2-01.ogg";
                public const string xdd110_3_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd110-3-02.ogg";
                public const string xdd110_4_01_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd110-4-01.ogg";
                public const string xdd110_5_02_ogg = "hscharactersaoliuhe.seg/audio/talkingvoice/xdd110-5-02.ogg";
                /// <summary>
                /// Lists all 42 voice paths, 18 db and then 24 xdd, in the same order as the
                /// constants. Adding a voice file means adding both its constant and an entry here,
                /// or anything walking this array will miss it.
                /// </summary>
                public static readonly string[] all = new string[] {
                        db106_2_02_ogg,
                        db106_3_02_ogg,
                        db106_4_02_ogg,
                        db106_4_04_ogg,
                        db107_2_02_ogg,
                        db107_5_02_ogg,
                        db108_2_02_ogg,
                        db108_3_02_ogg,
                        db108_4_02_ogg,
                        db109_2_02_ogg,
                        db109_3_02_ogg,
                        db109_3_04_ogg,
                        db109_4_02_ogg,
                        db110_2_02_ogg,
                        db110_3_01_ogg,
                        db110_3_03_ogg,
                        db110_5_01_ogg,
                        db110_5_03_ogg,
                        xdd106_1_01_ogg,
                        xdd106_2_01_ogg,
                        xdd106_3_01_ogg,
                        xdd106_4_01_ogg,
                        xdd106_4_03_ogg,
                        xdd107_1_01_ogg,
                        xdd107_2_02_ogg,
                        xdd107_5_01_ogg,
                        xdd107_5_03_ogg,
                        xdd108_1_01_ogg,
                        xdd108_2_01_ogg,
                        xdd108_3_01_ogg,
                        xdd108_4_01_ogg,
                        xdd109_1_01_ogg,
                        xdd109_2_01_ogg,
                        xdd109_3_01_ogg,
                        xdd109_3_03_ogg,
                        xdd109_4_01_ogg,
                        xdd109_4_03_ogg,
                        xdd110_1_01_ogg,
                        xdd110_2_01_ogg,
                        xdd110_3_02_ogg,
                        xdd110_4_01_ogg,
                        xdd110_5_02_ogg,
                };
            }
        }
    }
}
