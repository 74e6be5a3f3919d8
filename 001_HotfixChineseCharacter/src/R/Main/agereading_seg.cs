/*
 * Maps asset paths under the agereading.seg folder tree to compile-time strings, with one nested
 * static class for each subfolder, so callers can name an asset by identifier instead of typing
 * its path. Each class has a const for each file, whose value is the folder path, a slash and the
 * file name. Where a class has two or more constants it also has a static readonly all array that
 * repeats the same strings in the same order. Nothing here loads, checks or joins paths; the
 * strings go as they are to whatever code receives them. The classes hold only these literals, so
 * there is no state and no call order to keep.
 */
namespace Hotfix.ChineseCharacter.R.Main
{

/// <summary>
/// The root class holds only the scene file that sits directly in agereading.seg, and it has no all
/// array. No array anywhere collects the paths of nested classes, so listing the whole tree means
/// reading each class's all array plus the one-file classes that lack one.
/// </summary>
public static class agereading_seg
{
    /// <summary>
    /// Because this is a const, its value is copied into each compiled caller, so a changed string
    /// reaches those callers only after they are rebuilt; the same holds for every const below.
    /// </summary>
    public const string agereading_unity = "agereading.seg/agereading.unity";

    /// <summary>
    /// Class names copy the folder names, and each value is the path from the root with forward
    /// slashes and the file extension kept, so constants in animation all begin with
    /// agereading.seg/animation/.
    /// </summary>
    public static class animation
    {
        /// <summary>
        /// When a file name starts with a Chinese character, the identifier starts with an
        /// underscore, spells the characters as lowercase syllables joined by underscores and ends
        /// with the extension, with the dot turned into an underscore. An underscore already in the
        /// file name shows up doubled.
        /// </summary>
        public const string _duo_bao__hui_ben__kan_shuloading_1_chu_xian_anim = "agereading.seg/animation/多宝_绘本_看书loading_1出现.anim";

        public const string _duo_bao__hui_ben__kan_shuloading_2_xun_huan_anim = "agereading.seg/animation/多宝_绘本_看书loading_2循环.anim";

        public const string _xiao_di_da_zhuan_zhuan_anim = "agereading.seg/animation/小滴答转转.anim";

        public const string _shou_yin_ji_dai_ji_anim = "agereading.seg/animation/收音机待机.anim";

        public const string _shou_yin_ji_yao_huang_anim = "agereading.seg/animation/收音机摇晃.anim";

        public const string _shu_ju_jia_zai_zhuan_quan_quan_anim = "agereading.seg/animation/数据加载转圈圈.anim";

        /// <summary>
        /// The array repeats the literal strings rather than referring to the consts above, so
        /// adding, renaming or removing a file means editing both places, or the two will disagree.
        /// readonly fixes only the array reference; there is one shared array, so a write to an
        /// element is seen by every reader.
        /// </summary>
        public static readonly string[] all =
        {
            "agereading.seg/animation/多宝_绘本_看书loading_1出现.anim",
            "agereading.seg/animation/多宝_绘本_看书loading_2循环.anim",
            "agereading.seg/animation/小滴答转转.anim",
            "agereading.seg/animation/收音机待机.anim",
            "agereading.seg/animation/收音机摇晃.anim",
            "agereading.seg/animation/数据加载转圈圈.anim",
        };
    }

    /// <summary>
    /// There are four controller files, and all lists the same four in the same order. Here, as in
    /// every class of this file, that order is the ordinal order of the file names.
    /// </summary>
    public static class animator
    {
        /// <summary>
        /// A file with the same base name is under ui as a .png; the extension suffix on each
        /// identifier, together with the enclosing class, keeps the two apart.
        /// </summary>
        public const string _jia_zai_controller = "agereading.seg/animator/加载.controller";

        public const string _duo_baoloading_controller = "agereading.seg/animator/多宝loading.controller";

        public const string _xiao_di_da_jia_zai_controller = "agereading.seg/animator/小滴答加载.controller";

        public const string _shou_yin_ji_controller = "agereading.seg/animator/收音机.controller";

        public static readonly string[] all =
        {
            "agereading.seg/animator/加载.controller",
            "agereading.seg/animator/多宝loading.controller",
            "agereading.seg/animator/小滴答加载.controller",
            "agereading.seg/animator/收音机.controller",
        };
    }

