/*
 * Maps the asset files of one bundle folder to compile-time string constants, so code can name a
 * prefab or sound clip by identifier instead of typing its path. The nested static classes mirror
 * the folder tree: each class holds the paths found in one folder, and an all array in the same
 * class gathers those paths for bulk use, such as loading a whole folder. No class holds state
 * beyond these values, and nothing needs calling first. The arrays are filled by the type
 * initializer on first access, and the consts they read are already fixed at compile time.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// Every path in this class and its nested classes starts with the root folder name
    /// hscharactermengmu.seg, then a subfolder, then the file name with its extension. Nothing here
    /// checks that a file exists, so a renamed or moved asset needs its constant edited by hand.
    /// </summary>
    public static class hscharactermengmu_seg
    {
        /// <summary>
        /// Holds paths directly under the prefab subfolder. The nested item class covers
        /// prefab/item, and its entries are kept only in its own list, not in this one.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Each identifier is the file name with the dot before the extension turned into an
            /// underscore, so mengmu0103.prefab becomes mengmu0103_prefab. Because these are const,
            /// each value is copied into every assembly that reads it when that assembly is
            /// compiled, so a changed path reaches those callers only after they are rebuilt.
            /// </summary>
            public const string mengmu0103_prefab = "hscharactermengmu.seg/prefab/mengmu0103.prefab";
            public const string mengmu0104_prefab = "hscharactermengmu.seg/prefab/mengmu0104.prefab";
            public const string mengmu0105_prefab = "hscharactermengmu.seg/prefab/mengmu0105.prefab";
            public const string mengmu0202_prefab = "hscharactermengmu.seg/prefab/mengmu0202.prefab";
            public const string mengmu0203_prefab = "hscharactermengmu.seg/prefab/mengmu0203.prefab";
            public const string mengmu0204_prefab = "hscharactermengmu.seg/prefab/mengmu0204.prefab";
            public const string mengmu0302_prefab = "hscharactermengmu.seg/prefab/mengmu0302.prefab";
            public const string mengmu0303_prefab = "hscharactermengmu.seg/prefab/mengmu0303.prefab";
            public const string mengmu0304_prefab = "hscharactermengmu.seg/prefab/mengmu0304.prefab";
            public const string mengmu0402_prefab = "hscharactermengmu.seg/prefab/mengmu0402.prefab";
            public const string mengmu0403_prefab = "hscharactermengmu.seg/prefab/mengmu0403.prefab";
            public const string mengmu0404_prefab = "hscharactermengmu.seg/prefab/mengmu0404.prefab";
            public const string mengmu0502_prefab = "hscharactermengmu.seg/prefab/mengmu0502.prefab";
            public const string mengmu0503_prefab = "hscharactermengmu.seg/prefab/mengmu0503.prefab";
            public const string mengmu0505_prefab = "hscharactermengmu.seg/prefab/mengmu0505.prefab";
            /// <summary>
            /// The two ui_frm entries sit in the same folder as the numbered prefabs and come last
            /// in all, after them.
            /// </summary>
            public const string ui_frm_mengmu0403_prefab = "hscharactermengmu.seg/prefab/ui_frm_mengmu0403.prefab";
            public const string ui_frm_mengmu0404_prefab = "hscharactermengmu.seg/prefab/ui_frm_mengmu0404.prefab";
            /// <summary>
            /// Lists all 17 constants above in declaration order but none of the 3 under item, so
            /// code that wants every prefab in the tree has to join this array with item.all.
            /// readonly stops the field from being pointed at another array, but it does not stop
            /// writes to the elements, and every reader shares this one instance.
            /// </summary>
            public static readonly string[] all = {
                mengmu0103_prefab,
                mengmu0104_prefab,
                mengmu0105_prefab,
                mengmu0202_prefab,
                mengmu0203_prefab,
                mengmu0204_prefab,
                mengmu0302_prefab,
                mengmu0303_prefab,
                mengmu0304_prefab,
                mengmu0402_prefab,
                mengmu0403_prefab,
                mengmu0404_prefab,
                mengmu0502_prefab,
                mengmu0503_prefab,
                mengmu0505_prefab,
                ui_frm_mengmu0403_prefab,
                ui_frm_mengmu0404_prefab,
            };

            /// <summary>
            /// Holds paths under prefab/item. Here the file names are not in ASCII, so each
            /// identifier is an ASCII spelling with a leading underscore rather than a copy of the
            /// file name.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// The string keeps the file's own characters and only the identifier is in ASCII.
                /// Renaming the identifier leaves the path unchanged, and editing the path leaves
                /// the identifier unchanged.
                /// </summary>
                public const string _fu_tou_prefab = "hscharactermengmu.seg/prefab/item/斧头.prefab";
                public const string _xi_gua_prefab = "hscharactermengmu.seg/prefab/item/西瓜.prefab";
                public const string _zhen_prefab = "hscharactermengmu.seg/prefab/item/针.prefab";
                /// <summary>
                /// Lists the 3 item paths in declaration order. It is separate from prefab.all, and
                /// as with that array its elements can still be overwritten by any caller.
                /// </summary>
                public static readonly string[] all = {
                    _fu_tou_prefab,
                    _xi_gua_prefab,
                    _zhen_prefab,
                };

            }
        }

        /// <summary>
        /// Groups sound paths by subfolder. This class has no all array of its own, so sound.all
        /// and talkingvoice.all must both be read to gather every clip.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Holds paths under audio/sound, and every one of them ends in .ogg.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// Identifiers follow the same rule as in prefab, so mm0202001.ogg becomes
                /// mm0202001_ogg.
                /// </summary>
                public const string mm0202001_ogg = "hscharactermengmu.seg/audio/sound/mm0202001.ogg";
                public const string mm0203001_ogg = "hscharactermengmu.seg/audio/sound/mm0203001.ogg";
                public const string mm0203002_ogg = "hscharactermengmu.seg/audio/sound/mm0203002.ogg";
                public const string mm0203003_ogg = "hscharactermengmu.seg/audio/sound/mm0203003.ogg";
                public const string mm0204001_ogg = "hscharactermengmu.seg/audio/sound/mm0204001.ogg";
                public const string mm0204002_ogg = "hscharactermengmu.seg/audio/sound/mm0204002.ogg";
                public const string mm0302001_ogg = "hscharactermengmu.seg/audio/sound/mm0302001.ogg";
                public const string mm0303001_ogg = "hscharactermengmu.seg/audio/sound/mm0303001.ogg";
                public const string mm0304001_ogg = "hscharactermengmu.seg/audio/sound/mm0304001.ogg";
                public const string mm0304002_ogg = "hscharactermengmu.seg/audio/sound/mm0304002.ogg";
                public const string mm0304003_ogg = "hscharactermengmu.seg/audio/sound/mm0304003.ogg";
                public const string mm0403001_ogg = "hscharactermengmu.seg/audio/sound/mm0403001.ogg";
                public const string mm0404001_ogg = "hscharactermengmu.seg/audio/sound/mm0404001.ogg";
                public const string mm0503001_ogg = "hscharactermengmu.seg/audio/sound/mm0503001.ogg";
                public const string mm0505001_ogg = "hscharactermengmu.seg/audio/sound/mm0505001.ogg";
                /// <summary>
                /// Lists the 15 sound constants in declaration order, which here is also the
                /// ascending order of their names.
                /// </summary>
                public static readonly string[] all = {
                    mm0202001_ogg,
                    mm0203001_ogg,
                    mm0203002_ogg,
                    mm0203003_ogg,
                    mm0204001_ogg,
                    mm0204002_ogg,
                    mm0302001_ogg,
                    mm0303001_ogg,
                    mm0304001_ogg,
                    mm0304002_ogg,
                    mm0304003_ogg,
                    mm0403001_ogg,
                    mm0404001_ogg,
                    mm0503001_ogg,
                    mm0505001_ogg,
                };

            }
            /// <summary>
            /// Holds paths under audio/talkingvoice. These file names contain hyphens, which C#
            /// identifiers cannot hold, so both the hyphens and the extension dot become
            /// underscores.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// For example, db71-2-02.ogg gives db71_2_02_ogg. The path still keeps its
                /// hyphens, so the string, not the identifier, has to match the file name.
                /// </summary>
                public const string db71_2_02_ogg = "hscharactermengmu.seg/audio/talkingvoice/db71-2-02.ogg";
                public const string db71_4_02_ogg = "hscharactermengmu.seg/audio/talkingvoice/db71-4-02.ogg";
                public const string db72_2_02_ogg = "hscharactermengmu.seg/audio/talkingvoice/db72-2-02.ogg";
                public const string db72_3_02_ogg = "hscharactermengmu.seg/audio/talkingvoice/db72-3-02.ogg";
                public const string db72_4_02_ogg = "hscharactermengmu.seg/audio/talkingvoice/db72-4-02.ogg";
                public const string db73_2_02_ogg = "hscharactermengmu.seg/audio/talkingvoice/db73-2-02.ogg";
                public const string db74_2_02_ogg = "hscharactermengmu.seg/audio/talkingvoice/db74-2-02.ogg";
                public const string db74_4_02_ogg = "hscharactermengmu.seg/audio/talkingvoice/db74-4-02.ogg";
                public const string db75_2_02_ogg = "hscharactermengmu.seg/audio/talkingvoice/db75-2-02.ogg";
                public const string db75_4_02_ogg = "hscharactermengmu.seg/audio/talkingvoice/db75-4-02.ogg";
                public const string db75_5_02_ogg = "hscharactermengmu.seg/audio/talkingvoice/db75-5-02.ogg";
                /// <summary>
                /// The xdd entries follow all the db entries because the constants are ordered by
                /// name, and d sorts before x.
                /// </summary>
                public const string xdd71_1_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd71-1-01.ogg";
                public const string xdd71_2_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd71-2-01.ogg";
                public const string xdd71_4_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd71-4-01.ogg";
                public const string xdd72_1_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd72-1-01.ogg";
                public const string xdd72_2_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd72-2-01.ogg";
                public const string xdd72_2_03_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd72-2-03.ogg";
                public const string xdd72_3_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd72-3-01.ogg";
                public const string xdd72_4_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd72-4-01.ogg";
                public const string xdd73_1_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd73-1-01.ogg";
                public const string xdd73_2_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd73-2-01.ogg";
                public const string xdd73_2_03_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd73-2-03.ogg";
                public const string xdd74_1_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd74-1-01.ogg";
                public const string xdd74_2_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd74-2-01.ogg";
                public const string xdd74_4_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd74-4-01.ogg";
                public const string xdd75_1_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd75-1-01.ogg";
                public const string xdd75_2_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd75-2-01.ogg";
                public const string xdd75_4_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd75-4-01.ogg";
                public const string xdd75_5_01_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd75-5-01.ogg";
                public const string xdd75_5_03_ogg = "hscharactermengmu.seg/audio/talkingvoice/xdd75-5-03.ogg";
                /// <summary>
                /// Lists the 30 talking-voice constants, 11 db and 19 xdd, in declaration order. A
                /// clip added to the class but left out of this array can still be used by name but
                /// is missed by any code that walks the array.
                /// </summary>
                public static readonly string[] all = {
                    db71_2_02_ogg,
                    db71_4_02_ogg,
                    db72_2_02_ogg,
                    db72_3_02_ogg,
                    db72_4_02_ogg,
                    db73_2_02_ogg,
                    db74_2_02_ogg,
                    db74_4_02_ogg,
                    db75_2_02_ogg,
                    db75_4_02_ogg,
                    db75_5_02_ogg,
                    xdd71_1_01_ogg,
                    xdd71_2_01_ogg,
                    xdd71_4_01_ogg,
                    xdd72_1_01_ogg,
                    xdd72_2_01_ogg,
                    xdd72_2_03_ogg,
                    xdd72_3_01_ogg,
                    xdd72_4_01_ogg,
                    xdd73_1_01_ogg,
                    xdd73_2_01_ogg,
                    xdd73_2_03_ogg,
                    xdd74_1_01_ogg,
                    xdd74_2_01_ogg,
                    xdd74_4_01_ogg,
                    xdd75_1_01_ogg,
                    xdd75_2_01_ogg,
                    xdd75_4_01_ogg,
                    xdd75_5_01_ogg,
                    xdd75_5_03_ogg,
                };

            }
        }
    }
}
