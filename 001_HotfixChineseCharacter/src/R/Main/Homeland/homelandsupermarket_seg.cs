/*
 * Maps each asset file under the homelandsupermarket.seg folder to a path string, grouped in
 * nested static classes that follow the folder tree below that root: animation, material, prefab
 * and its subfolders, audio with bgm, sound and voice, ui, and a subfolder named like the root.
 * There are no methods and no mutable state apart from the arrays. A caller reads one constant to
 * name one asset, or reads a class's all array to get every path of that folder at once. Each path
 * is relative, begins with the folder root and keeps its file extension. The all arrays repeat the
 * literals instead of referring to the constants, so the two stay in step only when both are
 * edited.
 */
using UnityEngine;
using UnityEngine.Rendering;

#pragma warning disable CS1591

namespace Hotfix.ChineseCharacter.R.Main.Homeland
{
    /// <summary>
    /// Static holder, so it can't be instantiated. Besides its nested classes it declares only the
    /// scene path. A path of the form root/a/b/file is reached as homelandsupermarket_seg.a.b plus
    /// a member named from the file. Moving a file to another folder therefore means moving its
    /// constant to another class and changing every caller's qualified name.
    /// </summary>
    public static class homelandsupermarket_seg
    {
        /// <summary>
        /// The only path that lies directly under the root, and the only .unity file listed. No all
        /// array contains it, so a union of every array in this class still lacks this scene.
        /// </summary>
        public const string homelandsupermarket_unity = "homelandsupermarket.seg/homelandsupermarket.unity";
        /// <summary>
        /// Two clip paths whose file names use non-ASCII characters. The member names are ASCII and
        /// start with an underscore, but only the string has to match the stored path.
        /// </summary>
        public static class animation
        {
            /// <summary>
            /// Being const, this literal is copied into each place that uses it at compile time. A
            /// changed value reaches other assemblies only after they are rebuilt, unlike the all
            /// arrays, which are read at run time.
            /// </summary>
            public const string _gou_wu_che__chao_shi__dai_ji_anim = "homelandsupermarket.seg/animation/购物车_超市_待机.anim";
            public const string _gou_wu_che__chao_shi__yi_dong_anim = "homelandsupermarket.seg/animation/购物车_超市_移动.anim";
            /// <summary>
            /// Holds the two paths above in declaration order. static readonly fixes only the
            /// field's reference. Any code holding the array can still reassign an element, and
            /// every later reader sees that write, because the class's static initialization
            /// creates a single shared instance.
            /// </summary>
            public static readonly string[] all = { "homelandsupermarket.seg/animation/购物车_超市_待机.anim", "homelandsupermarket.seg/animation/购物车_超市_移动.anim" };
        }
        /// <summary>
        /// Four .mat paths, declared in alphabetical order of file name: candy, drink, tag,
        /// vegetable.
        /// </summary>
        public static class material
        {
            public const string candyunlockmat_mat = "homelandsupermarket.seg/material/candyunlockmat.mat";
            public const string drinkunlockmat_mat = "homelandsupermarket.seg/material/drinkunlockmat.mat";
            public const string tagmat_mat = "homelandsupermarket.seg/material/tagmat.mat";
            public const string vegetableunlockmat_mat = "homelandsupermarket.seg/material/vegetableunlockmat.mat";
            /// <summary>
            /// Four entries in the same order as the constants, so an index matches the declaration
            /// position. Index 2 is tagmat_mat's path. Changing a constant above does not change
            /// this copy.
            /// </summary>
            public static readonly string[] all = { "homelandsupermarket.seg/material/candyunlockmat.mat", "homelandsupermarket.seg/material/drinkunlockmat.mat", "homelandsupermarket.seg/material/tagmat.mat", "homelandsupermarket.seg/material/vegetableunlockmat.mat" };
        }
        /// <summary>
        /// Holds the ten files that lie directly in the prefab folder, plus one nested class per
        /// subfolder. Four of its entries are .asset files, and each shares a base name with a
        /// .prefab entry. wheelbarrowtypeone has only the .prefab.
        /// </summary>
        public static class prefab
        {
            public const string ui_frm_hlsupermarketuicontainer_prefab = "homelandsupermarket.seg/prefab/ui_frm_hlsupermarketuicontainer.prefab";
            /// <summary>
            /// The .asset and .prefab with one base name are separate constants whose member names
            /// differ only in the _asset or _prefab suffix. Choosing the wrong suffix yields a path
            /// to the other file type.
            /// </summary>
            public const string wheelbarrowandsprite_asset = "homelandsupermarket.seg/prefab/wheelbarrowandsprite.asset";
            public const string wheelbarrowandsprite_prefab = "homelandsupermarket.seg/prefab/wheelbarrowandsprite.prefab";
            public const string wheelbarrowtypefour_asset = "homelandsupermarket.seg/prefab/wheelbarrowtypefour.asset";
            public const string wheelbarrowtypefour_prefab = "homelandsupermarket.seg/prefab/wheelbarrowtypefour.prefab";
            /// <summary>
            /// The only wheelbarrow base name here without a matching .asset constant.
            /// </summary>
            public const string wheelbarrowtypeone_prefab = "homelandsupermarket.seg/prefab/wheelbarrowtypeone.prefab";
            public const string wheelbarrowtypethree_asset = "homelandsupermarket.seg/prefab/wheelbarrowtypethree.asset";
            public const string wheelbarrowtypethree_prefab = "homelandsupermarket.seg/prefab/wheelbarrowtypethree.prefab";
            public const string wheelbarrowtypetwo_asset = "homelandsupermarket.seg/prefab/wheelbarrowtypetwo.asset";
            public const string wheelbarrowtypetwo_prefab = "homelandsupermarket.seg/prefab/wheelbarrowtypetwo.prefab";
            /// <summary>
            /// Ten paths, all from the prefab folder itself. The paths of mission, vegetable,
            /// _mo_kuai, cashier and simpleprefab are absent, so this is not a recursive listing.
            /// Order matches the constants: index 0 is the ui_frm prefab, indexes 1 and 2 are the
            /// wheelbarrowandsprite pair, and index 5 is wheelbarrowtypeone_prefab.
            /// </summary>
            public static readonly string[] all = { "homelandsupermarket.seg/prefab/ui_frm_hlsupermarketuicontainer.prefab", "homelandsupermarket.seg/prefab/wheelbarrowandsprite.asset", "homelandsupermarket.seg/prefab/wheelbarrowandsprite.prefab", "homelandsupermarket.seg/prefab/wheelbarrowtypefour.asset", "homelandsupermarket.seg/prefab/wheelbarrowtypefour.prefab", "homelandsupermarket.seg/prefab/wheelbarrowtypeone.prefab", "homelandsupermarket.seg/prefab/wheelbarrowtypethree.asset", "homelandsupermarket.seg/prefab/wheelbarrowtypethree.prefab", "homelandsupermarket.seg/prefab/wheelbarrowtypetwo.asset", "homelandsupermarket.seg/prefab/wheelbarrowtypetwo.prefab" };
            /// <summary>
            /// Shares its name with ui.mission, and only the enclosing class tells the two apart.
            /// Importing both prefab and ui with using static makes a bare mission ambiguous, which
            /// the compiler rejects.
            /// </summary>
            public static class mission
            {
                /// <summary>
                /// Three floatingframe prefabs come first, followed by a .asset and .prefab pair
                /// named after the folder.
                /// </summary>
                public const string floatingframe_car_prefab = "homelandsupermarket.seg/prefab/mission/floatingframe_car.prefab";
                public const string floatingframe_cashier_prefab = "homelandsupermarket.seg/prefab/mission/floatingframe_cashier.prefab";
                public const string floatingframe_shop_prefab = "homelandsupermarket.seg/prefab/mission/floatingframe_shop.prefab";
                /// <summary>
                /// mission_asset and mission_prefab share a base name, like the wheelbarrow pairs
                /// in the parent folder.
                /// </summary>
                public const string mission_asset = "homelandsupermarket.seg/prefab/mission/mission.asset";
                public const string mission_prefab = "homelandsupermarket.seg/prefab/mission/mission.prefab";
                /// <summary>
                /// Five entries: the three floatingframe prefabs, then the mission .asset and
                /// .prefab, in the order of the constants.
                /// </summary>
                public static readonly string[] all = {"homelandsupermarket.seg/prefab/mission/floatingframe_car.prefab", "homelandsupermarket.seg/prefab/mission/floatingframe_cashier.prefab", "homelandsupermarket.seg/prefab/mission/floatingframe_shop.prefab", "homelandsupermarket.seg/prefab/mission/mission.asset", "homelandsupermarket.seg/prefab/mission/mission.prefab" };
            }
            /// <summary>
            /// Two bag prefabs, listed as separate files.
            /// </summary>
            public static class vegetable
            {
                public const string closebag_prefab = "homelandsupermarket.seg/prefab/vegetable/closebag.prefab";
                public const string openbag_prefab = "homelandsupermarket.seg/prefab/vegetable/openbag.prefab";
                /// <summary>
                /// Two entries, closebag first, so index 0 gives closebag and index 1 gives
                /// openbag.
                /// </summary>
                public static readonly string[] all = { "homelandsupermarket.seg/prefab/vegetable/closebag.prefab", "homelandsupermarket.seg/prefab/vegetable/openbag.prefab" };
            }
            /// <summary>
            /// The folder segment and file names here are non-ASCII, while the member names use
            /// only ASCII and start with an underscore. The string, not the member name, is what
            /// must match the stored path.
            /// </summary>
            public static class _mo_kuai
            {
                public const string _leng_xian_qu_prefab = "homelandsupermarket.seg/prefab/模块/冷鲜区.prefab";
                public const string _hu_wai_qu_prefab = "homelandsupermarket.seg/prefab/模块/户外区.prefab";
                /// <summary>
                /// One of two .asset files in this folder. Each is paired with a .prefab of the
                /// same base name, the other pair being _ling_shi_qu.
                /// </summary>
                public const string _shou_yin_qu_asset = "homelandsupermarket.seg/prefab/模块/收银区.asset";
                public const string _shou_yin_qu_prefab = "homelandsupermarket.seg/prefab/模块/收银区.prefab";
                public const string _guo_shu_qu_prefab = "homelandsupermarket.seg/prefab/模块/果蔬区.prefab";
                public const string _wan_ju_qu_prefab = "homelandsupermarket.seg/prefab/模块/玩具区.prefab";
                public const string _ling_shi_qu_asset = "homelandsupermarket.seg/prefab/模块/零食区.asset";
                public const string _ling_shi_qu_prefab = "homelandsupermarket.seg/prefab/模块/零食区.prefab";
                /// <summary>
                /// Eight entries in the constants' order. Indexes 2 and 3 are the first .asset and
                /// .prefab pair, and indexes 6 and 7 are the second.
                /// </summary>
                public static readonly string[] all = { "homelandsupermarket.seg/prefab/模块/冷鲜区.prefab", "homelandsupermarket.seg/prefab/模块/户外区.prefab", "homelandsupermarket.seg/prefab/模块/收银区.asset", "homelandsupermarket.seg/prefab/模块/收银区.prefab", "homelandsupermarket.seg/prefab/模块/果蔬区.prefab", "homelandsupermarket.seg/prefab/模块/玩具区.prefab", "homelandsupermarket.seg/prefab/模块/零食区.asset", "homelandsupermarket.seg/prefab/模块/零食区.prefab" };
            }
            /// <summary>
            /// One constant and no all array, so not every folder class offers all. The same holds
            /// for simpleprefab, voice, ui.cashier and the nested homelandsupermarket class. The
            /// name cashier also appears under ui, where it holds a .png path.
            /// </summary>
            public static class cashier
            {
                public const string shoppingbag_prefab = "homelandsupermarket.seg/prefab/cashier/shoppingbag.prefab";
            }
            /// <summary>
            /// Single prefab with a non-ASCII file name and no all array.
            /// </summary>
            public static class simpleprefab
            {
                public const string _biao_qian_prefab = "homelandsupermarket.seg/prefab/simpleprefab/标签.prefab";
            }
        }
        /// <summary>
        /// Declares no constants of its own; its three subfolders hold the paths. Of those, only
        /// bgm and sound offer an all array.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Two .ogg paths under audio/bgm.
            /// </summary>
            public static class bgm
            {
                public const string bgmcgjld07001_ogg = "homelandsupermarket.seg/audio/bgm/bgmcgjld07001.ogg";
                public const string bgmcgjld07002_ogg = "homelandsupermarket.seg/audio/bgm/bgmcgjld07002.ogg";
                /// <summary>
                /// Two entries, 07001 then 07002, in the constants' order.
                /// </summary>
                public static readonly string[] all = { "homelandsupermarket.seg/audio/bgm/bgmcgjld07001.ogg", "homelandsupermarket.seg/audio/bgm/bgmcgjld07002.ogg" };
            }
            /// <summary>
            /// Twelve .ogg paths. The numbers in the names skip values, with no 07002 or 07006
            /// entry, so the constants can't be recovered by counting from 07001. Each path is
            /// spelled out in full.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// Member names here are the file name with the dot turned into an underscore, so
                /// sfxcgjld07001.ogg becomes sfxcgjld07001_ogg.
                /// </summary>
                public const string sfxcgjld07001_ogg = "homelandsupermarket.seg/audio/sound/sfxcgjld07001.ogg";
                public const string sfxcgjld07003_ogg = "homelandsupermarket.seg/audio/sound/sfxcgjld07003.ogg";
                public const string sfxcgjld07004_ogg = "homelandsupermarket.seg/audio/sound/sfxcgjld07004.ogg";
                public const string sfxcgjld07005_ogg = "homelandsupermarket.seg/audio/sound/sfxcgjld07005.ogg";
                public const string sfxcgjld07007_ogg = "homelandsupermarket.seg/audio/sound/sfxcgjld07007.ogg";
                public const string sfxcgjld07008_ogg = "homelandsupermarket.seg/audio/sound/sfxcgjld07008.ogg";
                public const string sfxcgjld07009_ogg = "homelandsupermarket.seg/audio/sound/sfxcgjld07009.ogg";
                public const string sfxcgjld07010_ogg = "homelandsupermarket.seg/audio/sound/sfxcgjld07010.ogg";
                public const string sfxcgjld07011_ogg = "homelandsupermarket.seg/audio/sound/sfxcgjld07011.ogg";
                public const string sfxcgjld07012_ogg = "homelandsupermarket.seg/audio/sound/sfxcgjld07012.ogg";
                public const string sfxcgjld07013_ogg = "homelandsupermarket.seg/audio/sound/sfxcgjld07013.ogg";
                public const string sfxcgjld07014_ogg = "homelandsupermarket.seg/audio/sound/sfxcgjld07014.ogg";
                /// <summary>
                /// Twelve entries in the constants' order. Index 1 holds the 07003 file, because
                /// 07002 has no entry; index 11 holds 07014.
                /// </summary>
                public static readonly string[] all = { "homelandsupermarket.seg/audio/sound/sfxcgjld07001.ogg", "homelandsupermarket.seg/audio/sound/sfxcgjld07003.ogg", "homelandsupermarket.seg/audio/sound/sfxcgjld07004.ogg", "homelandsupermarket.seg/audio/sound/sfxcgjld07005.ogg", "homelandsupermarket.seg/audio/sound/sfxcgjld07007.ogg", "homelandsupermarket.seg/audio/sound/sfxcgjld07008.ogg", "homelandsupermarket.seg/audio/sound/sfxcgjld07009.ogg", "homelandsupermarket.seg/audio/sound/sfxcgjld07010.ogg", "homelandsupermarket.seg/audio/sound/sfxcgjld07011.ogg", "homelandsupermarket.seg/audio/sound/sfxcgjld07012.ogg", "homelandsupermarket.seg/audio/sound/sfxcgjld07013.ogg", "homelandsupermarket.seg/audio/sound/sfxcgjld07014.ogg" };
            }
            /// <summary>
            /// The largest group, with 135 constants running from vjld07001 to vjld07137. There is
            /// no 07096 or 07097. Unlike bgm and sound it has no all array, so code needing every
            /// voice path must list these constants itself.
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// Each member is the file name with the dot replaced by an underscore, so
                /// vjld07001.ogg becomes vjld07001_ogg. The same rule holds for every file in this
                /// class.
                /// </summary>
                public const string vjld07001_ogg = "homelandsupermarket.seg/audio/voice/vjld07001.ogg";
                public const string vjld07002_ogg = "homelandsupermarket.seg/audio/voice/vjld07002.ogg";
                public const string vjld07003_ogg = "homelandsupermarket.seg/audio/voice/vjld07003.ogg";
                public const string vjld07004_ogg = "homelandsupermarket.seg/audio/voice/vjld07004.ogg";
                public const string vjld07005_ogg = "homelandsupermarket.seg/audio/voice/vjld07005.ogg";
                public const string vjld07006_ogg = "homelandsupermarket.seg/audio/voice/vjld07006.ogg";
                public const string vjld07007_ogg = "homelandsupermarket.seg/audio/voice/vjld07007.ogg";
                public const string vjld07008_ogg = "homelandsupermarket.seg/audio/voice/vjld07008.ogg";
                public const string vjld07009_ogg = "homelandsupermarket.seg/audio/voice/vjld07009.ogg";
                public const string vjld07010_ogg = "homelandsupermarket.seg/audio/voice/vjld07010.ogg";
                public const string vjld07011_ogg = "homelandsupermarket.seg/audio/voice/vjld07011.ogg";
                public const string vjld07012_ogg = "homelandsupermarket.seg/audio/voice/vjld07012.ogg";
                public const string vjld07013_ogg = "homelandsupermarket.seg/audio/voice/vjld07013.ogg";
                public const string vjld07014_ogg = "homelandsupermarket.seg/audio/voice/vjld07014.ogg";
                public const string vjld07015_ogg = "homelandsupermarket.seg/audio/voice/vjld07015.ogg";
                public const string vjld07016_ogg = "homelandsupermarket.seg/audio/voice/vjld07016.ogg";
                public const string vjld07017_ogg = "homelandsupermarket.seg/audio/voice/vjld07017.ogg";
                public const string vjld07018_ogg = "homelandsupermarket.seg/audio/voice/vjld07018.ogg";
                public const string vjld07019_ogg = "homelandsupermarket.seg/audio/voice/vjld07019.ogg";
                public const string vjld07020_ogg = "homelandsupermarket.seg/audio/voice/vjld07020.ogg";
                public const string vjld07021_ogg = "homelandsupermarket.seg/audio/voice/vjld07021.ogg";
                public const string vjld07022_ogg = "homelandsupermarket.seg/audio/voice/vjld07022.ogg";
                public const string vjld07023_ogg = "homelandsupermarket.seg/audio/voice/vjld07023.ogg";
                public const string vjld07024_ogg = "homelandsupermarket.seg/audio/voice/vjld07024.ogg";
                public const string vjld07025_ogg = "homelandsupermarket.seg/audio/voice/vjld07025.ogg";
                public const string vjld07026_ogg = "homelandsupermarket.seg/audio/voice/vjld07026.ogg";
                public const string vjld07027_ogg = "homelandsupermarket.seg/audio/voice/vjld07027.ogg";
                public const string vjld07028_ogg = "homelandsupermarket.seg/audio/voice/vjld07028.ogg";
                public const string vjld07029_ogg = "homelandsupermarket.seg/audio/voice/vjld07029.ogg";
                public const string vjld07030_ogg = "homelandsupermarket.seg/audio/voice/vjld07030.ogg";
                public const string vjld07031_ogg = "homelandsupermarket.seg/audio/voice/vjld07031.ogg";
                public const string vjld07032_ogg = "homelandsupermarket.seg/audio/voice/vjld07032.ogg";
                public const string vjld07033_ogg = "homelandsupermarket.seg/audio/voice/vjld07033.ogg";
                public const string vjld07034_ogg = "homelandsupermarket.seg/audio/voice/vjld07034.ogg";
                public const string vjld07035_ogg = "homelandsupermarket.seg/audio/voice/vjld07035.ogg";
                public const string vjld07036_ogg = "homelandsupermarket.seg/audio/voice/vjld07036.ogg";
                public const string vjld07037_ogg = "homelandsupermarket.seg/audio/voice/vjld07037.ogg";
                public const string vjld07038_ogg = "homelandsupermarket.seg/audio/voice/vjld07038.ogg";
                public const string vjld07039_ogg = "homelandsupermarket.seg/audio/voice/vjld07039.ogg";
                public const string vjld07040_ogg = "homelandsupermarket.seg/audio/voice/vjld07040.ogg";
                public const string vjld07041_ogg = "homelandsupermarket.seg/audio/voice/vjld07041.ogg";
                public const string vjld07042_ogg = "homelandsupermarket.seg/audio/voice/vjld07042.ogg";
                public const string vjld07043_ogg = "homelandsupermarket.seg/audio/voice/vjld07043.ogg";
                public const string vjld07044_ogg = "homelandsupermarket.seg/audio/voice/vjld07044.ogg";
                public const string vjld07045_ogg = "homelandsupermarket.seg/audio/voice/vjld07045.ogg";
                public const string vjld07046_ogg = "homelandsupermarket.seg/audio/voice/vjld07046.ogg";
                public const string vjld07047_ogg = "homelandsupermarket.seg/audio/voice/vjld07047.ogg";
                public const string vjld07048_ogg = "homelandsupermarket.seg/audio/voice/vjld07048.ogg";
                public const string vjld07049_ogg = "homelandsupermarket.seg/audio/voice/vjld07049.ogg";
                public const string vjld07050_ogg = "homelandsupermarket.seg/audio/voice/vjld07050.ogg";
                public const string vjld07051_ogg = "homelandsupermarket.seg/audio/voice/vjld07051.ogg";
                public const string vjld07052_ogg = "homelandsupermarket.seg/audio/voice/vjld07052.ogg";
                public const string vjld07053_ogg = "homelandsupermarket.seg/audio/voice/vjld07053.ogg";
                public const string vjld07054_ogg = "homelandsupermarket.seg/audio/voice/vjld07054.ogg";
                public const string vjld07055_ogg = "homelandsupermarket.seg/audio/voice/vjld07055.ogg";
                public const string vjld07056_ogg = "homelandsupermarket.seg/audio/voice/vjld07056.ogg";
                public const string vjld07057_ogg = "homelandsupermarket.seg/audio/voice/vjld07057.ogg";
                public const string vjld07058_ogg = "homelandsupermarket.seg/audio/voice/vjld07058.ogg";
                public const string vjld07059_ogg = "homelandsupermarket.seg/audio/voice/vjld07059.ogg";
                public const string vjld07060_ogg = "homelandsupermarket.seg/audio/voice/vjld07060.ogg";
                public const string vjld07061_ogg = "homelandsupermarket.seg/audio/voice/vjld07061.ogg";
                public const string vjld07062_ogg = "homelandsupermarket.seg/audio/voice/vjld07062.ogg";
                public const string vjld07063_ogg = "homelandsupermarket.seg/audio/voice/vjld07063.ogg";
                public const string vjld07064_ogg = "homelandsupermarket.seg/audio/voice/vjld07064.ogg";
                public const string vjld07065_ogg = "homelandsupermarket.seg/audio/voice/vjld07065.ogg";
                public const string vjld07066_ogg = "homelandsupermarket.seg/audio/voice/vjld07066.ogg";
                public const string vjld07067_ogg = "homelandsupermarket.seg/audio/voice/vjld07067.ogg";
                public const string vjld07068_ogg = "homelandsupermarket.seg/audio/voice/vjld07068.ogg";
                public const string vjld07069_ogg = "homelandsupermarket.seg/audio/voice/vjld07069.ogg";
                public const string vjld07070_ogg = "homelandsupermarket.seg/audio/voice/vjld07070.ogg";
                public const string vjld07071_ogg = "homelandsupermarket.seg/audio/voice/vjld07071.ogg";
                public const string vjld07072_ogg = "homelandsupermarket.seg/audio/voice/vjld07072.ogg";
                public const string vjld07073_ogg = "homelandsupermarket.seg/audio/voice/vjld07073.ogg";
                public const string vjld07074_ogg = "homelandsupermarket.seg/audio/voice/vjld07074.ogg";
                public const string vjld07075_ogg = "homelandsupermarket.seg/audio/voice/vjld07075.ogg";
                public const string vjld07076_ogg = "homelandsupermarket.seg/audio/voice/vjld07076.ogg";
                public const string vjld07077_ogg = "homelandsupermarket.seg/audio/voice/vjld07077.ogg";
                public const string vjld07078_ogg = "homelandsupermarket.seg/audio/voice/vjld07078.ogg";
                public const string vjld07079_ogg = "homelandsupermarket.seg/audio/voice/vjld07079.ogg";
                public const string vjld07080_ogg = "homelandsupermarket.seg/audio/voice/vjld07080.ogg";
                public const string vjld07081_ogg = "homelandsupermarket.seg/audio/voice/vjld07081.ogg";
                public const string vjld07082_ogg = "homelandsupermarket.seg/audio/voice/vjld07082.ogg";
                public const string vjld07083_ogg = "homelandsupermarket.seg/audio/voice/vjld07083.ogg";
                public const string vjld07084_ogg = "homelandsupermarket.seg/audio/voice/vjld07084.ogg";
                public const string vjld07085_ogg = "homelandsupermarket.seg/audio/voice/vjld07085.ogg";
                public const string vjld07086_ogg = "homelandsupermarket.seg/audio/voice/vjld07086.ogg";
                public const string vjld07087_ogg = "homelandsupermarket.seg/audio/voice/vjld07087.ogg";
                public const string vjld07088_ogg = "homelandsupermarket.seg/audio/voice/vjld07088.ogg";
                public const string vjld07089_ogg = "homelandsupermarket.seg/audio/voice/vjld07089.ogg";
                public const string vjld07090_ogg = "homelandsupermarket.seg/audio/voice/vjld07090.ogg";
                public const string vjld07091_ogg = "homelandsupermarket.seg/audio/voice/vjld07091.ogg";
                public const string vjld07092_ogg = "homelandsupermarket.seg/audio/voice/vjld07092.ogg";
                public const string vjld07093_ogg = "homelandsupermarket.seg/audio/voice/vjld07093.ogg";
                public const string vjld07094_ogg = "homelandsupermarket.seg/audio/voice/vjld07094.ogg";
                public const string vjld07095_ogg = "homelandsupermarket.seg/audio/voice/vjld07095.ogg";
                /// <summary>
                /// Follows vjld07095_ogg directly. Nothing named vjld07096_ogg or vjld07097_ogg is
                /// declared, so a reference to either fails to compile, and a numeric loop from
                /// 07001 to 07137 produces two paths that have no constant here.
                /// </summary>
                public const string vjld07098_ogg = "homelandsupermarket.seg/audio/voice/vjld07098.ogg";
                public const string vjld07099_ogg = "homelandsupermarket.seg/audio/voice/vjld07099.ogg";
                public const string vjld07100_ogg = "homelandsupermarket.seg/audio/voice/vjld07100.ogg";
                public const string vjld07101_ogg = "homelandsupermarket.seg/audio/voice/vjld07101.ogg";
                public const string vjld07102_ogg = "homelandsupermarket.seg/audio/voice/vjld07102.ogg";
                public const string vjld07103_ogg = "homelandsupermarket.seg/audio/voice/vjld07103.ogg";
                public const string vjld07104_ogg = "homelandsupermarket.seg/audio/voice/vjld07104.ogg";
                public const string vjld07105_ogg = "homelandsupermarket.seg/audio/voice/vjld07105.ogg";
                public const string vjld07106_ogg = "homelandsupermarket.seg/audio/voice/vjld07106.ogg";
                public const string vjld07107_ogg = "homelandsupermarket.seg/audio/voice/vjld07107.ogg";
                public const string vjld07108_ogg = "homelandsupermarket.seg/audio/voice/vjld07108.ogg";
                public const string vjld07109_ogg = "homelandsupermarket.seg/audio/voice/vjld07109.ogg";
                public const string vjld07110_ogg = "homelandsupermarket.seg/audio/voice/vjld07110.ogg";
                public const string vjld07111_ogg = "homelandsupermarket.seg/audio/voice/vjld07111.ogg";
                public const string vjld07112_ogg = "homelandsupermarket.seg/audio/voice/vjld07112.ogg";
                public const string vjld07113_ogg = "homelandsupermarket.seg/audio/voice/vjld07113.ogg";
                public const string vjld07114_ogg = "homelandsupermarket.seg/audio/voice/vjld07114.ogg";
                public const string vjld07115_ogg = "homelandsupermarket.seg/audio/voice/vjld07115.ogg";
                public const string vjld07116_ogg = "homelandsupermarket.seg/audio/voice/vjld07116.ogg";
                public const string vjld07117_ogg = "homelandsupermarket.seg/audio/voice/vjld07117.ogg";
                public const string vjld07118_ogg = "homelandsupermarket.seg/audio/voice/vjld07118.ogg";
                public const string vjld07119_ogg = "homelandsupermarket.seg/audio/voice/vjld07119.ogg";
                public const string vjld07120_ogg = "homelandsupermarket.seg/audio/voice/vjld07120.ogg";
                public const string vjld07121_ogg = "homelandsupermarket.seg/audio/voice/vjld07121.ogg";
                public const string vjld07122_ogg = "homelandsupermarket.seg/audio/voice/vjld07122.ogg";
                public const string vjld07123_ogg = "homelandsupermarket.seg/audio/voice/vjld07123.ogg";
                public const string vjld07124_ogg = "homelandsupermarket.seg/audio/voice/vjld07124.ogg";
                public const string vjld07125_ogg = "homelandsupermarket.seg/audio/voice/vjld07125.ogg";
                public const string vjld07126_ogg = "homelandsupermarket.seg/audio/voice/vjld07126.ogg";
                public const string vjld07127_ogg = "homelandsupermarket.seg/audio/voice/vjld07127.ogg";
                public const string vjld07128_ogg = "homelandsupermarket.seg/audio/voice/vjld07128.ogg";
                public const string vjld07129_ogg = "homelandsupermarket.seg/audio/voice/vjld07129.ogg";
                public const string vjld07130_ogg = "homelandsupermarket.seg/audio/voice/vjld07130.ogg";
                public const string vjld07131_ogg = "homelandsupermarket.seg/audio/voice/vjld07131.ogg";
                public const string vjld07132_ogg = "homelandsupermarket.seg/audio/voice/vjld07132.ogg";
                public const string vjld07133_ogg = "homelandsupermarket.seg/audio/voice/vjld07133.ogg";
                public const string vjld07134_ogg = "homelandsupermarket.seg/audio/voice/vjld07134.ogg";
                public const string vjld07135_ogg = "homelandsupermarket.seg/audio/voice/vjld07135.ogg";
                public const string vjld07136_ogg = "homelandsupermarket.seg/audio/voice/vjld07136.ogg";
                /// <summary>
                /// Last voice constant, at the top of the 07001 to 07137 range. With no array in
                /// this class, adding a voice file means adding a constant only.
                /// </summary>
                public const string vjld07137_ogg = "homelandsupermarket.seg/audio/voice/vjld07137.ogg";
            }
        }
        /// <summary>
        /// Holds image paths under ui, split into mission and cashier. Both names also appear under
        /// prefab, so the enclosing class is what selects the folder.
        /// </summary>
        public static class ui
        {
            /// <summary>
            /// Three .png paths whose file names end in 02, 03 and 04.
            /// </summary>
            public static class mission
            {
                /// <summary>
                /// Member names begin with an underscore and stand in for the non-ASCII parts of
                /// the path, while the png extension stays readable as _png.
                /// </summary>
                public const string _chao_shi__da_ti__gou_wu_che_02_png = "homelandsupermarket.seg/ui/mission/超市_答题_购物车_02.png";
                public const string _chao_shi__da_ti__gou_wu_che_03_png = "homelandsupermarket.seg/ui/mission/超市_答题_购物车_03.png";
                public const string _chao_shi__da_ti__gou_wu_che_04_png = "homelandsupermarket.seg/ui/mission/超市_答题_购物车_04.png";
                /// <summary>
                /// Three entries with suffixes 02, 03 and 04 in that order, so index i holds the
                /// file with suffix i + 2. Index 0 is the 02 image.
                /// </summary>
                public static readonly string[] all = { "homelandsupermarket.seg/ui/mission/超市_答题_购物车_02.png", "homelandsupermarket.seg/ui/mission/超市_答题_购物车_03.png", "homelandsupermarket.seg/ui/mission/超市_答题_购物车_04.png" };
            }
            /// <summary>
            /// One .png path and no all array.
            /// </summary>
            public static class cashier
            {
                /// <summary>
                /// The path keeps its non-ASCII file name. The same string, written in this class,
                /// is the only place it appears.
                /// </summary>
                public const string _shou_yin_tu_biao_png = "homelandsupermarket.seg/ui/cashier/收银图标.png";
            }
        }
        /// <summary>
        /// Named like the folder root, but it maps the subfolder
        /// homelandsupermarket.seg/homelandsupermarket and not the root itself. The root's one
        /// entry is homelandsupermarket_unity in the outer class.
        /// </summary>
        public static class homelandsupermarket
        {
            /// <summary>
            /// The only path in this subfolder. The member name uses only letters, digits and
            /// underscores, while the path keeps a hyphen and non-ASCII characters, so the name
            /// can't be turned back into the path by a rule. The string is what must match the
            /// stored file.
            /// </summary>
            public const string navmesh__han_zi_zhu_ban_ben__jing_ling_dao__chao_shi__xing_zou_qu_yu_asset = "homelandsupermarket.seg/homelandsupermarket/navmesh-汉字主版本_精灵岛_超市_行走区域.asset";
        }
    }
}
