/*
 * Maps asset paths inside the homelandcakesprite.seg segment to string constants, so callers write
 * a member such as homelandcakesprite_seg.prefab.hlcakeoptionbar_prefab instead of typing a
 * literal. The constants are grouped by folder into nested static classes. Every path is relative
 * and starts with the segment root, and one .unity path sits directly on the outer class. The
 * prefab, texture, ui, audio.sound and audio.voice groups also expose an all array that repeats
 * their constants in the same order, for code that handles a whole folder at once. The bgm and
 * animator groups and the .unity path are in no array, and nothing here loads an asset.
 */
namespace Hotfix.ChineseCharacter.R.Main.Homeland
{
    /// <summary>
    /// 块名字段类型
    /// </summary>
    public static class homelandcakesprite_seg
    {
        /// <summary>
        /// AB包名
        /// </summary>
        public const string homelandcakesprite_unity = "homelandcakesprite.seg/homelandcakesprite.unity";

        /// <summary>
        /// Holds the 41 paths of the prefab folder: eight with ASCII file names, eighteen in one
        /// series numbered 01 to 18, and fifteen in a series of five numbers by three variants. The
        /// members are const, so the compiler copies each string into every calling assembly, and a
        /// changed path reaches callers only after they are rebuilt. The all array is a separate
        /// literal list and is not built from the constants. Adding, renaming or removing a prefab
        /// therefore means editing both the constant and its array entry, in the same position, or
        /// the two will disagree.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/guideuitool.prefab
            /// </summary>
            public const string guideuitool_prefab = "homelandcakesprite.seg/prefab/guideuitool.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/hlcakeoptionbar.prefab
            /// </summary>
            public const string hlcakeoptionbar_prefab = "homelandcakesprite.seg/prefab/hlcakeoptionbar.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/hlcakeoptionitem.prefab
            /// </summary>
            public const string hlcakeoptionitem_prefab = "homelandcakesprite.seg/prefab/hlcakeoptionitem.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/hlcakesceneitem.prefab
            /// </summary>
            public const string hlcakesceneitem_prefab = "homelandcakesprite.seg/prefab/hlcakesceneitem.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/hlcakespriteheartbar.prefab
            /// </summary>
            public const string hlcakespriteheartbar_prefab = "homelandcakesprite.seg/prefab/hlcakespriteheartbar.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/hlcakespritewanbase.prefab
            /// </summary>
            public const string hlcakespritewanbase_prefab = "homelandcakesprite.seg/prefab/hlcakespritewanbase.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/hlcakestickbase.prefab
            /// </summary>
            public const string hlcakestickbase_prefab = "homelandcakesprite.seg/prefab/hlcakestickbase.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/ui_wnd_oneflowersettlement.prefab
            /// </summary>
            public const string ui_wnd_oneflowersettlement_prefab = "homelandcakesprite.seg/prefab/ui_wnd_oneflowersettlement.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子01.prefab
            /// </summary>
            public const string _gun_zi01_prefab = "homelandcakesprite.seg/prefab/棍子01.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子02.prefab
            /// </summary>
            public const string _gun_zi02_prefab = "homelandcakesprite.seg/prefab/棍子02.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子03.prefab
            /// </summary>
            public const string _gun_zi03_prefab = "homelandcakesprite.seg/prefab/棍子03.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子04.prefab
            /// </summary>
            public const string _gun_zi04_prefab = "homelandcakesprite.seg/prefab/棍子04.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子05.prefab
            /// </summary>
            public const string _gun_zi05_prefab = "homelandcakesprite.seg/prefab/棍子05.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子06.prefab
            /// </summary>
            public const string _gun_zi06_prefab = "homelandcakesprite.seg/prefab/棍子06.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子07.prefab
            /// </summary>
            public const string _gun_zi07_prefab = "homelandcakesprite.seg/prefab/棍子07.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子08.prefab
            /// </summary>
            public const string _gun_zi08_prefab = "homelandcakesprite.seg/prefab/棍子08.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子09.prefab
            /// </summary>
            public const string _gun_zi09_prefab = "homelandcakesprite.seg/prefab/棍子09.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子10.prefab
            /// </summary>
            public const string _gun_zi10_prefab = "homelandcakesprite.seg/prefab/棍子10.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子11.prefab
            /// </summary>
            public const string _gun_zi11_prefab = "homelandcakesprite.seg/prefab/棍子11.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子12.prefab
            /// </summary>
            public const string _gun_zi12_prefab = "homelandcakesprite.seg/prefab/棍子12.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子13.prefab
            /// </summary>
            public const string _gun_zi13_prefab = "homelandcakesprite.seg/prefab/棍子13.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子14.prefab
            /// </summary>
            public const string _gun_zi14_prefab = "homelandcakesprite.seg/prefab/棍子14.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子15.prefab
            /// </summary>
            public const string _gun_zi15_prefab = "homelandcakesprite.seg/prefab/棍子15.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子16.prefab
            /// </summary>
            public const string _gun_zi16_prefab = "homelandcakesprite.seg/prefab/棍子16.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子17.prefab
            /// </summary>
            public const string _gun_zi17_prefab = "homelandcakesprite.seg/prefab/棍子17.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/棍子18.prefab
            /// </summary>
            public const string _gun_zi18_prefab = "homelandcakesprite.seg/prefab/棍子18.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗1_橙色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan1__cheng_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗1_橙色.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗1_绿色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan1__lu_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗1_绿色.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗1_蓝色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan1__la_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗1_蓝色.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗2_橙色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan2__cheng_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗2_橙色.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗2_绿色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan2__lu_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗2_绿色.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗2_蓝色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan2__la_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗2_蓝色.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗3_橙色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan3__cheng_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗3_橙色.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗3_绿色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan3__lu_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗3_绿色.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗3_蓝色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan3__la_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗3_蓝色.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗4_橙色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan4__cheng_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗4_橙色.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗4_绿色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan4__lu_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗4_绿色.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗4_蓝色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan4__la_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗4_蓝色.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗5_橙色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan5__cheng_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗5_橙色.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗5_绿色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan5__lu_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗5_绿色.prefab";