    /// <summary>
    /// Holds the two mixer files that sit directly in audio, plus classes for four subfolders.
    /// audio.all lists only the two mixers and no path from historytitlevoice, sound, voice or bgm.
    /// </summary>
    public static class audio
    {
        public const string downspeedpicbookaudiomixer_mixer = "agereading.seg/audio/downspeedpicbookaudiomixer.mixer";

        public const string upspeedpicbookaudiomixer_mixer = "agereading.seg/audio/upspeedpicbookaudiomixer.mixer";

        public static readonly string[] all =
        {
            "agereading.seg/audio/downspeedpicbookaudiomixer.mixer",
            "agereading.seg/audio/upspeedpicbookaudiomixer.mixer",
        };

        /// <summary>
        /// There are forty-eight constants, numbered 00003 through 00050 with no gap, all in .ogg
        /// format.
        /// </summary>
        public static class historytitlevoice
        {
            public const string vtz00003_ogg = "agereading.seg/audio/historytitlevoice/vtz00003.ogg";

            public const string vtz00004_ogg = "agereading.seg/audio/historytitlevoice/vtz00004.ogg";

            public const string vtz00005_ogg = "agereading.seg/audio/historytitlevoice/vtz00005.ogg";

            public const string vtz00006_ogg = "agereading.seg/audio/historytitlevoice/vtz00006.ogg";

            public const string vtz00007_ogg = "agereading.seg/audio/historytitlevoice/vtz00007.ogg";

            public const string vtz00008_ogg = "agereading.seg/audio/historytitlevoice/vtz00008.ogg";

            public const string vtz00009_ogg = "agereading.seg/audio/historytitlevoice/vtz00009.ogg";

            public const string vtz00010_ogg = "agereading.seg/audio/historytitlevoice/vtz00010.ogg";

            public const string vtz00011_ogg = "agereading.seg/audio/historytitlevoice/vtz00011.ogg";

            public const string vtz00012_ogg = "agereading.seg/audio/historytitlevoice/vtz00012.ogg";

            public const string vtz00013_ogg = "agereading.seg/audio/historytitlevoice/vtz00013.ogg";

            public const string vtz00014_ogg = "agereading.seg/audio/historytitlevoice/vtz00014.ogg";

            public const string vtz00015_ogg = "agereading.seg/audio/historytitlevoice/vtz00015.ogg";

            public const string vtz00016_ogg = "agereading.seg/audio/historytitlevoice/vtz00016.ogg";

            public const string vtz00017_ogg = "agereading.seg/audio/historytitlevoice/vtz00017.ogg";

            public const string vtz00018_ogg = "agereading.seg/audio/historytitlevoice/vtz00018.ogg";

            public const string vtz00019_ogg = "agereading.seg/audio/historytitlevoice/vtz00019.ogg";

            public const string vtz00020_ogg = "agereading.seg/audio/historytitlevoice/vtz00020.ogg";

            public const string vtz00021_ogg = "agereading.seg/audio/historytitlevoice/vtz00021.ogg";

            public const string vtz00022_ogg = "agereading.seg/audio/historytitlevoice/vtz00022.ogg";

            public const string vtz00023_ogg = "agereading.seg/audio/historytitlevoice/vtz00023.ogg";

            public const string vtz00024_ogg = "agereading.seg/audio/historytitlevoice/vtz00024.ogg";

            public const string vtz00025_ogg = "agereading.seg/audio/historytitlevoice/vtz00025.ogg";

            public const string vtz00026_ogg = "agereading.seg/audio/historytitlevoice/vtz00026.ogg";

            public const string vtz00027_ogg = "agereading.seg/audio/historytitlevoice/vtz00027.ogg";

            public const string vtz00028_ogg = "agereading.seg/audio/historytitlevoice/vtz00028.ogg";

            public const string vtz00029_ogg = "agereading.seg/audio/historytitlevoice/vtz00029.ogg";

            public const string vtz00030_ogg = "agereading.seg/audio/historytitlevoice/vtz00030.ogg";

            public const string vtz00031_ogg = "agereading.seg/audio/historytitlevoice/vtz00031.ogg";

            public const string vtz00032_ogg = "agereading.seg/audio/historytitlevoice/vtz00032.ogg";

