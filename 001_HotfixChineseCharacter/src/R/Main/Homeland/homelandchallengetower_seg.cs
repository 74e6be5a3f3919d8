/*
 * Names asset paths inside the homelandchallengetower.seg folder as string constants, using nested
 * static classes that follow the folder tree, so that the file prefab/boss/chef.prefab is reached
 * as homelandchallengetower_seg.prefab.boss.chef_prefab. Each string is a full relative path that
 * starts with the segment folder, uses forward slashes and ends with the file extension. Most
 * classes also hold an all array that repeats their own direct files in declaration order, for
 * callers that need the whole set at once. Nothing here loads or reads a file, and there is no
 * required call order; the only runtime objects are those arrays.
 */
namespace Hotfix.ChineseCharacter.R.Main.Homeland
{
/// <summary>
/// Root holder for the segment. Being static, it cannot be instantiated and only groups values. Its
/// nested classes stand for subfolders, and each one holds only the files directly inside its own
/// folder, so files in deeper folders appear only in the deeper class. A new asset goes in the
/// class whose folder matches the asset's path, as a const plus a matching entry in that class's
/// all array when the class has one.
/// </summary>
public static class homelandchallengetower_seg
{
    /// <summary>
    /// Values of const fields are copied into each calling assembly at compile time, so a caller in
    /// another assembly keeps the old path after this string is edited, until that caller is
    /// rebuilt as well.
    /// </summary>
    public const string homelandchallengetower_asset = "homelandchallengetower.seg/homelandchallengetower.asset";
    /// <summary>
    /// Sits in the segment root next to the asset entry above; both share the same file name and
    /// differ only by extension.
    /// </summary>
    public const string homelandchallengetower_unity = "homelandchallengetower.seg/homelandchallengetower.unity";
    /// <summary>
    /// Lists just the two root files and none of the nested folders' paths, so it is not a full
    /// catalogue of the segment. The entries are written again as literals instead of referring to
    /// the constants above, so a path edited in one place must be edited in the other by hand or
    /// the two will disagree. readonly fixes only the field's reference: the elements can still be
    /// overwritten, and any write is seen by every reader of this shared array.
    /// </summary>
    public static readonly string[] all = new string[]{
        "homelandchallengetower.seg/homelandchallengetower.asset",
        "homelandchallengetower.seg/homelandchallengetower.unity",
    };

    /// <summary>
    /// Holds the five prefabs directly under prefab/ and, as nested classes, the boss and
    /// towerquestion subfolders, whose paths are not repeated here.
    /// </summary>
    public static class prefab
    {
        /// <summary>
        /// The constant's name is the file name with the dot before the extension turned into an
        /// underscore, a pattern that every const in these classes follows. Renaming a constant
        /// leaves its path string unchanged, and changing the string leaves the name unchanged.
        /// </summary>
        public const string hlspriteoptionitem_prefab = "homelandchallengetower.seg/prefab/hlspriteoptionitem.prefab";
        public const string hltowerprompter_prefab = "homelandchallengetower.seg/prefab/hltowerprompter.prefab";
        public const string ui_frm_challengetower_prefab = "homelandchallengetower.seg/prefab/ui_frm_challengetower.prefab";
        public const string ui_frm_hltowersettlement_prefab = "homelandchallengetower.seg/prefab/ui_frm_hltowersettlement.prefab";
        public const string ui_frm_towerback_prefab = "homelandchallengetower.seg/prefab/ui_frm_towerback.prefab";
        /// <summary>
        /// Holds exactly the five paths declared above, in the same order; the eight boss prefabs
        /// and the towerquestion prefabs are not included and must be read from their own classes.
        /// </summary>
        public static readonly string[] all = new string[]{
            "homelandchallengetower.seg/prefab/hlspriteoptionitem.prefab",
            "homelandchallengetower.seg/prefab/hltowerprompter.prefab",
            "homelandchallengetower.seg/prefab/ui_frm_challengetower.prefab",
            "homelandchallengetower.seg/prefab/ui_frm_hltowersettlement.prefab",
            "homelandchallengetower.seg/prefab/ui_frm_towerback.prefab",
        };

        /// <summary>
        /// Holds eight prefabs: seven with matching controllers in animator.boss, plus
        /// hltowernpchp, which has no controller there.
        /// </summary>
        public static class boss
        {
            public const string artist_prefab = "homelandchallengetower.seg/prefab/boss/artist.prefab";
            public const string chef_prefab = "homelandchallengetower.seg/prefab/boss/chef.prefab";
            public const string cleaner_prefab = "homelandchallengetower.seg/prefab/boss/cleaner.prefab";
            /// <summary>
            /// Although it is listed with the boss prefabs, this entry has no counterpart in
            /// animator.boss, nor a file of the same name in the ui portrait folder.
            /// </summary>
            public const string hltowernpchp_prefab = "homelandchallengetower.seg/prefab/boss/hltowernpchp.prefab";
            public const string joker_prefab = "homelandchallengetower.seg/prefab/boss/joker.prefab";
            public const string magician_prefab = "homelandchallengetower.seg/prefab/boss/magician.prefab";
            public const string tailor_prefab = "homelandchallengetower.seg/prefab/boss/tailor.prefab";
            public const string umbrellaman_prefab = "homelandchallengetower.seg/prefab/boss/umbrellaman.prefab";
            /// <summary>
            /// Eight entries matching the eight constants above, in the same order, with
            /// hltowernpchp at index 3. Code that treats every entry as one kind of prefab will
            /// also get this one.
            /// </summary>
            public static readonly string[] all = new string[]{
                "homelandchallengetower.seg/prefab/boss/artist.prefab",
                "homelandchallengetower.seg/prefab/boss/chef.prefab",
                "homelandchallengetower.seg/prefab/boss/cleaner.prefab",
                "homelandchallengetower.seg/prefab/boss/hltowernpchp.prefab",
                "homelandchallengetower.seg/prefab/boss/joker.prefab",
                "homelandchallengetower.seg/prefab/boss/magician.prefab",
                "homelandchallengetower.seg/prefab/boss/tailor.prefab",
                "homelandchallengetower.seg/prefab/boss/umbrellaman.prefab",
            };
        }