            /// <summary>
            /// Path = homelandcakesprite.seg/prefab/蛋糕店_碗5_蓝色.prefab
            /// </summary>
            public const string _dan_gao_dian__wan5__la_se_prefab = "homelandcakesprite.seg/prefab/蛋糕店_碗5_蓝色.prefab";

            /// <summary>
            /// 本资源包所有资源Path
            /// </summary>
            public static readonly string[] all = {
            "homelandcakesprite.seg/prefab/guideuitool.prefab",
            "homelandcakesprite.seg/prefab/hlcakeoptionbar.prefab",
            "homelandcakesprite.seg/prefab/hlcakeoptionitem.prefab",
            "homelandcakesprite.seg/prefab/hlcakesceneitem.prefab",
            "homelandcakesprite.seg/prefab/hlcakespriteheartbar.prefab",
            "homelandcakesprite.seg/prefab/hlcakespritewanbase.prefab",
            "homelandcakesprite.seg/prefab/hlcakestickbase.prefab",
            "homelandcakesprite.seg/prefab/ui_wnd_oneflowersettlement.prefab",
            "homelandcakesprite.seg/prefab/棍子01.prefab",
            "homelandcakesprite.seg/prefab/棍子02.prefab",
            "homelandcakesprite.seg/prefab/棍子03.prefab",
            "homelandcakesprite.seg/prefab/棍子04.prefab",
            "homelandcakesprite.seg/prefab/棍子05.prefab",
            "homelandcakesprite.seg/prefab/棍子06.prefab",
            "homelandcakesprite.seg/prefab/棍子07.prefab",
            "homelandcakesprite.seg/prefab/棍子08.prefab",
            "homelandcakesprite.seg/prefab/棍子09.prefab",
            "homelandcakesprite.seg/prefab/棍子10.prefab",
            "homelandcakesprite.seg/prefab/棍子11.prefab",
            "homelandcakesprite.seg/prefab/棍子12.prefab",
            "homelandcakesprite.seg/prefab/棍子13.prefab",
            "homelandcakesprite.seg/prefab/棍子14.prefab",
            "homelandcakesprite.seg/prefab/棍子15.prefab",
            "homelandcakesprite.seg/prefab/棍子16.prefab",
            "homelandcakesprite.seg/prefab/棍子17.prefab",
            "homelandcakesprite.seg/prefab/棍子18.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗1_橙色.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗1_绿色.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗1_蓝色.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗2_橙色.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗2_绿色.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗2_蓝色.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗3_橙色.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗3_绿色.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗3_蓝色.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗4_橙色.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗4_绿色.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗4_蓝色.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗5_橙色.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗5_绿色.prefab",
            "homelandcakesprite.seg/prefab/蛋糕店_碗5_蓝色.prefab",
        };
        }
        /// <summary>
        /// Lists the ten .png files of the texture folder, as constants and as an all array. The
        /// entries follow ordinal string order, not numeric order: the suffix 10 sorts after 1 and
        /// before 2, so all[0] ends in _1, all[1] in _10 and all[2] in _2. Code that picks texture
        /// n as all[n - 1] gets the wrong file: n = 2 gives the _10 path, and n = 10 gives the _9
        /// path. Use the named constant when a specific number is meant. readonly fixes only the
        /// array reference, so any code can still overwrite its elements.
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// Path = homelandcakesprite.seg/texture/蛋糕店_甜甜圈_1.png
            /// </summary>
            public const string _dan_gao_dian__tian_tian_quan_1_png = "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_1.png";