            public const string vtz00033_ogg = "agereading.seg/audio/historytitlevoice/vtz00033.ogg";

            public const string vtz00034_ogg = "agereading.seg/audio/historytitlevoice/vtz00034.ogg";

            public const string vtz00035_ogg = "agereading.seg/audio/historytitlevoice/vtz00035.ogg";

            public const string vtz00036_ogg = "agereading.seg/audio/historytitlevoice/vtz00036.ogg";

            public const string vtz00037_ogg = "agereading.seg/audio/historytitlevoice/vtz00037.ogg";

            public const string vtz00038_ogg = "agereading.seg/audio/historytitlevoice/vtz00038.ogg";

            public const string vtz00039_ogg = "agereading.seg/audio/historytitlevoice/vtz00039.ogg";

            public const string vtz00040_ogg = "agereading.seg/audio/historytitlevoice/vtz00040.ogg";

            public const string vtz00041_ogg = "agereading.seg/audio/historytitlevoice/vtz00041.ogg";

            public const string vtz00042_ogg = "agereading.seg/audio/historytitlevoice/vtz00042.ogg";

            public const string vtz00043_ogg = "agereading.seg/audio/historytitlevoice/vtz00043.ogg";

            public const string vtz00044_ogg = "agereading.seg/audio/historytitlevoice/vtz00044.ogg";

            public const string vtz00045_ogg = "agereading.seg/audio/historytitlevoice/vtz00045.ogg";

            public const string vtz00046_ogg = "agereading.seg/audio/historytitlevoice/vtz00046.ogg";

            public const string vtz00047_ogg = "agereading.seg/audio/historytitlevoice/vtz00047.ogg";

            public const string vtz00048_ogg = "agereading.seg/audio/historytitlevoice/vtz00048.ogg";

            public const string vtz00049_ogg = "agereading.seg/audio/historytitlevoice/vtz00049.ogg";

            public const string vtz00050_ogg = "agereading.seg/audio/historytitlevoice/vtz00050.ogg";

            /// <summary>
            /// Because the numbering is unbroken and sorted, index i holds number i + 3: all[0] is
            /// vtz00003 and all[47] is vtz00050. The literals are written out one by one, so that
            /// arithmetic holds only while every number stays present and in order.
            /// </summary>
            public static readonly string[] all =
            {
                "agereading.seg/audio/historytitlevoice/vtz00003.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00004.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00005.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00006.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00007.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00008.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00009.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00010.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00011.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00012.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00013.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00014.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00015.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00016.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00017.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00018.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00019.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00020.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00021.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00022.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00023.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00024.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00025.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00026.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00027.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00028.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00029.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00030.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00031.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00032.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00033.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00034.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00035.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00036.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00037.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00038.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00039.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00040.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00041.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00042.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00043.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00044.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00045.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00046.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00047.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00048.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00049.ogg",
                "agereading.seg/audio/historytitlevoice/vtz00050.ogg",
            };
        }

        /// <summary>
        /// The numbers here skip 01012, 01013, 01015 and 01016, so no index formula applies: all[5]
        /// is sfxcgtz01014, which can be found only by counting entries.
        /// </summary>
        public static class sound
        {
            public const string sfxcgtz01007_ogg = "agereading.seg/audio/sound/sfxcgtz01007.ogg";

            public const string sfxcgtz01008_ogg = "agereading.seg/audio/sound/sfxcgtz01008.ogg";

            public const string sfxcgtz01009_ogg = "agereading.seg/audio/sound/sfxcgtz01009.ogg";

            public const string sfxcgtz01010_ogg = "agereading.seg/audio/sound/sfxcgtz01010.ogg";

            public const string sfxcgtz01011_ogg = "agereading.seg/audio/sound/sfxcgtz01011.ogg";

            public const string sfxcgtz01014_ogg = "agereading.seg/audio/sound/sfxcgtz01014.ogg";

            public const string sfxcgtz01017_ogg = "agereading.seg/audio/sound/sfxcgtz01017.ogg";

            /// <summary>
            /// The number 01016 also appears in the bgm class below, with a different prefix and
            /// folder.
            /// </summary>
            public const string sfxcgtz01018_ogg = "agereading.seg/audio/sound/sfxcgtz01018.ogg";