        /// <summary>
        /// Has no all array, unlike its parent and its two nested classes. Gathering every question
        /// prefab means combining hltowerquestion_prefab with _xuan_xiang.all and _ti_mu.all.
        /// </summary>
        public static class towerquestion
        {
            /// <summary>
            /// The only prefab directly inside towerquestion/; the rest of the question prefabs sit
            /// one folder deeper, in the two nested classes.
            /// </summary>
            public const string hltowerquestion_prefab = "homelandchallengetower.seg/prefab/towerquestion/hltowerquestion.prefab";

            /// <summary>
            /// The class name is written in ASCII while the folder in the path keeps its Chinese
            /// name. Paths come only from the string values, so changing the class name does not
            /// move any file, and renaming the folder means editing every string below.
            /// </summary>
            public static class _xuan_xiang
            {
                /// <summary>
                /// The parentheses and Chinese characters belong to the file name itself and must
                /// stay exactly as written, since a path is matched only as the full string.
                /// </summary>
                public const string _dan_zi_xuan_ze_lan__si__prefab = "homelandchallengetower.seg/prefab/towerquestion/选项/单字选择栏(四).prefab";
                public const string _tu_pian_xuan_ze_lan_prefab = "homelandchallengetower.seg/prefab/towerquestion/选项/图片选择栏.prefab";
                public const string _dui_cuo_xuan_ze_lan_prefab = "homelandchallengetower.seg/prefab/towerquestion/选项/对错选择栏.prefab";
                public const string _ci_zu_xuan_ze_lan_prefab = "homelandchallengetower.seg/prefab/towerquestion/选项/词组选择栏.prefab";
                /// <summary>
                /// Four entries, one for each constant above, in the same order.
                /// </summary>
                public static readonly string[] all = new string[]{
                    "homelandchallengetower.seg/prefab/towerquestion/选项/单字选择栏(四).prefab",
                    "homelandchallengetower.seg/prefab/towerquestion/选项/图片选择栏.prefab",
                    "homelandchallengetower.seg/prefab/towerquestion/选项/对错选择栏.prefab",
                    "homelandchallengetower.seg/prefab/towerquestion/选项/词组选择栏.prefab",
                };
            }