            /// <summary>
            /// Path = homelandcakesprite.seg/texture/蛋糕店_甜甜圈_10.png
            /// </summary>
            public const string _dan_gao_dian__tian_tian_quan_10_png = "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_10.png";

            /// <summary>
            /// Path = homelandcakesprite.seg/texture/蛋糕店_甜甜圈_2.png
            /// </summary>
            public const string _dan_gao_dian__tian_tian_quan_2_png = "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_2.png";

            /// <summary>
            /// Path = homelandcakesprite.seg/texture/蛋糕店_甜甜圈_3.png
            /// </summary>
            public const string _dan_gao_dian__tian_tian_quan_3_png = "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_3.png";

            /// <summary>
            /// Path = homelandcakesprite.seg/texture/蛋糕店_甜甜圈_4.png
            /// </summary>
            public const string _dan_gao_dian__tian_tian_quan_4_png = "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_4.png";

            /// <summary>
            /// Path = homelandcakesprite.seg/texture/蛋糕店_甜甜圈_5.png
            /// </summary>
            public const string _dan_gao_dian__tian_tian_quan_5_png = "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_5.png";

            /// <summary>
            /// Path = homelandcakesprite.seg/texture/蛋糕店_甜甜圈_6.png
            /// </summary>
            public const string _dan_gao_dian__tian_tian_quan_6_png = "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_6.png";

            /// <summary>
            /// Path = homelandcakesprite.seg/texture/蛋糕店_甜甜圈_7.png
            /// </summary>
            public const string _dan_gao_dian__tian_tian_quan_7_png = "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_7.png";

            /// <summary>
            /// Path = homelandcakesprite.seg/texture/蛋糕店_甜甜圈_8.png
            /// </summary>
            public const string _dan_gao_dian__tian_tian_quan_8_png = "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_8.png";

            /// <summary>
            /// Path = homelandcakesprite.seg/texture/蛋糕店_甜甜圈_9.png
            /// </summary>
            public const string _dan_gao_dian__tian_tian_quan_9_png = "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_9.png";