            public static readonly string[] all =
            {
                "agereading.seg/audio/sound/sfxcgtz01007.ogg",
                "agereading.seg/audio/sound/sfxcgtz01008.ogg",
                "agereading.seg/audio/sound/sfxcgtz01009.ogg",
                "agereading.seg/audio/sound/sfxcgtz01010.ogg",
                "agereading.seg/audio/sound/sfxcgtz01011.ogg",
                "agereading.seg/audio/sound/sfxcgtz01014.ogg",
                "agereading.seg/audio/sound/sfxcgtz01017.ogg",
                "agereading.seg/audio/sound/sfxcgtz01018.ogg",
            };
        }

        /// <summary>
        /// Two of these files are .mp3 and two are .ogg. The extension is part of each identifier,
        /// so changing a file's format renames its const: callers that use the old name stop
        /// compiling until they are updated, while code that reads all just sees a different
        /// string.
        /// </summary>
        public static class voice
        {
            public const string vtz00073_mp3 = "agereading.seg/audio/voice/vtz00073.mp3";

            public const string vtz00074_mp3 = "agereading.seg/audio/voice/vtz00074.mp3";

            public const string vtz00075_ogg = "agereading.seg/audio/voice/vtz00075.ogg";

            public const string vtz00076_ogg = "agereading.seg/audio/voice/vtz00076.ogg";

            public static readonly string[] all =
            {
                "agereading.seg/audio/voice/vtz00073.mp3",
                "agereading.seg/audio/voice/vtz00074.mp3",
                "agereading.seg/audio/voice/vtz00075.ogg",
                "agereading.seg/audio/voice/vtz00076.ogg",
            };
        }

        /// <summary>
        /// A single file and no all array, which is the pattern for every one-file class in this
        /// file; code that walks the all arrays never reaches this path.
        /// </summary>
        public static class bgm
        {
            public const string bgmcgtz01016_ogg = "agereading.seg/audio/bgm/bgmcgtz01016.ogg";
        }
    }

    /// <summary>
    /// Three material files; all repeats them in ordinal order.
    /// </summary>
    public static class material
    {
        /// <summary>
        /// unlit_flipbook_mat and unlit_flipbook4_mat differ by one character, so choosing the
        /// wrong one still compiles and names the other material.
        /// </summary>
        public const string loadingmask_mat = "agereading.seg/material/loadingmask.mat";

        public const string unlit_flipbook_mat = "agereading.seg/material/unlit_flipbook.mat";

        public const string unlit_flipbook4_mat = "agereading.seg/material/unlit_flipbook4.mat";

        public static readonly string[] all =
        {
            "agereading.seg/material/loadingmask.mat",
            "agereading.seg/material/unlit_flipbook.mat",
            "agereading.seg/material/unlit_flipbook4.mat",
        };
    }

    /// <summary>
    /// Twenty-one prefabs sit directly in prefab, and seven subfolders follow as nested classes;
    /// prefab.all covers only the 21 direct files.
    /// </summary>
    public static class prefab
    {
        public const string agechoosepanel_prefab = "agereading.seg/prefab/agechoosepanel.prefab";

        public const string ageclickguidepop_prefab = "agereading.seg/prefab/ageclickguidepop.prefab";

        public const string agereadingpanel_prefab = "agereading.seg/prefab/agereadingpanel.prefab";

        public const string controlmodulepanel_prefab = "agereading.seg/prefab/controlmodulepanel.prefab";

        public const string downloadprefab_prefab = "agereading.seg/prefab/downloadprefab.prefab";

        public const string maincontentbar_prefab = "agereading.seg/prefab/maincontentbar.prefab";

        /// <summary>
        /// The maincontentitem files form a grid of normal and small sizes across audio, base,
        /// other and picturebook, plus push and push_big. Each variant is a separate path, and
        /// choosing one is left to the caller.
        /// </summary>
        public const string maincontentitem_normal_audio_prefab = "agereading.seg/prefab/maincontentitem_normal_audio.prefab";

        public const string maincontentitem_normal_base_prefab = "agereading.seg/prefab/maincontentitem_normal_base.prefab";

        public const string maincontentitem_normal_other_prefab = "agereading.seg/prefab/maincontentitem_normal_other.prefab";

        public const string maincontentitem_normal_picturebook_prefab = "agereading.seg/prefab/maincontentitem_normal_picturebook.prefab";