            /// <summary>
            /// A second class with this same name exists under ui, pointing at a different folder
            /// (ui/ rather than prefab/towerquestion/). References must keep the outer class name
            /// to reach the intended set.
            /// </summary>
            public static class _ti_mu
            {
                public const string _tu_pian_prefab = "homelandchallengetower.seg/prefab/towerquestion/题目/图片.prefab";
                public const string _tian_zi_ge_prefab = "homelandchallengetower.seg/prefab/towerquestion/题目/田字格.prefab";
                /// <summary>
                /// The underscore and the parentheses are part of the real file name. In the
                /// constant's name, the same characters are written as underscores.
                /// </summary>
                public const string _ji_yi_zi_ka__tian_zi_ge__san__prefab = "homelandchallengetower.seg/prefab/towerquestion/题目/记忆字卡_田字格(三).prefab";
                public const string _ci_zu_qu_prefab = "homelandchallengetower.seg/prefab/towerquestion/题目/词组区.prefab";
                public const string _du_yin_prefab = "homelandchallengetower.seg/prefab/towerquestion/题目/读音.prefab";
                /// <summary>
                /// Five entries matching the five constants above. Like the sibling
                /// _xuan_xiang.all, it leaves out hltowerquestion_prefab from the parent class.
                /// </summary>
                public static readonly string[] all = new string[]{
                    "homelandchallengetower.seg/prefab/towerquestion/题目/图片.prefab",
                    "homelandchallengetower.seg/prefab/towerquestion/题目/田字格.prefab",
                    "homelandchallengetower.seg/prefab/towerquestion/题目/记忆字卡_田字格(三).prefab",
                    "homelandchallengetower.seg/prefab/towerquestion/题目/词组区.prefab",
                    "homelandchallengetower.seg/prefab/towerquestion/题目/读音.prefab",
                };
            }
        }


    }
    /// <summary>
    /// Has no constants or all array of its own; everything sits in the nested boss class, so
    /// animator.boss.all is the complete controller list.
    /// </summary>
    public static class animator
    {
        /// <summary>
        /// Twelve controllers: one for each of the seven bosses that have prefabs, and five prop
        /// controllers, for artist, chef, cleaner, joker and umbrellaman. Magician and tailor have
        /// no prop controller, so code that builds a prop name from a boss name gets no entry for
        /// those two.
        /// </summary>
        public static class boss
        {
            public const string artist_controller = "homelandchallengetower.seg/animator/boss/artist.controller";
            /// <summary>
            /// Each prop controller is declared right after its boss's controller, so in all the
            /// pairs sit side by side, as with artist at index 0 and artistprop at index 1.
            /// </summary>
            public const string artistprop_controller = "homelandchallengetower.seg/animator/boss/artistprop.controller";
            public const string chef_controller = "homelandchallengetower.seg/animator/boss/chef.controller";
            public const string chefprop_controller = "homelandchallengetower.seg/animator/boss/chefprop.controller";
            public const string cleaner_controller = "homelandchallengetower.seg/animator/boss/cleaner.controller";
            public const string cleanerprop_controller = "homelandchallengetower.seg/animator/boss/cleanerprop.controller";
            public const string joker_controller = "homelandchallengetower.seg/animator/boss/joker.controller";
            public const string jokerprop_controller = "homelandchallengetower.seg/animator/boss/jokerprop.controller";
            public const string magician_controller = "homelandchallengetower.seg/animator/boss/magician.controller";
            public const string tailor_controller = "homelandchallengetower.seg/animator/boss/tailor.controller";
            public const string umbrellaman_controller = "homelandchallengetower.seg/animator/boss/umbrellaman.controller";
            public const string umbrellamanprop_controller = "homelandchallengetower.seg/animator/boss/umbrellamanprop.controller";
            /// <summary>
            /// Twelve entries in the order of the constants above. Because prop and non-prop
            /// controllers are mixed, any filtering by kind has to go by file name.
            /// </summary>
            public static readonly string[] all = new string[]{
                "homelandchallengetower.seg/animator/boss/artist.controller",
                "homelandchallengetower.seg/animator/boss/artistprop.controller",
                "homelandchallengetower.seg/animator/boss/chef.controller",
                "homelandchallengetower.seg/animator/boss/chefprop.controller",
                "homelandchallengetower.seg/animator/boss/cleaner.controller",
                "homelandchallengetower.seg/animator/boss/cleanerprop.controller",
                "homelandchallengetower.seg/animator/boss/joker.controller",
                "homelandchallengetower.seg/animator/boss/jokerprop.controller",
                "homelandchallengetower.seg/animator/boss/magician.controller",
                "homelandchallengetower.seg/animator/boss/tailor.controller",
                "homelandchallengetower.seg/animator/boss/umbrellaman.controller",
                "homelandchallengetower.seg/animator/boss/umbrellamanprop.controller",
            };
        }


    }
    /// <summary>
    /// Has no all array and no constants of its own; its four nested folders, bgm, fenleivoice,
    /// sound and voice, each keep their own lists, which must be joined to cover all audio.
    /// </summary>
    public static class audio
    {
        /// <summary>
        /// Holds three music tracks whose names differ only in their last digit.
        /// </summary>
        public static class bgm
        {
            public const string bgmcgjld03001_ogg = "homelandchallengetower.seg/audio/bgm/bgmcgjld03001.ogg";
            public const string bgmcgjld03002_ogg = "homelandchallengetower.seg/audio/bgm/bgmcgjld03002.ogg";
            public const string bgmcgjld03003_ogg = "homelandchallengetower.seg/audio/bgm/bgmcgjld03003.ogg";
            /// <summary>
            /// Three entries, indices 0 to 2, matching bgmcgjld03001 to bgmcgjld03003 in order.
            /// </summary>
            public static readonly string[] all = new string[]{
                "homelandchallengetower.seg/audio/bgm/bgmcgjld03001.ogg",
                "homelandchallengetower.seg/audio/bgm/bgmcgjld03002.ogg",
                "homelandchallengetower.seg/audio/bgm/bgmcgjld03003.ogg",
            };
        }

        /// <summary>
        /// Holds 28 voice clips in two runs of numbers: 00309 to 00321, which is 13 files, and
        /// 00337 to 00351, which is 15. The numbers in between are not listed here; 00322 to 00324
        /// and 00334 to 00336 are in the voice class instead.
        /// </summary>
        public static class fenleivoice
        {
            /// <summary>
            /// The "vjld" prefix is shared with the voice class, but the folder differs, so two
            /// constants with the same name in the two classes would still point at different
            /// files.
            /// </summary>
            public const string vjld00309_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00309.ogg";
            public const string vjld00310_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00310.ogg";
            public const string vjld00311_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00311.ogg";
            public const string vjld00312_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00312.ogg";
            public const string vjld00313_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00313.ogg";
            public const string vjld00314_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00314.ogg";
            public const string vjld00315_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00315.ogg";
            public const string vjld00316_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00316.ogg";
            public const string vjld00317_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00317.ogg";
            public const string vjld00318_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00318.ogg";
            public const string vjld00319_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00319.ogg";
            public const string vjld00320_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00320.ogg";
            public const string vjld00321_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00321.ogg";
            /// <summary>
            /// The numbering jumps here from 00321 to 00337. A path built from a counter across
            /// that gap would name a file that has no constant here.
            /// </summary>
            public const string vjld00337_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00337.ogg";
            public const string vjld00338_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00338.ogg";
            public const string vjld00339_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00339.ogg";
            public const string vjld00340_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00340.ogg";
            public const string vjld00341_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00341.ogg";
            public const string vjld00342_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00342.ogg";
            public const string vjld00343_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00343.ogg";
            public const string vjld00344_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00344.ogg";
            public const string vjld00345_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00345.ogg";
            public const string vjld00346_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00346.ogg";
            public const string vjld00347_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00347.ogg";
            public const string vjld00348_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00348.ogg";
            public const string vjld00349_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00349.ogg";
            public const string vjld00350_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00350.ogg";
            public const string vjld00351_ogg = "homelandchallengetower.seg/audio/fenleivoice/vjld00351.ogg";
            /// <summary>
            /// 28 entries in the order of the constants: indices 0 to 12 are 00309 to 00321 and
            /// indices 13 to 27 are 00337 to 00351. An index cannot be turned into a file number
            /// without taking the gap into account.
            /// </summary>
            public static readonly string[] all = new string[]{
                "homelandchallengetower.seg/audio/fenleivoice/vjld00309.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00310.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00311.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00312.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00313.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00314.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00315.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00316.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00317.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00318.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00319.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00320.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00321.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00337.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00338.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00339.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00340.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00341.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00342.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00343.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00344.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00345.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00346.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00347.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00348.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00349.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00350.ogg",
                "homelandchallengetower.seg/audio/fenleivoice/vjld00351.ogg",
            };
        }

