/*
 * Lists asset paths under the historystory.seg root as string constants, grouped by folder: the
 * scene, animator controllers, materials, prefabs with five subfolders, four audio folders and one
 * UI image folder. Each nested static class mirrors one folder, and its constants are paths
 * relative to that root. Every folder class below the root that holds constants also carries an
 * all array, which repeats its own paths in declaration order. A parent's array never includes a
 * child class's entries, so collecting a whole subtree means reading each nested array. The file
 * holds only string data and runs no logic.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// Root class. Apart from the scene path it holds only nested folder classes, and it has no all
    /// array, so the scene is reachable only through historystory_unity.
    /// </summary>
    public static class historystory_seg
    {
        /// <summary>
        /// The first path segment, historystory.seg, is shared by every value in this file. Moving
        /// the folder means editing each literal, since the prefix is written out in full every
        /// time rather than built from a shared value.
        /// </summary>
        public const string historystory_unity = "historystory.seg/historystory.unity";
        

        /// <summary>
        /// Seven controller files. Two of them differ only by a space and a digit in the file name,
        /// and their identifiers keep them apart as _bei_bao_1_controller and _bei_bao_controller.
        /// </summary>
        public static class animator
        {
            public const string _duo_bao_hua_chuan_controller = "historystory.seg/animator/多宝划船.controller";
            public const string _duo_bao_zou_lu_controller = "historystory.seg/animator/多宝走路.controller";
            public const string _duo_bao_pao_bu_zhui_zhu_controller = "historystory.seg/animator/多宝跑步追逐.controller";
            /// <summary>
            /// The file name has a space before the digit. The identifier drops it, but the const
            /// value keeps it, and the value is the part that has to match the file name.
            /// </summary>
            public const string _bei_bao_1_controller = "historystory.seg/animator/背包 1.controller";
            public const string _bei_bao_controller = "historystory.seg/animator/背包.controller";
            public const string _zhui_zhu_chuan_he_chuan_jiang_controller = "historystory.seg/animator/追逐船和船桨.controller";
            public const string _chan_zi_controller = "historystory.seg/animator/铲子.controller";

            /// <summary>
            /// Seven literals in the order of the constants, including the name with the space.
            /// Nothing links an entry to its constant, so both must be changed together.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "historystory.seg/animator/多宝划船.controller", 
                "historystory.seg/animator/多宝走路.controller", 
                "historystory.seg/animator/多宝跑步追逐.controller", 
                "historystory.seg/animator/背包 1.controller", 
                "historystory.seg/animator/背包.controller", 
                "historystory.seg/animator/追逐船和船桨.controller", 
                "historystory.seg/animator/铲子.controller", 
            };
        }
        

        /// <summary>
        /// Six material paths. There are three ASCII stems, duobao_yanjing, duobao_yifu and duobao,
        /// and each appears with two different non-ASCII endings.
        /// </summary>
        public static class material
        {
            /// <summary>
            /// Where a file name mixes ASCII and other characters, the identifier keeps the ASCII
            /// part as written and adds its own spelling for the rest. Identifier and path
            /// therefore share only a prefix.
            /// </summary>
            public const string duobao_yanjing_an_mat = "historystory.seg/material/duobao_yanjing暗.mat";
            public const string duobao_yanjing_yin_shen_mat = "historystory.seg/material/duobao_yanjing隐身.mat";
            public const string duobao_yifu_an_mat = "historystory.seg/material/duobao_yifu暗.mat";
            public const string duobao_yifu_yin_shen_mat = "historystory.seg/material/duobao_yifu隐身.mat";
            public const string duobao_an_mat = "historystory.seg/material/duobao暗.mat";
            public const string duobao_yin_shen_mat = "historystory.seg/material/duobao隐身.mat";

            /// <summary>
            /// The entries come two per stem, in the same order as the constants, so all[0] and
            /// all[1] are the two duobao_yanjing files and all[4] and all[5] the two plain duobao
            /// files.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "historystory.seg/material/duobao_yanjing暗.mat", 
                "historystory.seg/material/duobao_yanjing隐身.mat", 
                "historystory.seg/material/duobao_yifu暗.mat", 
                "historystory.seg/material/duobao_yifu隐身.mat", 
                "historystory.seg/material/duobao暗.mat", 
                "historystory.seg/material/duobao隐身.mat", 
            };
        }
        
        /// <summary>
        /// Eight prefabs sit directly in this folder, alongside five nested subfolder classes. The
        /// all array below covers only the eight.
        /// </summary>
        public static class prefab
        {
            public const string combat_prefab = "historystory.seg/prefab/combat.prefab";
            public const string itembase_prefab = "historystory.seg/prefab/itembase.prefab";
            public const string ui_frm_backbutton_prefab = "historystory.seg/prefab/ui_frm_backbutton.prefab";
            public const string ui_frm_guide_prefab = "historystory.seg/prefab/ui_frm_guide.prefab";
            public const string ui_frm_historystory_prefab = "historystory.seg/prefab/ui_frm_historystory.prefab";
            public const string ui_frm_hsgamebase_prefab = "historystory.seg/prefab/ui_frm_hsgamebase.prefab";
            public const string ui_wnd_dialogue_prefab = "historystory.seg/prefab/ui_wnd_dialogue.prefab";
            public const string ui_wnd_learning_prefab = "historystory.seg/prefab/ui_wnd_learning.prefab";

            /// <summary>
            /// Eight entries only. box, item, magic, panelbutton and progress each keep their own
            /// array, so code that wants every prefab under this folder must also read those five.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "historystory.seg/prefab/combat.prefab", 
                "historystory.seg/prefab/itembase.prefab", 
                "historystory.seg/prefab/ui_frm_backbutton.prefab", 
                "historystory.seg/prefab/ui_frm_guide.prefab", 
                "historystory.seg/prefab/ui_frm_historystory.prefab", 
                "historystory.seg/prefab/ui_frm_hsgamebase.prefab",
                "historystory.seg/prefab/ui_wnd_dialogue.prefab", 
                "historystory.seg/prefab/ui_wnd_learning.prefab", 
            };
            
            /// <summary>
            /// Two shapes, circle and cube, each with a container prefab and an item prefab. The
            /// paths add a box level under prefab.
            /// </summary>
            public static class box
            {
                public const string circlebox_prefab = "historystory.seg/prefab/box/circlebox.prefab";
                public const string circleboxitem_prefab = "historystory.seg/prefab/box/circleboxitem.prefab";
                public const string cubebox_prefab = "historystory.seg/prefab/box/cubebox.prefab";
                public const string cubeboxitem_prefab = "historystory.seg/prefab/box/cubeboxitem.prefab";

                /// <summary>
                /// Four entries in constant order: the circle pair first, then the cube pair.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "historystory.seg/prefab/box/circlebox.prefab", 
                    "historystory.seg/prefab/box/circleboxitem.prefab", 
                    "historystory.seg/prefab/box/cubebox.prefab", 
                    "historystory.seg/prefab/box/cubeboxitem.prefab", 
                };
            }
            
            /// <summary>
            /// Two prefabs whose file names are wholly non-ASCII. As elsewhere in these tables,
            /// their identifiers begin with an underscore.
            /// </summary>
            public static class item
            {
                public const string _cao_yao_prefab = "historystory.seg/prefab/item/草药.prefab";
                public const string _chan_zi_prefab = "historystory.seg/prefab/item/铲子.prefab";

                /// <summary>
                /// Both item paths, in the order of the constants.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "historystory.seg/prefab/item/草药.prefab", 
                    "historystory.seg/prefab/item/铲子.prefab", 
                };
            }
            
            /// <summary>
            /// Five prefabs whose identifiers all end in _mo_fa_zhen_prefab and differ only in the
            /// leading part. A slip there still compiles but names a different file.
            /// </summary>
            public static class magic
            {
                public const string _tu_mo_fa_zhen_prefab = "historystory.seg/prefab/magic/土魔法阵.prefab";
                public const string _mu_mo_fa_zhen_prefab = "historystory.seg/prefab/magic/木魔法阵.prefab";
                public const string _shui_mo_fa_zhen_prefab = "historystory.seg/prefab/magic/水魔法阵.prefab";
                public const string _huo_mo_fa_zhen_prefab = "historystory.seg/prefab/magic/火魔法阵.prefab";
                public const string _feng_mo_fa_zhen_prefab = "historystory.seg/prefab/magic/风魔法阵.prefab";

                /// <summary>
                /// Five entries, in the same order as the constants.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "historystory.seg/prefab/magic/土魔法阵.prefab", 
                    "historystory.seg/prefab/magic/木魔法阵.prefab", 
                    "historystory.seg/prefab/magic/水魔法阵.prefab", 
                    "historystory.seg/prefab/magic/火魔法阵.prefab", 
                    "historystory.seg/prefab/magic/风魔法阵.prefab", 
                };
            }
            
            /// <summary>
            /// Three button prefabs one level below prefab, each named with a panelbutton suffix.
            /// </summary>
            public static class panelbutton
            {
                public const string listenpanelbutton_prefab = "historystory.seg/prefab/panelbutton/listenpanelbutton.prefab";
                public const string lookpanelbutton_prefab = "historystory.seg/prefab/panelbutton/lookpanelbutton.prefab";
                public const string wordgrouppanelbutton_prefab = "historystory.seg/prefab/panelbutton/wordgrouppanelbutton.prefab";

                /// <summary>
                /// Three entries in the order of the constants above.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "historystory.seg/prefab/panelbutton/listenpanelbutton.prefab", 
                    "historystory.seg/prefab/panelbutton/lookpanelbutton.prefab", 
                    "historystory.seg/prefab/panelbutton/wordgrouppanelbutton.prefab", 
                };
            }
            
            /// <summary>
            /// Two progress prefabs, circular and numeric, under their own subfolder.
            /// </summary>
            public static class progress
            {
                public const string circleprogress_prefab = "historystory.seg/prefab/progress/circleprogress.prefab";
                public const string numberprogress_prefab = "historystory.seg/prefab/progress/numberprogress.prefab";

                /// <summary>
                /// Both progress paths, in constant order.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "historystory.seg/prefab/progress/circleprogress.prefab", 
                    "historystory.seg/prefab/progress/numberprogress.prefab", 
                };
            }
        }

        /// <summary>
        /// Holds no constants at this level. Its four subfolder classes each carry their own all
        /// array, and none of them is merged here.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Eight tracks numbered 01 to 08 with no gaps. Each identifier is the file name with
            /// .ogg turned into _ogg.
            /// </summary>
            public static class bgm
            {
                public const string bgm01_ogg = "historystory.seg/audio/bgm/bgm01.ogg";
                public const string bgm02_ogg = "historystory.seg/audio/bgm/bgm02.ogg";
                public const string bgm03_ogg = "historystory.seg/audio/bgm/bgm03.ogg";
                public const string bgm04_ogg = "historystory.seg/audio/bgm/bgm04.ogg";
                public const string bgm05_ogg = "historystory.seg/audio/bgm/bgm05.ogg";
                public const string bgm06_ogg = "historystory.seg/audio/bgm/bgm06.ogg";
                public const string bgm07_ogg = "historystory.seg/audio/bgm/bgm07.ogg";
                public const string bgm08_ogg = "historystory.seg/audio/bgm/bgm08.ogg";

                /// <summary>
                /// The entries are in numeric order, so for n from 1 to 8 the element at index n-1
                /// is bgm0n. For example, all[2] is bgm03.ogg.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "historystory.seg/audio/bgm/bgm01.ogg", 
                    "historystory.seg/audio/bgm/bgm02.ogg", 
                    "historystory.seg/audio/bgm/bgm03.ogg", 
                    "historystory.seg/audio/bgm/bgm04.ogg", 
                    "historystory.seg/audio/bgm/bgm05.ogg", 
                    "historystory.seg/audio/bgm/bgm06.ogg", 
                    "historystory.seg/audio/bgm/bgm07.ogg", 
                    "historystory.seg/audio/bgm/bgm08.ogg", 
                };
            }
            
            /// <summary>
            /// Twelve clips named end or start, then a group number 1 to 3, then a variant 1 or 2.
            /// The end names come before the start names because both lists are in text order.
            /// </summary>
            public static class simpletalkingvoice
            {
                public const string end1_1_ogg = "historystory.seg/audio/simpletalkingvoice/end1_1.ogg";
                public const string end1_2_ogg = "historystory.seg/audio/simpletalkingvoice/end1_2.ogg";
                public const string end2_1_ogg = "historystory.seg/audio/simpletalkingvoice/end2_1.ogg";
                public const string end2_2_ogg = "historystory.seg/audio/simpletalkingvoice/end2_2.ogg";
                public const string end3_1_ogg = "historystory.seg/audio/simpletalkingvoice/end3_1.ogg";
                public const string end3_2_ogg = "historystory.seg/audio/simpletalkingvoice/end3_2.ogg";
                public const string start1_1_ogg = "historystory.seg/audio/simpletalkingvoice/start1_1.ogg";
                public const string start1_2_ogg = "historystory.seg/audio/simpletalkingvoice/start1_2.ogg";
                public const string start2_1_ogg = "historystory.seg/audio/simpletalkingvoice/start2_1.ogg";
                public const string start2_2_ogg = "historystory.seg/audio/simpletalkingvoice/start2_2.ogg";
                public const string start3_1_ogg = "historystory.seg/audio/simpletalkingvoice/start3_1.ogg";
                public const string start3_2_ogg = "historystory.seg/audio/simpletalkingvoice/start3_2.ogg";

                /// <summary>
                /// All six end clips come first, then all six start clips, so an entry's index is
                /// kind*6 + (group-1)*2 + (variant-1), with kind 0 for end and 1 for start. For
                /// example, start2_1 sits at 6 + 2 + 0 = 8.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "historystory.seg/audio/simpletalkingvoice/end1_1.ogg", 
                    "historystory.seg/audio/simpletalkingvoice/end1_2.ogg", 
                    "historystory.seg/audio/simpletalkingvoice/end2_1.ogg", 
                    "historystory.seg/audio/simpletalkingvoice/end2_2.ogg", 
                    "historystory.seg/audio/simpletalkingvoice/end3_1.ogg", 
                    "historystory.seg/audio/simpletalkingvoice/end3_2.ogg", 
                    "historystory.seg/audio/simpletalkingvoice/start1_1.ogg", 
                    "historystory.seg/audio/simpletalkingvoice/start1_2.ogg", 
                    "historystory.seg/audio/simpletalkingvoice/start2_1.ogg", 
                    "historystory.seg/audio/simpletalkingvoice/start2_2.ogg", 
                    "historystory.seg/audio/simpletalkingvoice/start3_1.ogg", 
                    "historystory.seg/audio/simpletalkingvoice/start3_2.ogg", 
                };
            }
            
            /// <summary>
            /// Fifty-two effect paths in one flat folder. Several share a stem and add a _2 to _5
            /// suffix, and the identifiers keep those suffixes.
            /// </summary>
            public static class sound
            {
                public const string hdty0000001_ogg = "historystory.seg/audio/sound/hdty0000001.ogg";
                public const string hdty0000002_ogg = "historystory.seg/audio/sound/hdty0000002.ogg";
                /// <summary>
                /// Only the _2 variant of this stem has a constant here; there is none for the bare
                /// name.
                /// </summary>
                public const string hdty0000003_2_ogg = "historystory.seg/audio/sound/hdty0000003_2.ogg";
                public const string hdty0000006_ogg = "historystory.seg/audio/sound/hdty0000006.ogg";
                public const string hdty0000007_ogg = "historystory.seg/audio/sound/hdty0000007.ogg";
                public const string hdty0000015_ogg = "historystory.seg/audio/sound/hdty0000015.ogg";
                public const string hdty0000016_2_ogg = "historystory.seg/audio/sound/hdty0000016_2.ogg";
                /// <summary>
                /// The _2 through _5 variants of one stem are declared as four separate constants
                /// next to each other, in suffix order.
                /// </summary>
                public const string hdty0000016_3_ogg = "historystory.seg/audio/sound/hdty0000016_3.ogg";
                public const string hdty0000016_4_ogg = "historystory.seg/audio/sound/hdty0000016_4.ogg";
                public const string hdty0000016_5_ogg = "historystory.seg/audio/sound/hdty0000016_5.ogg";
                public const string hdty0000017_ogg = "historystory.seg/audio/sound/hdty0000017.ogg";
                public const string hdty0000019_ogg = "historystory.seg/audio/sound/hdty0000019.ogg";
                public const string hdty01001_ogg = "historystory.seg/audio/sound/hdty01001.ogg";
                public const string hdty01002_ogg = "historystory.seg/audio/sound/hdty01002.ogg";
                public const string hdty02001_ogg = "historystory.seg/audio/sound/hdty02001.ogg";
                public const string hdty02002_ogg = "historystory.seg/audio/sound/hdty02002.ogg";
                public const string hdty02003_ogg = "historystory.seg/audio/sound/hdty02003.ogg";
                public const string hdty02004_ogg = "historystory.seg/audio/sound/hdty02004.ogg";
                public const string hdty03001_ogg = "historystory.seg/audio/sound/hdty03001.ogg";
                public const string hdty04001_ogg = "historystory.seg/audio/sound/hdty04001.ogg";
                public const string hdty05001_ogg = "historystory.seg/audio/sound/hdty05001.ogg";
                public const string hdty06001_ogg = "historystory.seg/audio/sound/hdty06001.ogg";
                public const string hdty06002_ogg = "historystory.seg/audio/sound/hdty06002.ogg";
                public const string hdty06003_ogg = "historystory.seg/audio/sound/hdty06003.ogg";
                public const string hdty06004_ogg = "historystory.seg/audio/sound/hdty06004.ogg";
                public const string hdty06005_ogg = "historystory.seg/audio/sound/hdty06005.ogg";
                public const string hdty06006_ogg = "historystory.seg/audio/sound/hdty06006.ogg";
                public const string hdty06007_ogg = "historystory.seg/audio/sound/hdty06007.ogg";
                public const string hdty06008_ogg = "historystory.seg/audio/sound/hdty06008.ogg";
                public const string hdty06009_ogg = "historystory.seg/audio/sound/hdty06009.ogg";
                public const string hdty07002_ogg = "historystory.seg/audio/sound/hdty07002.ogg";
                public const string hdty07003_ogg = "historystory.seg/audio/sound/hdty07003.ogg";
                public const string hdty08001_ogg = "historystory.seg/audio/sound/hdty08001.ogg";
                public const string hdty09001_ogg = "historystory.seg/audio/sound/hdty09001.ogg";
                public const string hdty09002_ogg = "historystory.seg/audio/sound/hdty09002.ogg";
                public const string hdty09003_ogg = "historystory.seg/audio/sound/hdty09003.ogg";
                public const string hdty09004_ogg = "historystory.seg/audio/sound/hdty09004.ogg";
                public const string hdty09005_ogg = "historystory.seg/audio/sound/hdty09005.ogg";
                public const string hdty10001_ogg = "historystory.seg/audio/sound/hdty10001.ogg";
                public const string hdty10002_ogg = "historystory.seg/audio/sound/hdty10002.ogg";
                public const string hdty10003_ogg = "historystory.seg/audio/sound/hdty10003.ogg";
                public const string hdty10004_ogg = "historystory.seg/audio/sound/hdty10004.ogg";
                public const string hdty10005_ogg = "historystory.seg/audio/sound/hdty10005.ogg";
                public const string hdty10006_ogg = "historystory.seg/audio/sound/hdty10006.ogg";
                public const string hdty10007_ogg = "historystory.seg/audio/sound/hdty10007.ogg";
                public const string hdty10008_ogg = "historystory.seg/audio/sound/hdty10008.ogg";
                public const string hzxlrs02003_ogg = "historystory.seg/audio/sound/hzxlrs02003.ogg";
                public const string hzxlrs02004_ogg = "historystory.seg/audio/sound/hzxlrs02004.ogg";
                public const string qy0104001_ogg = "historystory.seg/audio/sound/qy0104001.ogg";
                public const string sfxcgszb00006_ogg = "historystory.seg/audio/sound/sfxcgszb00006.ogg";
                public const string zcz0302001_ogg = "historystory.seg/audio/sound/zcz0302001.ogg";
                public const string zcz0302002_ogg = "historystory.seg/audio/sound/zcz0302002.ogg";

                /// <summary>
                /// Fifty-two entries in the same order as the constants: the hdty names in text
                /// order, then hzxlrs, qy, sfxcgszb and zcz. In text order the hdty0000 names come
                /// before hdty01001, because at the sixth character '0' sorts before '1'.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "historystory.seg/audio/sound/hdty0000001.ogg", 
                    "historystory.seg/audio/sound/hdty0000002.ogg", 
                    "historystory.seg/audio/sound/hdty0000003_2.ogg", 
                    "historystory.seg/audio/sound/hdty0000006.ogg", 
                    "historystory.seg/audio/sound/hdty0000007.ogg", 
                    "historystory.seg/audio/sound/hdty0000015.ogg", 
                    "historystory.seg/audio/sound/hdty0000016_2.ogg", 
                    "historystory.seg/audio/sound/hdty0000016_3.ogg", 
                    "historystory.seg/audio/sound/hdty0000016_4.ogg", 
                    "historystory.seg/audio/sound/hdty0000016_5.ogg", 
                    "historystory.seg/audio/sound/hdty0000017.ogg", 
                    "historystory.seg/audio/sound/hdty0000019.ogg", 
                    "historystory.seg/audio/sound/hdty01001.ogg", 
                    "historystory.seg/audio/sound/hdty01002.ogg", 
                    "historystory.seg/audio/sound/hdty02001.ogg", 
                    "historystory.seg/audio/sound/hdty02002.ogg", 
                    "historystory.seg/audio/sound/hdty02003.ogg", 
                    "historystory.seg/audio/sound/hdty02004.ogg", 
                    "historystory.seg/audio/sound/hdty03001.ogg", 
                    "historystory.seg/audio/sound/hdty04001.ogg", 
                    "historystory.seg/audio/sound/hdty05001.ogg", 
                    "historystory.seg/audio/sound/hdty06001.ogg", 
                    "historystory.seg/audio/sound/hdty06002.ogg", 
                    "historystory.seg/audio/sound/hdty06003.ogg", 
                    "historystory.seg/audio/sound/hdty06004.ogg", 
                    "historystory.seg/audio/sound/hdty06005.ogg", 
                    "historystory.seg/audio/sound/hdty06006.ogg", 
                    "historystory.seg/audio/sound/hdty06007.ogg", 
                    "historystory.seg/audio/sound/hdty06008.ogg", 
                    "historystory.seg/audio/sound/hdty06009.ogg", 
                    "historystory.seg/audio/sound/hdty07002.ogg", 
                    "historystory.seg/audio/sound/hdty07003.ogg", 
                    "historystory.seg/audio/sound/hdty08001.ogg", 
                    "historystory.seg/audio/sound/hdty09001.ogg", 
                    "historystory.seg/audio/sound/hdty09002.ogg", 
                    "historystory.seg/audio/sound/hdty09003.ogg", 
                    "historystory.seg/audio/sound/hdty09004.ogg", 
                    "historystory.seg/audio/sound/hdty09005.ogg", 
                    "historystory.seg/audio/sound/hdty10001.ogg", 
                    "historystory.seg/audio/sound/hdty10002.ogg", 
                    "historystory.seg/audio/sound/hdty10003.ogg", 
                    "historystory.seg/audio/sound/hdty10004.ogg", 
                    "historystory.seg/audio/sound/hdty10005.ogg", 
                    "historystory.seg/audio/sound/hdty10006.ogg", 
                    "historystory.seg/audio/sound/hdty10007.ogg", 
                    "historystory.seg/audio/sound/hdty10008.ogg", 
                    "historystory.seg/audio/sound/hzxlrs02003.ogg", 
                    "historystory.seg/audio/sound/hzxlrs02004.ogg", 
                    "historystory.seg/audio/sound/qy0104001.ogg", 
                    "historystory.seg/audio/sound/sfxcgszb00006.ogg", 
                    "historystory.seg/audio/sound/zcz0302001.ogg", 
                    "historystory.seg/audio/sound/zcz0302002.ogg", 
                };
            }
            
            /// <summary>
            /// Fifteen clips: ten whose names are v followed by digits, then five vkj ones.
            /// </summary>
            public static class voice
            {
                public const string v1035_ogg = "historystory.seg/audio/voice/v1035.ogg";
                public const string v1036_ogg = "historystory.seg/audio/voice/v1036.ogg";
                public const string v1038_ogg = "historystory.seg/audio/voice/v1038.ogg";
                public const string v1045_ogg = "historystory.seg/audio/voice/v1045.ogg";
                public const string v1046_ogg = "historystory.seg/audio/voice/v1046.ogg";
                public const string v1048_ogg = "historystory.seg/audio/voice/v1048.ogg";
                public const string v1053_ogg = "historystory.seg/audio/voice/v1053.ogg";
                public const string v1054_ogg = "historystory.seg/audio/voice/v1054.ogg";
                public const string v1056_ogg = "historystory.seg/audio/voice/v1056.ogg";
                public const string v1057_ogg = "historystory.seg/audio/voice/v1057.ogg";
                public const string vkj0134_ogg = "historystory.seg/audio/voice/vkj0134.ogg";
                public const string vkj0135_ogg = "historystory.seg/audio/voice/vkj0135.ogg";
                public const string vkj0136_ogg = "historystory.seg/audio/voice/vkj0136.ogg";
                public const string vkj0140_ogg = "historystory.seg/audio/voice/vkj0140.ogg";
                public const string vkj0141_ogg = "historystory.seg/audio/voice/vkj0141.ogg";

                /// <summary>
                /// Fifteen entries, matching the constants in order, with the vkj group last.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "historystory.seg/audio/voice/v1035.ogg", 
                    "historystory.seg/audio/voice/v1036.ogg", 
                    "historystory.seg/audio/voice/v1038.ogg", 
                    "historystory.seg/audio/voice/v1045.ogg", 
                    "historystory.seg/audio/voice/v1046.ogg", 
                    "historystory.seg/audio/voice/v1048.ogg", 
                    "historystory.seg/audio/voice/v1053.ogg", 
                    "historystory.seg/audio/voice/v1054.ogg", 
                    "historystory.seg/audio/voice/v1056.ogg", 
                    "historystory.seg/audio/voice/v1057.ogg", 
                    "historystory.seg/audio/voice/vkj0134.ogg", 
                    "historystory.seg/audio/voice/vkj0135.ogg", 
                    "historystory.seg/audio/voice/vkj0136.ogg", 
                    "historystory.seg/audio/voice/vkj0140.ogg", 
                    "historystory.seg/audio/voice/vkj0141.ogg", 
                };
            }
            
        }



        /// <summary>
        /// Holds only the load subfolder. Unlike the arcard table, no image sits directly at ui
        /// level here.
        /// </summary>
        public static class ui
        {
            /// <summary>
            /// Four images whose file names are non-ASCII. Their paths add a load level under ui.
            /// </summary>
            public static class load
            {
                public const string _da_cha_png = "historystory.seg/ui/load/打叉.png";
                public const string _da_gou_png = "historystory.seg/ui/load/打钩.png";
                public const string _zheng_que_ge_zi_png = "historystory.seg/ui/load/正确格子.png";
                public const string _cuo_wu_ge_zi_png = "historystory.seg/ui/load/错误格子.png";

                /// <summary>
                /// Four entries in the order of the constants above.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "historystory.seg/ui/load/打叉.png", 
                    "historystory.seg/ui/load/打钩.png", 
                    "historystory.seg/ui/load/正确格子.png", 
                    "historystory.seg/ui/load/错误格子.png", 
                };
            }
        }
        
        
    }
}