        public const string maincontentitem_push_prefab = "agereading.seg/prefab/maincontentitem_push.prefab";

        /// <summary>
        /// push_big sorts after push because the dot in push.prefab has a lower ordinal than the
        /// underscore.
        /// </summary>
        public const string maincontentitem_push_big_prefab = "agereading.seg/prefab/maincontentitem_push_big.prefab";

        public const string maincontentitem_small_audio_prefab = "agereading.seg/prefab/maincontentitem_small_audio.prefab";

        public const string maincontentitem_small_base_prefab = "agereading.seg/prefab/maincontentitem_small_base.prefab";

        public const string maincontentitem_small_other_prefab = "agereading.seg/prefab/maincontentitem_small_other.prefab";

        public const string maincontentitem_small_picturebook_prefab = "agereading.seg/prefab/maincontentitem_small_picturebook.prefab";

        public const string maincontenttopitem_normal_prefab = "agereading.seg/prefab/maincontenttopitem_normal.prefab";

        public const string maincontenttopitem_push_prefab = "agereading.seg/prefab/maincontenttopitem_push.prefab";

        public const string mainmenuitem_prefab = "agereading.seg/prefab/mainmenuitem.prefab";

        public const string searchpanel_prefab = "agereading.seg/prefab/searchpanel.prefab";

        public const string ui_wnd_network_prefab = "agereading.seg/prefab/ui_wnd_network.prefab";

        /// <summary>
        /// Twenty-one entries, matching the consts one for one and in the same order.
        /// </summary>
        public static readonly string[] all =
        {
            "agereading.seg/prefab/agechoosepanel.prefab",
            "agereading.seg/prefab/ageclickguidepop.prefab",
            "agereading.seg/prefab/agereadingpanel.prefab",
            "agereading.seg/prefab/controlmodulepanel.prefab",
            "agereading.seg/prefab/downloadprefab.prefab",
            "agereading.seg/prefab/maincontentbar.prefab",
            "agereading.seg/prefab/maincontentitem_normal_audio.prefab",
            "agereading.seg/prefab/maincontentitem_normal_base.prefab",
            "agereading.seg/prefab/maincontentitem_normal_other.prefab",
            "agereading.seg/prefab/maincontentitem_normal_picturebook.prefab",
            "agereading.seg/prefab/maincontentitem_push.prefab",
            "agereading.seg/prefab/maincontentitem_push_big.prefab",
            "agereading.seg/prefab/maincontentitem_small_audio.prefab",
            "agereading.seg/prefab/maincontentitem_small_base.prefab",
            "agereading.seg/prefab/maincontentitem_small_other.prefab",
            "agereading.seg/prefab/maincontentitem_small_picturebook.prefab",
            "agereading.seg/prefab/maincontenttopitem_normal.prefab",
            "agereading.seg/prefab/maincontenttopitem_push.prefab",
            "agereading.seg/prefab/mainmenuitem.prefab",
            "agereading.seg/prefab/searchpanel.prefab",
            "agereading.seg/prefab/ui_wnd_network.prefab",
        };

        /// <summary>
        /// Two prefabs for the audioplayview folder, both also listed in all.
        /// </summary>
        public static class audioplayview
        {
            public const string poemitemword_prefab = "agereading.seg/prefab/audioplayview/poemitemword.prefab";

            public const string ui_wnd_araudioplayview_prefab = "agereading.seg/prefab/audioplayview/ui_wnd_araudioplayview.prefab";

            public static readonly string[] all =
            {
                "agereading.seg/prefab/audioplayview/poemitemword.prefab",
                "agereading.seg/prefab/audioplayview/ui_wnd_araudioplayview.prefab",
            };
        }

        /// <summary>
        /// Another class named detailpanel sits under ui, so an unqualified detailpanel is
        /// ambiguous wherever both parent classes are in scope.
        /// </summary>
        public static class detailpanel
        {
            public const string detailcontentbar_prefab = "agereading.seg/prefab/detailpanel/detailcontentbar.prefab";

            public const string detailmenuitem_prefab = "agereading.seg/prefab/detailpanel/detailmenuitem.prefab";

            public const string detailpanel_prefab = "agereading.seg/prefab/detailpanel/detailpanel.prefab";

            public const string downloadbutton_prefab = "agereading.seg/prefab/detailpanel/downloadbutton.prefab";