        /// <summary>
        /// Holds 46 sound effects, with numbered gaps (for example 02006 and 02009 are absent) and
        /// a few files that have numbered suffix variants.
        /// </summary>
        public static class sound
        {
            public const string sfxcgjld02001_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02001.ogg";
            public const string sfxcgjld02002_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02002.ogg";
            public const string sfxcgjld02003_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02003.ogg";
            /// <summary>
            /// Seven suffixed files, _1 to _7, follow the base 02003 file. In all they take indices
            /// 3 to 9, right after the base file at index 2, so a variant n sits at index 2 + n;
            /// variant 5, for example, is at index 7.
            /// </summary>
            public const string sfxcgjld02003_1_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02003_1.ogg";
            public const string sfxcgjld02003_2_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02003_2.ogg";
            public const string sfxcgjld02003_3_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02003_3.ogg";
            public const string sfxcgjld02003_4_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02003_4.ogg";
            public const string sfxcgjld02003_5_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02003_5.ogg";
            public const string sfxcgjld02003_6_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02003_6.ogg";
            public const string sfxcgjld02003_7_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02003_7.ogg";
            /// <summary>
            /// After the 02003 group the plain numbers resume, so 02004 is at index 10 in all, not
            /// index 3 as its number alone would suggest.
            /// </summary>
            public const string sfxcgjld02004_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02004.ogg";
            public const string sfxcgjld02005_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02005.ogg";
            public const string sfxcgjld02007_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02007.ogg";
            public const string sfxcgjld02008_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02008.ogg";
            public const string sfxcgjld02010_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02010.ogg";
            public const string sfxcgjld02011_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02011.ogg";
            public const string sfxcgjld02012_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02012.ogg";
            public const string sfxcgjld02013_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02013.ogg";
            public const string sfxcgjld02014_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02014.ogg";
            public const string sfxcgjld02015_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02015.ogg";
            public const string sfxcgjld02016_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02016.ogg";
            public const string sfxcgjld02017_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02017.ogg";
            public const string sfxcgjld02018_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02018.ogg";
            public const string sfxcgjld02019_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02019.ogg";
            public const string sfxcgjld02020_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02020.ogg";
            public const string sfxcgjld02021_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02021.ogg";
            public const string sfxcgjld02022_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02022.ogg";
            public const string sfxcgjld02023_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02023.ogg";
            public const string sfxcgjld02024_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02024.ogg";
            public const string sfxcgjld02025_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02025.ogg";
            public const string sfxcgjld02026_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02026.ogg";
            public const string sfxcgjld02028_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02028.ogg";
            public const string sfxcgjld02029_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02029.ogg";
            public const string sfxcgjld02030_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02030.ogg";
            public const string sfxcgjld02031_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02031.ogg";
            public const string sfxcgjld02032_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02032.ogg";
            /// <summary>
            /// The only suffixed file besides the 02003 group; it sits at index 36 in all, between
            /// 02032 at index 35 and 02035 at index 37.
            /// </summary>
            public const string sfxcgjld02032_1_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02032_1.ogg";
            public const string sfxcgjld02035_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02035.ogg";
            public const string sfxcgjld02036_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02036.ogg";
            public const string sfxcgjld02037_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02037.ogg";
            public const string sfxcgjld02038_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02038.ogg";
            public const string sfxcgjld02039_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02039.ogg";
            public const string sfxcgjld02045_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02045.ogg";
            public const string sfxcgjld02046_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02046.ogg";
            public const string sfxcgjld02047_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02047.ogg";
            public const string sfxcgjld02048_ogg = "homelandchallengetower.seg/audio/sound/sfxcgjld02048.ogg";
            /// <summary>
            /// 46 entries in the same order as the constants. Because of the suffix variants and
            /// the gaps in numbering, an entry's index is not derived from its file number and has
            /// to be looked up by string.
            /// </summary>
            public static readonly string[] all = new string[]{
                "homelandchallengetower.seg/audio/sound/sfxcgjld02001.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02002.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02003.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02003_1.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02003_2.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02003_3.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02003_4.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02003_5.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02003_6.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02003_7.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02004.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02005.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02007.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02008.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02010.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02011.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02012.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02013.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02014.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02015.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02016.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02017.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02018.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02019.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02020.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02021.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02022.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02023.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02024.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02025.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02026.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02028.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02029.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02030.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02031.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02032.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02032_1.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02035.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02036.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02037.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02038.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02039.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02045.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02046.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02047.ogg",
                "homelandchallengetower.seg/audio/sound/sfxcgjld02048.ogg",
            };
        }