            /// <summary>
            /// 本资源包所有资源Path
            /// </summary>
            public static readonly string[] all = {
            "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_1.png",
            "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_10.png",
            "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_2.png",
            "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_3.png",
            "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_4.png",
            "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_5.png",
            "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_6.png",
            "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_7.png",
            "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_8.png",
            "homelandcakesprite.seg/texture/蛋糕店_甜甜圈_9.png",
        };
        }
        /// <summary>
        /// Covers the ui folder with three image paths. Two of them are .png and one is .jpg, so
        /// code that filters a folder by a single extension will miss an entry. The identifiers do
        /// not turn back into file names by a plain rule; one of them holds a double underscore
        /// where its file name has a hyphen. Look an asset up by the constant's string value, not
        /// by rebuilding its identifier. The all array has three entries in the same order as the
        /// constants and is created before its first read.
        /// </summary>
        public static class ui
        {
            /// <summary>
            /// Path = homelandcakesprite.seg/ui/爱心进度条.png
            /// </summary>
            public const string _ai_xin_jin_du_tiao_png = "homelandcakesprite.seg/ui/爱心进度条.png";

            /// <summary>
            /// Path = homelandcakesprite.seg/ui/爱心进度条底板-裁切.png
            /// </summary>
            public const string _ai_xin_jin_du_tiao_di_ban__cai_qie_png = "homelandcakesprite.seg/ui/爱心进度条底板-裁切.png";

            /// <summary>
            /// Path = homelandcakesprite.seg/ui/甜品背景遮罩.jpg
            /// </summary>
            public const string _tian_pin_bei_jing_zhe_zhao_jpg = "homelandcakesprite.seg/ui/甜品背景遮罩.jpg";

            /// <summary>
            /// 本资源包所有资源Path
            /// </summary>
            public static readonly string[] all = {
            "homelandcakesprite.seg/ui/爱心进度条.png",
            "homelandcakesprite.seg/ui/爱心进度条底板-裁切.png",
            "homelandcakesprite.seg/ui/甜品背景遮罩.jpg",
        };
        }
        /// <summary>
        /// Groups the audio folder. It holds no constants of its own and only nests the sound,
        /// voice and bgm classes, one for each directory under homelandcakesprite.seg/audio.
        /// Because audio has no all array of its own, gathering every audio path means reading
        /// sound.all and voice.all and then adding the one bgm constant separately. bgm has no
        /// array. Each path is still written out in full from the segment root, so a nested
        /// constant can go straight to a loader without adding the parent folder names in front.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Lists 13 .ogg paths. Eleven share one prefix and run from 04004 through 04014, one
            /// adds an _1 suffix to 04007, and one uses a different prefix entirely. The set is
            /// therefore not a contiguous numeric range, and a path built by formatting an index
            /// may name no entry here. The all array follows ordinal order: 04007.ogg comes before
            /// 04007_1.ogg because '.' sorts before '_', and 04007_1 comes before 04008 because 7
            /// sorts before 8. all.Length is 13.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// Path = homelandcakesprite.seg/audio/sound/sfxcgjld04004.ogg
                /// </summary>
                public const string sfxcgjld04004_ogg = "homelandcakesprite.seg/audio/sound/sfxcgjld04004.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/sound/sfxcgjld04005.ogg
                /// </summary>
                public const string sfxcgjld04005_ogg = "homelandcakesprite.seg/audio/sound/sfxcgjld04005.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/sound/sfxcgjld04006.ogg
                /// </summary>
                public const string sfxcgjld04006_ogg = "homelandcakesprite.seg/audio/sound/sfxcgjld04006.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/sound/sfxcgjld04007.ogg
                /// </summary>
                public const string sfxcgjld04007_ogg = "homelandcakesprite.seg/audio/sound/sfxcgjld04007.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/sound/sfxcgjld04007_1.ogg
                /// </summary>
                public const string sfxcgjld04007_1_ogg = "homelandcakesprite.seg/audio/sound/sfxcgjld04007_1.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/sound/sfxcgjld04008.ogg
                /// </summary>
                public const string sfxcgjld04008_ogg = "homelandcakesprite.seg/audio/sound/sfxcgjld04008.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/sound/sfxcgjld04009.ogg
                /// </summary>
                public const string sfxcgjld04009_ogg = "homelandcakesprite.seg/audio/sound/sfxcgjld04009.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/sound/sfxcgjld04010.ogg
                /// </summary>
                public const string sfxcgjld04010_ogg = "homelandcakesprite.seg/audio/sound/sfxcgjld04010.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/sound/sfxcgjld04011.ogg
                /// </summary>
                public const string sfxcgjld04011_ogg = "homelandcakesprite.seg/audio/sound/sfxcgjld04011.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/sound/sfxcgjld04012.ogg
                /// </summary>
                public const string sfxcgjld04012_ogg = "homelandcakesprite.seg/audio/sound/sfxcgjld04012.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/sound/sfxcgjld04013.ogg
                /// </summary>
                public const string sfxcgjld04013_ogg = "homelandcakesprite.seg/audio/sound/sfxcgjld04013.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/sound/sfxcgjld04014.ogg
                /// </summary>
                public const string sfxcgjld04014_ogg = "homelandcakesprite.seg/audio/sound/sfxcgjld04014.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/sound/sfxcgty01022.ogg
                /// </summary>
                public const string sfxcgty01022_ogg = "homelandcakesprite.seg/audio/sound/sfxcgty01022.ogg";

                /// <summary>
                /// 本资源包所有资源Path
                /// </summary>
                public static readonly string[] all = {
                    "homelandcakesprite.seg/audio/sound/sfxcgjld04004.ogg",
                    "homelandcakesprite.seg/audio/sound/sfxcgjld04005.ogg",
                    "homelandcakesprite.seg/audio/sound/sfxcgjld04006.ogg",
                    "homelandcakesprite.seg/audio/sound/sfxcgjld04007.ogg",
                    "homelandcakesprite.seg/audio/sound/sfxcgjld04007_1.ogg",
                    "homelandcakesprite.seg/audio/sound/sfxcgjld04008.ogg",
                    "homelandcakesprite.seg/audio/sound/sfxcgjld04009.ogg",
                    "homelandcakesprite.seg/audio/sound/sfxcgjld04010.ogg",
                    "homelandcakesprite.seg/audio/sound/sfxcgjld04011.ogg",
                    "homelandcakesprite.seg/audio/sound/sfxcgjld04012.ogg",
                    "homelandcakesprite.seg/audio/sound/sfxcgjld04013.ogg",
                    "homelandcakesprite.seg/audio/sound/sfxcgjld04014.ogg",
                    "homelandcakesprite.seg/audio/sound/sfxcgty01022.ogg",
                };
            }
            /// <summary>
            /// Lists 16 .ogg paths numbered from 04001 to 04017, with no entry for 04003. A loop
            /// from 1 to 17 that formats file names would therefore ask for one path that is not in
            /// this class, and voice.all.Length is 16, not 17. Indexes also shift after the gap:
            /// all[1] is 04002, but all[2] is 04004. Code that maps a number to an entry must go
            /// through the named constants or search the array's strings, because the array
            /// position does not match the number.
            /// </summary>
            public static class voice
                {
                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04001.ogg
                /// </summary>
                public const string vjld04001_ogg = "homelandcakesprite.seg/audio/voice/vjld04001.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04002.ogg
                /// </summary>
                public const string vjld04002_ogg = "homelandcakesprite.seg/audio/voice/vjld04002.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04004.ogg
                /// </summary>
                public const string vjld04004_ogg = "homelandcakesprite.seg/audio/voice/vjld04004.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04005.ogg
                /// </summary>
                public const string vjld04005_ogg = "homelandcakesprite.seg/audio/voice/vjld04005.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04006.ogg
                /// </summary>
                public const string vjld04006_ogg = "homelandcakesprite.seg/audio/voice/vjld04006.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04007.ogg
                /// </summary>
                public const string vjld04007_ogg = "homelandcakesprite.seg/audio/voice/vjld04007.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04008.ogg
                /// </summary>
                public const string vjld04008_ogg = "homelandcakesprite.seg/audio/voice/vjld04008.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04009.ogg
                /// </summary>
                public const string vjld04009_ogg = "homelandcakesprite.seg/audio/voice/vjld04009.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04010.ogg
                /// </summary>
                public const string vjld04010_ogg = "homelandcakesprite.seg/audio/voice/vjld04010.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04011.ogg
                /// </summary>
                public const string vjld04011_ogg = "homelandcakesprite.seg/audio/voice/vjld04011.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04012.ogg
                /// </summary>
                public const string vjld04012_ogg = "homelandcakesprite.seg/audio/voice/vjld04012.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04013.ogg
                /// </summary>
                public const string vjld04013_ogg = "homelandcakesprite.seg/audio/voice/vjld04013.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04014.ogg
                /// </summary>
                public const string vjld04014_ogg = "homelandcakesprite.seg/audio/voice/vjld04014.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04015.ogg
                /// </summary>
                public const string vjld04015_ogg = "homelandcakesprite.seg/audio/voice/vjld04015.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04016.ogg
                /// </summary>
                public const string vjld04016_ogg = "homelandcakesprite.seg/audio/voice/vjld04016.ogg";

                /// <summary>
                /// Path = homelandcakesprite.seg/audio/voice/vjld04017.ogg
                /// </summary>
                public const string vjld04017_ogg = "homelandcakesprite.seg/audio/voice/vjld04017.ogg";

                /// <summary>
                /// 本资源包所有资源Path
                /// </summary>
                public static readonly string[] all = {
                    "homelandcakesprite.seg/audio/voice/vjld04001.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04002.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04004.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04005.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04006.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04007.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04008.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04009.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04010.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04011.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04012.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04013.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04014.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04015.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04016.ogg",
                    "homelandcakesprite.seg/audio/voice/vjld04017.ogg",
                };
            }
            /// <summary>
            /// Holds one path under the audio/bgm folder and, unlike sound and voice, has no all
            /// array. Code that preloads a folder by walking its all array will not reach this file
            /// unless it adds the constant itself. The member is const, so it can be used where C#
            /// requires a constant expression, such as a switch case label or an attribute
            /// argument. The static readonly all arrays in the other groups cannot be used in those
            /// places.
            /// </summary>
            public static class bgm
                {
                /// <summary>
                /// Path = homelandcakesprite.seg/audio/bgm/bgmcgjld04001.ogg
                /// </summary>
                public const string bgmcgjld04001_ogg = "homelandcakesprite.seg/audio/bgm/bgmcgjld04001.ogg";

            }
            }

        /// <summary>
        /// Holds one path ending in .controller, the file extension Unity uses for animator
        /// controller assets, under the segment's animator folder. As with bgm, there is no all
        /// array, so preload loops built on the all arrays will not include it. Reading this const
        /// does not run any static initialization, because the compiler copies its value into the
        /// caller. Only the static readonly arrays in the other nested classes depend on type
        /// initialization.
        /// </summary>
        public static class animator
        {
            /// <summary>
            /// Path = homelandcakesprite.seg/animator/hlcakesprite.controller
            /// </summary>
            public const string hlcakesprite_controller = "homelandcakesprite.seg/animator/hlcakesprite.controller";

        }
    }
}