            public static readonly string[] all =
            {
                "agereading.seg/prefab/detailpanel/detailcontentbar.prefab",
                "agereading.seg/prefab/detailpanel/detailmenuitem.prefab",
                "agereading.seg/prefab/detailpanel/detailpanel.prefab",
                "agereading.seg/prefab/detailpanel/downloadbutton.prefab",
            };
        }

        /// <summary>
        /// Six download prefabs. ardownload.prefab sorts first because its dot comes before the
        /// underscore in the names with suffixes.
        /// </summary>
        public static class download
        {
            public const string ardownload_prefab = "agereading.seg/prefab/download/ardownload.prefab";

            public const string ardownload_normal_prefab = "agereading.seg/prefab/download/ardownload_normal.prefab";

            public const string ardownload_small_prefab = "agereading.seg/prefab/download/ardownload_small.prefab";

            public const string ardownload_topnormal_prefab = "agereading.seg/prefab/download/ardownload_topnormal.prefab";

            public const string ardownload_toppushsmall_prefab = "agereading.seg/prefab/download/ardownload_toppushsmall.prefab";

            public const string ui_wnd_ardownloadview_prefab = "agereading.seg/prefab/download/ui_wnd_ardownloadview.prefab";

            public static readonly string[] all =
            {
                "agereading.seg/prefab/download/ardownload.prefab",
                "agereading.seg/prefab/download/ardownload_normal.prefab",
                "agereading.seg/prefab/download/ardownload_small.prefab",
                "agereading.seg/prefab/download/ardownload_topnormal.prefab",
                "agereading.seg/prefab/download/ardownload_toppushsmall.prefab",
                "agereading.seg/prefab/download/ui_wnd_ardownloadview.prefab",
            };
        }

        /// <summary>
        /// Holds two page prefabs, picpage and picpage4_3, as separate paths, next to the window
        /// prefab and one prefab whose file name is Chinese.
        /// </summary>
        public static class picbookplayview
        {
            public const string picpage_prefab = "agereading.seg/prefab/picbookplayview/picpage.prefab";

            public const string picpage4_3_prefab = "agereading.seg/prefab/picbookplayview/picpage4_3.prefab";

            public const string ui_wnd_picbookplayview_prefab = "agereading.seg/prefab/picbookplayview/ui_wnd_picbookplayview.prefab";

            /// <summary>
            /// Its base name matches the animator controller above, so the two identifiers differ
            /// only by their _prefab and _controller suffixes and by their enclosing classes.
            /// </summary>
            public const string _shou_yin_ji_prefab = "agereading.seg/prefab/picbookplayview/收音机.prefab";

            public static readonly string[] all =
            {
                "agereading.seg/prefab/picbookplayview/picpage.prefab",
                "agereading.seg/prefab/picbookplayview/picpage4_3.prefab",
                "agereading.seg/prefab/picbookplayview/ui_wnd_picbookplayview.prefab",
                "agereading.seg/prefab/picbookplayview/收音机.prefab",
            };
        }

        /// <summary>
        /// Two prefabs, both also listed in all.
        /// </summary>
        public static class videoplayview
        {
            public const string topbutton_prefab = "agereading.seg/prefab/videoplayview/topbutton.prefab";

            public const string ui_wnd_videoplayview_prefab = "agereading.seg/prefab/videoplayview/ui_wnd_videoplayview.prefab";

            public static readonly string[] all =
            {
                "agereading.seg/prefab/videoplayview/topbutton.prefab",
                "agereading.seg/prefab/videoplayview/ui_wnd_videoplayview.prefab",
            };
        }

        /// <summary>
        /// One prefab and no all array; ui also has a historydetailpanel class, which holds images
        /// instead.
        /// </summary>
        public static class historydetailpanel
        {
            public const string historydetailpanel_prefab = "agereading.seg/prefab/historydetailpanel/historydetailpanel.prefab";
        }

        /// <summary>
        /// One prefab and no all array, so this path is in none of the lists.
        /// </summary>
        public static class shownewpanel
        {
            public const string shownewpushpanel_prefab = "agereading.seg/prefab/shownewpanel/shownewpushpanel.prefab";
        }
    }