        /// <summary>
        /// Holds 87 voice clips from several separate number runs. Here too the numbers have gaps,
        /// and the clip numbers do not overlap with those in fenleivoice.
        /// </summary>
        public static class voice
        {
            /// <summary>
            /// The first run, 00001 to 00004, is followed directly by 00011; 00005 to 00010 have no
            /// entry.
            /// </summary>
            public const string vjld00001_ogg = "homelandchallengetower.seg/audio/voice/vjld00001.ogg";
            public const string vjld00002_ogg = "homelandchallengetower.seg/audio/voice/vjld00002.ogg";
            public const string vjld00003_ogg = "homelandchallengetower.seg/audio/voice/vjld00003.ogg";
            public const string vjld00004_ogg = "homelandchallengetower.seg/audio/voice/vjld00004.ogg";
            public const string vjld00011_ogg = "homelandchallengetower.seg/audio/voice/vjld00011.ogg";
            public const string vjld00012_ogg = "homelandchallengetower.seg/audio/voice/vjld00012.ogg";
            public const string vjld00014_ogg = "homelandchallengetower.seg/audio/voice/vjld00014.ogg";
            public const string vjld00016_ogg = "homelandchallengetower.seg/audio/voice/vjld00016.ogg";
            public const string vjld00017_ogg = "homelandchallengetower.seg/audio/voice/vjld00017.ogg";
            public const string vjld00018_ogg = "homelandchallengetower.seg/audio/voice/vjld00018.ogg";
            public const string vjld00019_ogg = "homelandchallengetower.seg/audio/voice/vjld00019.ogg";
            public const string vjld00020_ogg = "homelandchallengetower.seg/audio/voice/vjld00020.ogg";
            public const string vjld00021_ogg = "homelandchallengetower.seg/audio/voice/vjld00021.ogg";
            public const string vjld00022_ogg = "homelandchallengetower.seg/audio/voice/vjld00022.ogg";
            public const string vjld00023_ogg = "homelandchallengetower.seg/audio/voice/vjld00023.ogg";
            public const string vjld00024_ogg = "homelandchallengetower.seg/audio/voice/vjld00024.ogg";
            public const string vjld00025_ogg = "homelandchallengetower.seg/audio/voice/vjld00025.ogg";
            public const string vjld00026_ogg = "homelandchallengetower.seg/audio/voice/vjld00026.ogg";
            public const string vjld00027_ogg = "homelandchallengetower.seg/audio/voice/vjld00027.ogg";
            public const string vjld00028_ogg = "homelandchallengetower.seg/audio/voice/vjld00028.ogg";
            public const string vjld00029_ogg = "homelandchallengetower.seg/audio/voice/vjld00029.ogg";
            public const string vjld00030_ogg = "homelandchallengetower.seg/audio/voice/vjld00030.ogg";
            public const string vjld00031_ogg = "homelandchallengetower.seg/audio/voice/vjld00031.ogg";
            public const string vjld00032_ogg = "homelandchallengetower.seg/audio/voice/vjld00032.ogg";
            public const string vjld00033_ogg = "homelandchallengetower.seg/audio/voice/vjld00033.ogg";
            public const string vjld00034_ogg = "homelandchallengetower.seg/audio/voice/vjld00034.ogg";
            public const string vjld00035_ogg = "homelandchallengetower.seg/audio/voice/vjld00035.ogg";
            public const string vjld00036_ogg = "homelandchallengetower.seg/audio/voice/vjld00036.ogg";
            public const string vjld00037_ogg = "homelandchallengetower.seg/audio/voice/vjld00037.ogg";
            public const string vjld00040_ogg = "homelandchallengetower.seg/audio/voice/vjld00040.ogg";
            public const string vjld00042_ogg = "homelandchallengetower.seg/audio/voice/vjld00042.ogg";
            public const string vjld00043_ogg = "homelandchallengetower.seg/audio/voice/vjld00043.ogg";
            public const string vjld00044_ogg = "homelandchallengetower.seg/audio/voice/vjld00044.ogg";
            public const string vjld00045_ogg = "homelandchallengetower.seg/audio/voice/vjld00045.ogg";
            public const string vjld00046_ogg = "homelandchallengetower.seg/audio/voice/vjld00046.ogg";
            public const string vjld00047_ogg = "homelandchallengetower.seg/audio/voice/vjld00047.ogg";
            public const string vjld00048_ogg = "homelandchallengetower.seg/audio/voice/vjld00048.ogg";
            public const string vjld00049_ogg = "homelandchallengetower.seg/audio/voice/vjld00049.ogg";
            public const string vjld00050_ogg = "homelandchallengetower.seg/audio/voice/vjld00050.ogg";
            public const string vjld00051_ogg = "homelandchallengetower.seg/audio/voice/vjld00051.ogg";
            public const string vjld00052_ogg = "homelandchallengetower.seg/audio/voice/vjld00052.ogg";
            public const string vjld00053_ogg = "homelandchallengetower.seg/audio/voice/vjld00053.ogg";
            public const string vjld00054_ogg = "homelandchallengetower.seg/audio/voice/vjld00054.ogg";
            public const string vjld00055_ogg = "homelandchallengetower.seg/audio/voice/vjld00055.ogg";
            public const string vjld00056_ogg = "homelandchallengetower.seg/audio/voice/vjld00056.ogg";
            public const string vjld00057_ogg = "homelandchallengetower.seg/audio/voice/vjld00057.ogg";
            public const string vjld00058_ogg = "homelandchallengetower.seg/audio/voice/vjld00058.ogg";
            public const string vjld00059_ogg = "homelandchallengetower.seg/audio/voice/vjld00059.ogg";
            public const string vjld00060_ogg = "homelandchallengetower.seg/audio/voice/vjld00060.ogg";
            public const string vjld00061_ogg = "homelandchallengetower.seg/audio/voice/vjld00061.ogg";
            public const string vjld00062_ogg = "homelandchallengetower.seg/audio/voice/vjld00062.ogg";
            public const string vjld00063_ogg = "homelandchallengetower.seg/audio/voice/vjld00063.ogg";
            public const string vjld00064_ogg = "homelandchallengetower.seg/audio/voice/vjld00064.ogg";
            /// <summary>
            /// The numbering jumps here from 00064 to 00265, with nothing in between in this
            /// folder.
            /// </summary>
            public const string vjld00265_ogg = "homelandchallengetower.seg/audio/voice/vjld00265.ogg";
            public const string vjld00266_ogg = "homelandchallengetower.seg/audio/voice/vjld00266.ogg";
            public const string vjld00267_ogg = "homelandchallengetower.seg/audio/voice/vjld00267.ogg";
            public const string vjld00268_ogg = "homelandchallengetower.seg/audio/voice/vjld00268.ogg";
            public const string vjld00269_ogg = "homelandchallengetower.seg/audio/voice/vjld00269.ogg";
            public const string vjld00270_ogg = "homelandchallengetower.seg/audio/voice/vjld00270.ogg";
            public const string vjld00271_ogg = "homelandchallengetower.seg/audio/voice/vjld00271.ogg";
            public const string vjld00272_ogg = "homelandchallengetower.seg/audio/voice/vjld00272.ogg";
            public const string vjld00273_ogg = "homelandchallengetower.seg/audio/voice/vjld00273.ogg";
            public const string vjld00275_ogg = "homelandchallengetower.seg/audio/voice/vjld00275.ogg";
            public const string vjld00276_ogg = "homelandchallengetower.seg/audio/voice/vjld00276.ogg";
            public const string vjld00277_ogg = "homelandchallengetower.seg/audio/voice/vjld00277.ogg";
            public const string vjld00278_ogg = "homelandchallengetower.seg/audio/voice/vjld00278.ogg";
            public const string vjld00279_ogg = "homelandchallengetower.seg/audio/voice/vjld00279.ogg";
            public const string vjld00280_ogg = "homelandchallengetower.seg/audio/voice/vjld00280.ogg";
            public const string vjld00281_ogg = "homelandchallengetower.seg/audio/voice/vjld00281.ogg";
            public const string vjld00297_ogg = "homelandchallengetower.seg/audio/voice/vjld00297.ogg";
            public const string vjld00298_ogg = "homelandchallengetower.seg/audio/voice/vjld00298.ogg";
            public const string vjld00302_ogg = "homelandchallengetower.seg/audio/voice/vjld00302.ogg";
            public const string vjld00303_ogg = "homelandchallengetower.seg/audio/voice/vjld00303.ogg";
            public const string vjld00304_ogg = "homelandchallengetower.seg/audio/voice/vjld00304.ogg";
            public const string vjld00305_ogg = "homelandchallengetower.seg/audio/voice/vjld00305.ogg";
            public const string vjld00306_ogg = "homelandchallengetower.seg/audio/voice/vjld00306.ogg";
            public const string vjld00308_ogg = "homelandchallengetower.seg/audio/voice/vjld00308.ogg";
            /// <summary>
            /// These three numbers fall between the two fenleivoice runs (00321 and 00337) but live
            /// in voice/, so they are reached through this class and not through fenleivoice.
            /// </summary>
            public const string vjld00322_ogg = "homelandchallengetower.seg/audio/voice/vjld00322.ogg";
            public const string vjld00323_ogg = "homelandchallengetower.seg/audio/voice/vjld00323.ogg";
            public const string vjld00324_ogg = "homelandchallengetower.seg/audio/voice/vjld00324.ogg";
            public const string vjld00334_ogg = "homelandchallengetower.seg/audio/voice/vjld00334.ogg";
            public const string vjld00335_ogg = "homelandchallengetower.seg/audio/voice/vjld00335.ogg";
            public const string vjld00336_ogg = "homelandchallengetower.seg/audio/voice/vjld00336.ogg";
            public const string vjld00352_ogg = "homelandchallengetower.seg/audio/voice/vjld00352.ogg";
            public const string vjld00353_ogg = "homelandchallengetower.seg/audio/voice/vjld00353.ogg";
            public const string vjld00354_ogg = "homelandchallengetower.seg/audio/voice/vjld00354.ogg";
            public const string vjld00355_ogg = "homelandchallengetower.seg/audio/voice/vjld00355.ogg";
            /// <summary>
            /// 87 entries in the order of the constants above. Every reader gets the same array
            /// instance, so a caller that wants to reorder or filter the clips should copy it
            /// first.
            /// </summary>
            public static readonly string[] all = new string[]{
                "homelandchallengetower.seg/audio/voice/vjld00001.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00002.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00003.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00004.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00011.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00012.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00014.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00016.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00017.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00018.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00019.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00020.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00021.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00022.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00023.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00024.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00025.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00026.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00027.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00028.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00029.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00030.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00031.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00032.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00033.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00034.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00035.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00036.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00037.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00040.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00042.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00043.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00044.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00045.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00046.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00047.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00048.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00049.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00050.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00051.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00052.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00053.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00054.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00055.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00056.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00057.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00058.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00059.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00060.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00061.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00062.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00063.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00064.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00265.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00266.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00267.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00268.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00269.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00270.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00271.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00272.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00273.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00275.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00276.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00277.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00278.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00279.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00280.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00281.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00297.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00298.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00302.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00303.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00304.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00305.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00306.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00308.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00322.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00323.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00324.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00334.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00335.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00336.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00352.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00353.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00354.ogg",
                "homelandchallengetower.seg/audio/voice/vjld00355.ogg",
            };
        }


    }
    /// <summary>
    /// Has no all array; its nested classes cover portraits, question cards and the settlement
    /// screen, each with its own list, and the settlement class only through its two subfolders.
    /// </summary>
    public static class ui
    {
        /// <summary>
        /// Holds seven portrait images, one per boss that has a controller in animator.boss.
        /// hltowernpchp has no portrait here.
        /// </summary>
        public static class boss_tou_xiang
        {
            public const string _chu_shi_tou_xiang_png = "homelandchallengetower.seg/ui/boss头像/厨师头像.png";
            public const string _xiao_chou_tou_xiang_png = "homelandchallengetower.seg/ui/boss头像/小丑头像.png";
            public const string _da_san_ren_tou_xiang_png = "homelandchallengetower.seg/ui/boss头像/打伞人头像.png";
            public const string _qing_jie_gong_tou_xiang_png = "homelandchallengetower.seg/ui/boss头像/清洁工头像.png";
            public const string _hua_jia_tou_xiang_png = "homelandchallengetower.seg/ui/boss头像/画家头像.png";
            public const string _cai_feng_tou_xiang_png = "homelandchallengetower.seg/ui/boss头像/裁缝头像.png";
            public const string _mo_shu_shi_tou_xiang_png = "homelandchallengetower.seg/ui/boss头像/魔术师头像.png";
            /// <summary>
            /// Seven entries matching the constants above in order. Their position does not line up
            /// with animator.boss.all or prefab.boss.all, whose order and contents differ.
            /// </summary>
            public static readonly string[] all = new string[]{
                "homelandchallengetower.seg/ui/boss头像/厨师头像.png",
                "homelandchallengetower.seg/ui/boss头像/小丑头像.png",
                "homelandchallengetower.seg/ui/boss头像/打伞人头像.png",
                "homelandchallengetower.seg/ui/boss头像/清洁工头像.png",
                "homelandchallengetower.seg/ui/boss头像/画家头像.png",
                "homelandchallengetower.seg/ui/boss头像/裁缝头像.png",
                "homelandchallengetower.seg/ui/boss头像/魔术师头像.png",
            };
        }

        /// <summary>
        /// Holds nine card images: three card sets, each with three files, and each file matching
        /// one of the three states its constant name marks. Not the same as the _ti_mu class under
        /// prefab.towerquestion.
        /// </summary>
        public static class _ti_mu
        {
            public const string _zi_xuan_xiang_ka__dui_png = "homelandchallengetower.seg/ui/题目/字选项卡-对.png";
            public const string _zi_xuan_xiang_ka__cuo_png = "homelandchallengetower.seg/ui/题目/字选项卡-错.png";
            public const string _zi_xuan_xiang_ka__mo_ren_png = "homelandchallengetower.seg/ui/题目/字选项卡-默认.png";
            /// <summary>
            /// The last part of the file name in this set differs from that of the other two sets,
            /// so a path built by changing only the set part of another card's path would not match
            /// any file here.
            /// </summary>
            public const string _ci_xuan_xiang_ka__zheng_que_png = "homelandchallengetower.seg/ui/题目/词选项卡-正确.png";
            public const string _ci_xuan_xiang_ka__cuo_wu_png = "homelandchallengetower.seg/ui/题目/词选项卡-错误.png";
            public const string _ci_xuan_xiang_ka__mo_ren_png = "homelandchallengetower.seg/ui/题目/词选项卡-默认.png";
            public const string _fei_zi_xuan_xiang_ka__dui_png = "homelandchallengetower.seg/ui/题目/非字选项卡-对.png";
            public const string _fei_zi_xuan_xiang_ka__cuo_png = "homelandchallengetower.seg/ui/题目/非字选项卡-错.png";
            public const string _fei_zi_xuan_xiang_ka__mo_ren_png = "homelandchallengetower.seg/ui/题目/非字选项卡-默认.png";
            /// <summary>
            /// Nine entries in groups of three, in the order of the sets above: indices 0 to 2 are
            /// the first set, 3 to 5 the second and 6 to 8 the third, each group in the same state
            /// order as its constants.
            /// </summary>
            public static readonly string[] all = new string[]{
                "homelandchallengetower.seg/ui/题目/字选项卡-对.png",
                "homelandchallengetower.seg/ui/题目/字选项卡-错.png",
                "homelandchallengetower.seg/ui/题目/字选项卡-默认.png",
                "homelandchallengetower.seg/ui/题目/词选项卡-正确.png",
                "homelandchallengetower.seg/ui/题目/词选项卡-错误.png",
                "homelandchallengetower.seg/ui/题目/词选项卡-默认.png",
                "homelandchallengetower.seg/ui/题目/非字选项卡-对.png",
                "homelandchallengetower.seg/ui/题目/非字选项卡-错.png",
                "homelandchallengetower.seg/ui/题目/非字选项卡-默认.png",
            };
        }