    /// <summary>
    /// Five .bytes files; the strings only name them, and nothing here reads or parses them.
    /// </summary>
    public static class table
    {
        public const string historyanimationdata_bytes = "agereading.seg/table/historyanimationdata.bytes";

        public const string historyprefabdata_bytes = "agereading.seg/table/historyprefabdata.bytes";

        public const string historyscenefogdata_bytes = "agereading.seg/table/historyscenefogdata.bytes";

        public const string historystorydata_bytes = "agereading.seg/table/historystorydata.bytes";

        public const string historytalkingdata_bytes = "agereading.seg/table/historytalkingdata.bytes";

        public static readonly string[] all =
        {
            "agereading.seg/table/historyanimationdata.bytes",
            "agereading.seg/table/historyprefabdata.bytes",
            "agereading.seg/table/historyscenefogdata.bytes",
            "agereading.seg/table/historystorydata.bytes",
            "agereading.seg/table/historytalkingdata.bytes",
        };
    }

    /// <summary>
    /// Four .rendertexture assets. Each plain name sorts before its variant that ends in a Chinese
    /// character, because the dot has the lower ordinal.
    /// </summary>
    public static class texture
    {
        public const string _hui_ben1_rendertexture = "agereading.seg/texture/绘本1.rendertexture";

        public const string _hui_ben1_fang_rendertexture = "agereading.seg/texture/绘本1方.rendertexture";

        public const string _hui_ben2_rendertexture = "agereading.seg/texture/绘本2.rendertexture";

        public const string _hui_ben2_fang_rendertexture = "agereading.seg/texture/绘本2方.rendertexture";

        public static readonly string[] all =
        {
            "agereading.seg/texture/绘本1.rendertexture",
            "agereading.seg/texture/绘本1方.rendertexture",
            "agereading.seg/texture/绘本2.rendertexture",
            "agereading.seg/texture/绘本2方.rendertexture",
        };
    }

    /// <summary>
    /// Two images sit directly in ui, and seven subfolders follow; ui.all covers only those two.
    /// </summary>
    public static class ui
    {
        public const string _jia_zai_png = "agereading.seg/ui/加载.png";

        public const string _di_ban_png = "agereading.seg/ui/底板.png";

        public static readonly string[] all =
        {
            "agereading.seg/ui/加载.png",
            "agereading.seg/ui/底板.png",
        };

        /// <summary>
        /// Three images in ordinal order, which for Chinese file names follows UTF-16 code units,
        /// not pronunciation.
        /// </summary>
        public static class controlmodulepanel
        {
            public const string _guan_png = "agereading.seg/ui/controlmodulepanel/关.png";

            public const string _kai_png = "agereading.seg/ui/controlmodulepanel/开.png";

            public const string _mo_kuai_kai_guan_png = "agereading.seg/ui/controlmodulepanel/模块开关.png";

            public static readonly string[] all =
            {
                "agereading.seg/ui/controlmodulepanel/关.png",
                "agereading.seg/ui/controlmodulepanel/开.png",
                "agereading.seg/ui/controlmodulepanel/模块开关.png",
            };
        }

        /// <summary>
        /// The identifier that starts with vip has no leading underscore because its file name
        /// starts with an ASCII letter, while the one whose file name starts with a Chinese
        /// character does have one.
        /// </summary>
        public static class detailpanel
        {
            public const string vip_pin_yin_xuan_chuan_tu_png = "agereading.seg/ui/detailpanel/vip拼音宣传图.png";

            public const string _fen_ge_xian_png = "agereading.seg/ui/detailpanel/分割线.png";

            public const string _fen_lei_lan_di_ban_png = "agereading.seg/ui/detailpanel/分类栏底板.png";

            public const string _feivip_pin_yin_xuan_chuan_tu_png = "agereading.seg/ui/detailpanel/非vip拼音宣传图.png";

            public static readonly string[] all =
            {
                "agereading.seg/ui/detailpanel/vip拼音宣传图.png",
                "agereading.seg/ui/detailpanel/分割线.png",
                "agereading.seg/ui/detailpanel/分类栏底板.png",
                "agereading.seg/ui/detailpanel/非vip拼音宣传图.png",
            };
        }

        /// <summary>
        /// Eight images in four pairs that share a name prefix, so each pair sits side by side both
        /// in the consts and in all.
        /// </summary>
        public static class historydetailpanel
        {
            public const string _di_ban__wei_xuan_zhong_png = "agereading.seg/ui/historydetailpanel/底板_未选中.png";