        /// <summary>
        /// Has no constants or all array of its own; its files are split between the two nested
        /// subfolders, and the two lists must be joined to get every settlement image.
        /// </summary>
        public static class _jie_suan_jie_mian
        {
            /// <summary>
            /// Holds one image per decimal digit, from 0 to 9, with the digit as the whole file
            /// name.
            /// </summary>
            public static class _shu_zi
            {
                /// <summary>
                /// The file name is just the digit; the constant name starts with an underscore
                /// because C# identifiers cannot begin with a digit.
                /// </summary>
                public const string _0_png = "homelandchallengetower.seg/ui/结算界面/数字/0.png";
                public const string _1_png = "homelandchallengetower.seg/ui/结算界面/数字/1.png";
                public const string _2_png = "homelandchallengetower.seg/ui/结算界面/数字/2.png";
                public const string _3_png = "homelandchallengetower.seg/ui/结算界面/数字/3.png";
                public const string _4_png = "homelandchallengetower.seg/ui/结算界面/数字/4.png";
                public const string _5_png = "homelandchallengetower.seg/ui/结算界面/数字/5.png";
                public const string _6_png = "homelandchallengetower.seg/ui/结算界面/数字/6.png";
                public const string _7_png = "homelandchallengetower.seg/ui/结算界面/数字/7.png";
                public const string _8_png = "homelandchallengetower.seg/ui/结算界面/数字/8.png";
                public const string _9_png = "homelandchallengetower.seg/ui/结算界面/数字/9.png";
                /// <summary>
                /// Entry d is the image of digit d for every d from 0 to 9, so all[7] is the path
                /// ending in 7.png. A number such as 305 can be drawn from all[3], all[0] and
                /// all[5] in turn; an index outside 0 to 9 throws IndexOutOfRangeException.
                /// </summary>
                public static readonly string[] all = new string[]{
                    "homelandchallengetower.seg/ui/结算界面/数字/0.png",
                    "homelandchallengetower.seg/ui/结算界面/数字/1.png",
                    "homelandchallengetower.seg/ui/结算界面/数字/2.png",
                    "homelandchallengetower.seg/ui/结算界面/数字/3.png",
                    "homelandchallengetower.seg/ui/结算界面/数字/4.png",
                    "homelandchallengetower.seg/ui/结算界面/数字/5.png",
                    "homelandchallengetower.seg/ui/结算界面/数字/6.png",
                    "homelandchallengetower.seg/ui/结算界面/数字/7.png",
                    "homelandchallengetower.seg/ui/结算界面/数字/8.png",
                    "homelandchallengetower.seg/ui/结算界面/数字/9.png",
                };
            }