            public const string _di_ban__xuan_zhong_png = "agereading.seg/ui/historydetailpanel/底板_选中.png";

            public const string _hui_ben_tu_biao__wei_xuan_zhong_png = "agereading.seg/ui/historydetailpanel/绘本图标_未选中.png";

            public const string _hui_ben_tu_biao__xuan_zhong_png = "agereading.seg/ui/historydetailpanel/绘本图标_选中.png";

            public const string _shi_pin_tu_biao__wei_xuan_zhong_png = "agereading.seg/ui/historydetailpanel/视频图标_未选中.png";

            public const string _shi_pin_tu_biao__xuan_zhong_png = "agereading.seg/ui/historydetailpanel/视频图标_选中.png";

            public const string _yin_pin_tu_biao__wei_xuan_zhong_png = "agereading.seg/ui/historydetailpanel/音频图标_未选中.png";

            public const string _yin_pin_tu_biao__xuan_zhong_png = "agereading.seg/ui/historydetailpanel/音频图标_选中.png";

            public static readonly string[] all =
            {
                "agereading.seg/ui/historydetailpanel/底板_未选中.png",
                "agereading.seg/ui/historydetailpanel/底板_选中.png",
                "agereading.seg/ui/historydetailpanel/绘本图标_未选中.png",
                "agereading.seg/ui/historydetailpanel/绘本图标_选中.png",
                "agereading.seg/ui/historydetailpanel/视频图标_未选中.png",
                "agereading.seg/ui/historydetailpanel/视频图标_选中.png",
                "agereading.seg/ui/historydetailpanel/音频图标_未选中.png",
                "agereading.seg/ui/historydetailpanel/音频图标_选中.png",
            };
        }

        /// <summary>
        /// Unlike the other folders, this one mixes an .mp3, four .png files and a .prefab, and all
        /// holds all six regardless of type, so it is not a list of one asset type.
        /// </summary>
        public static class _ce_shi
        {
            public const string _san_ren_cheng_hu_yin_pin_ce_shi_mp3 = "agereading.seg/ui/测试/三人成虎音频测试.mp3";

            /// <summary>
            /// The hyphen and the space in the file name both become underscores in the identifier,
            /// while the path string keeps them as they are.
            /// </summary>
            public const string _fen_lei_biao_qian__ting_gu_shi_1_png = "agereading.seg/ui/测试/分类标签-听古诗 1.png";

            public const string _gu_shi_png = "agereading.seg/ui/测试/古诗.png";

            public const string _tu_biao__ting_gu_shi__wei_xuan_zhong_1_png = "agereading.seg/ui/测试/图标-听古诗-未选中 1.png";

            public const string _tu_biao__ting_gu_shi__xuan_zhong_1_png = "agereading.seg/ui/测试/图标-听古诗-选中 1.png";

            public const string _yin_pin_ce_shi_an_niu_prefab = "agereading.seg/ui/测试/音频测试按钮.prefab";

            public static readonly string[] all =
            {
                "agereading.seg/ui/测试/三人成虎音频测试.mp3",
                "agereading.seg/ui/测试/分类标签-听古诗 1.png",
                "agereading.seg/ui/测试/古诗.png",
                "agereading.seg/ui/测试/图标-听古诗-未选中 1.png",
                "agereading.seg/ui/测试/图标-听古诗-选中 1.png",
                "agereading.seg/ui/测试/音频测试按钮.prefab",
            };
        }

        /// <summary>
        /// One image and no all array.
        /// </summary>
        public static class mainpanel
        {
            public const string _xuan_zhong_di_ban_png = "agereading.seg/ui/mainpanel/选中底板.png";
        }

        /// <summary>
        /// One image and no all array.
        /// </summary>
        public static class nonetwork
        {
            public const string bg_png = "agereading.seg/ui/nonetwork/bg.png";
        }

        public static class windowbase
        {
            /// <summary>
            /// This file name starts with a digit, which a C# identifier cannot, so the identifier
            /// gets a leading underscore.
            /// </summary>
            public const string _6_hao_dan_chuang_di_ban_png = "agereading.seg/ui/windowbase/6号弹窗底板.png";
        }
    }
}
}