            /// <summary>
            /// Holds seven title images for the settlement screen, one file per title.
            /// </summary>
            public static class _chen_hao
            {
                public const string _zi_xing_tan_suo_jia_png = "homelandchallengetower.seg/ui/结算界面/称号/字形探索家.png";
                public const string _han_zi_quan_neng_wang_png = "homelandchallengetower.seg/ui/结算界面/称号/汉字全能王.png";
                public const string _han_zi_da_shi_png = "homelandchallengetower.seg/ui/结算界面/称号/汉字大师.png";
                public const string _han_zi_xue_xi_zhi_shen_png = "homelandchallengetower.seg/ui/结算界面/称号/汉字学习之神.png";
                public const string _han_zi_da_ren_png = "homelandchallengetower.seg/ui/结算界面/称号/汉字达人.png";
                public const string _han_zi_gao_shou_png = "homelandchallengetower.seg/ui/结算界面/称号/汉字高手.png";
                public const string _ren_du_quan_neng_wang_png = "homelandchallengetower.seg/ui/结算界面/称号/认读全能王.png";
                /// <summary>
                /// Seven entries in the order of the constants above; the order shown gives no
                /// ranking among the titles.
                /// </summary>
                public static readonly string[] all = new string[]{
                    "homelandchallengetower.seg/ui/结算界面/称号/字形探索家.png",
                    "homelandchallengetower.seg/ui/结算界面/称号/汉字全能王.png",
                    "homelandchallengetower.seg/ui/结算界面/称号/汉字大师.png",
                    "homelandchallengetower.seg/ui/结算界面/称号/汉字学习之神.png",
                    "homelandchallengetower.seg/ui/结算界面/称号/汉字达人.png",
                    "homelandchallengetower.seg/ui/结算界面/称号/汉字高手.png",
                    "homelandchallengetower.seg/ui/结算界面/称号/认读全能王.png",
                };
            }
        }


    }
    /// <summary>
    /// Holds a single material and, unlike most classes here, no all array, so this is the one
    /// place where that file is named.
    /// </summary>
    public static class material
    {
        /// <summary>
        /// The only asset in the segment with the .mat extension.
        /// </summary>
        public const string clockmat_mat = "homelandchallengetower.seg/material/clockmat.mat";
    }

}
}
