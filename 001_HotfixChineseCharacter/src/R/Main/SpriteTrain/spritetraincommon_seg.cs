/*
 * Lists the relative path of each asset under spritetraincommon.seg as a string constant, with
 * nested static classes that follow the folder tree: animator, material, prefab, audio (split into
 * bgm, sound, traintitlevoice and voice) and ui. Each value is built the same way: the segment
 * folder, then the class chain as subfolders, then the file name, so
 * spritetraincommon_seg.audio.bgm.bgmcgszb01001_ogg is
 * "spritetraincommon.seg/audio/bgm/bgmcgszb01001.ogg". Each innermost folder class ends with an
 * `all` array that repeats its constants in declaration order. The outer classes
 * spritetraincommon_seg, audio and ui have no `all` array. No methods or mutable fields exist
 * here, so there is no call order to keep.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    /// <summary>
    /// Serves only as a container and declares no constants of its own, so every path sits in one
    /// of the folder classes below. The members are const, so the compiler copies each value into
    /// the code that uses it. A changed path therefore reaches code in other assemblies only after
    /// that code is rebuilt.
    /// </summary>
    public static class spritetraincommon_seg
    {
        /// <summary>
        /// Holds the paths of three .controller files. Two of the file names are not ASCII, and
        /// their identifiers begin with an underscore and are spelled differently from the file.
        /// Only the string value carries the real file name, so any lookup has to match those exact
        /// characters rather than the identifier.
        /// </summary>
        public static class animator
        {
            /// <remarks>
            /// *.controller
            /// </remarks>
            public const string sprite_train_controller = "spritetraincommon.seg/animator/sprite_train.controller";

            /// <remarks>
            /// *.controller
            /// </remarks>
            public const string _la_ba_hua_controller = "spritetraincommon.seg/animator/喇叭花.controller";

            /// <remarks>
            /// *.controller
            /// </remarks>
            public const string _mai_ke_feng_controller = "spritetraincommon.seg/animator/麦克风.controller";

            /// <summary>
            /// Holds three entries in declaration order: sprite_train_controller, then
            /// _la_ba_hua_controller, then _mai_ke_feng_controller. As a static readonly field it
            /// is filled by the class's type initializer no later than the first read of `all`, and
            /// every read returns the same array instance. Reading one of the const fields above
            /// does not depend on that step, because const values are fixed when the code is
            /// compiled.
            /// </summary>
            public static readonly string[] all = new[] {
                spritetraincommon_seg.animator.sprite_train_controller,
                spritetraincommon_seg.animator._la_ba_hua_controller,
                spritetraincommon_seg.animator._mai_ke_feng_controller,
            };
        }

        /// <summary>
        /// Holds four .mat paths that share one base file name; three of them add an underscore and
        /// a suffix before the extension. Where the file name has that underscore, the identifier
        /// shows a double underscore. So _xie_zi_bi_shua_mat maps to the plain base name, and
        /// _xie_zi_bi_shua__hua_mat maps to the base name followed by "_" and its suffix.
        /// </summary>
        public static class material
        {
            /// <remarks>
            /// *.mat
            /// </remarks>
            public const string _xie_zi_bi_shua_mat = "spritetraincommon.seg/material/写字笔刷.mat";

            /// <remarks>
            /// *.mat
            /// </remarks>
            public const string _xie_zi_bi_shua__da_bing_mat = "spritetraincommon.seg/material/写字笔刷_大饼.mat";

            /// <remarks>
            /// *.mat
            /// </remarks>
            public const string _xie_zi_bi_shua__hua_mat = "spritetraincommon.seg/material/写字笔刷_花.mat";

            /// <remarks>
            /// *.mat
            /// </remarks>
            public const string _xie_zi_bi_shua__cao_mei_mat = "spritetraincommon.seg/material/写字笔刷_草莓.mat";

            /// <summary>
            /// Holds four entries: the base material first, then the three suffixed variants,
            /// matching the declaration order. Code that picks a material by its position in this
            /// array depends on that order. Inserting a constant in the middle shifts every later
            /// index by one; for example, _xie_zi_bi_shua__cao_mei_mat would move from index 3 to
            /// index 4.
            /// </summary>
            public static readonly string[] all = new[] {
                spritetraincommon_seg.material._xie_zi_bi_shua_mat,
                spritetraincommon_seg.material._xie_zi_bi_shua__da_bing_mat,
                spritetraincommon_seg.material._xie_zi_bi_shua__hua_mat,
                spritetraincommon_seg.material._xie_zi_bi_shua__cao_mei_mat,
            };
        }

        /// <summary>
        /// Holds eleven prefab paths of shared pieces, each placed directly in the prefab folder
        /// with no subfolders. Each identifier is the file name with ".prefab" written as
        /// "_prefab". For example, writepanel_prefab is
        /// "spritetraincommon.seg/prefab/writepanel.prefab".
        /// </summary>
        public static class prefab
        {
            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string circleprogress_prefab = "spritetraincommon.seg/prefab/circleprogress.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string lookbutton_prefab = "spritetraincommon.seg/prefab/lookbutton.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string numberprogress_prefab = "spritetraincommon.seg/prefab/numberprogress.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string readflowerparent_prefab = "spritetraincommon.seg/prefab/readflowerparent.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string readlistener_prefab = "spritetraincommon.seg/prefab/readlistener.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string readspesker_prefab = "spritetraincommon.seg/prefab/readspesker.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string sentencebutton_prefab = "spritetraincommon.seg/prefab/sentencebutton.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string sentencesurebutton_prefab = "spritetraincommon.seg/prefab/sentencesurebutton.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string ui_wnd_wordtablereport_prefab = "spritetraincommon.seg/prefab/ui_wnd_wordtablereport.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string wordgrouppanel_prefab = "spritetraincommon.seg/prefab/wordgrouppanel.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string writepanel_prefab = "spritetraincommon.seg/prefab/writepanel.prefab";

            /// <summary>
            /// Holds all eleven prefab paths, circleprogress_prefab first and writepanel_prefab
            /// last at index 10, in the same order as the constants. This list and the constants
            /// are kept in step by hand. A constant added above but not here stays reachable by
            /// name, but anything that iterates `all` skips it.
            /// </summary>
            public static readonly string[] all = new[] {
                spritetraincommon_seg.prefab.circleprogress_prefab,
                spritetraincommon_seg.prefab.lookbutton_prefab,
                spritetraincommon_seg.prefab.numberprogress_prefab,
                spritetraincommon_seg.prefab.readflowerparent_prefab,
                spritetraincommon_seg.prefab.readlistener_prefab,
                spritetraincommon_seg.prefab.readspesker_prefab,
                spritetraincommon_seg.prefab.sentencebutton_prefab,
                spritetraincommon_seg.prefab.sentencesurebutton_prefab,
                spritetraincommon_seg.prefab.ui_wnd_wordtablereport_prefab,
                spritetraincommon_seg.prefab.wordgrouppanel_prefab,
                spritetraincommon_seg.prefab.writepanel_prefab,
            };
        }

        /// <summary>
        /// Groups four audio folders and declares no paths and no `all` array itself. Gathering
        /// every audio path of this segment therefore means joining bgm.all, sound.all,
        /// traintitlevoice.all and voice.all. Each of those is a separate nested type whose `all`
        /// array is built by its own type initializer, so using one list does not build the others.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Holds seven .ogg paths in audio/bgm, with the digits of each file name kept
            /// unchanged in the identifier; bgmcgszb01025_ogg, for example, points at
            /// audio/bgm/bgmcgszb01025.ogg. A bgm file and a sound file with the same digits are
            /// separate paths. For instance, bgmcgszb01056 here and sfxcgszb01056 under
            /// spritetrainfruitstring.seg differ in both prefix and segment.
            /// </summary>
            public static class bgm
            {
                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string bgmcgszb01001_ogg = "spritetraincommon.seg/audio/bgm/bgmcgszb01001.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string bgmcgszb01009_ogg = "spritetraincommon.seg/audio/bgm/bgmcgszb01009.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string bgmcgszb01025_ogg = "spritetraincommon.seg/audio/bgm/bgmcgszb01025.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string bgmcgszb01028_ogg = "spritetraincommon.seg/audio/bgm/bgmcgszb01028.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string bgmcgszb01040_ogg = "spritetraincommon.seg/audio/bgm/bgmcgszb01040.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string bgmcgszb01042_ogg = "spritetraincommon.seg/audio/bgm/bgmcgszb01042.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string bgmcgszb01056_ogg = "spritetraincommon.seg/audio/bgm/bgmcgszb01056.ogg";

                /// <summary>
                /// Holds seven entries in declaration order: 01001, 01009, 01025, 01028, 01040,
                /// 01042, 01056. An entry's index is only its position in this list and is not
                /// derived from the digits in its name. For example, all[2] is bgmcgszb01025_ogg
                /// and all[6] is bgmcgszb01056_ogg.
                /// </summary>
                public static readonly string[] all = new[] {
                    spritetraincommon_seg.audio.bgm.bgmcgszb01001_ogg,
                    spritetraincommon_seg.audio.bgm.bgmcgszb01009_ogg,
                    spritetraincommon_seg.audio.bgm.bgmcgszb01025_ogg,
                    spritetraincommon_seg.audio.bgm.bgmcgszb01028_ogg,
                    spritetraincommon_seg.audio.bgm.bgmcgszb01040_ogg,
                    spritetraincommon_seg.audio.bgm.bgmcgszb01042_ogg,
                    spritetraincommon_seg.audio.bgm.bgmcgszb01056_ogg,
                };
            }

            /// <summary>
            /// Holds fifteen .ogg paths in audio/sound. Most names share the sfxcgszb prefix, but
            /// sfxcgfx01039 and sfxcgxzty150 do not, and sfxcgxzty150 has a shorter numeric tail.
            /// The names therefore do not follow one pattern, and a path cannot be formed from a
            /// number alone; take it from the constant or from `all`.
            /// </summary>
            public static class sound
            {
                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgfx01039_ogg = "spritetraincommon.seg/audio/sound/sfxcgfx01039.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb00001_ogg = "spritetraincommon.seg/audio/sound/sfxcgszb00001.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb00002_ogg = "spritetraincommon.seg/audio/sound/sfxcgszb00002.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb00005_ogg = "spritetraincommon.seg/audio/sound/sfxcgszb00005.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb00006_ogg = "spritetraincommon.seg/audio/sound/sfxcgszb00006.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01004_ogg = "spritetraincommon.seg/audio/sound/sfxcgszb01004.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01038_ogg = "spritetraincommon.seg/audio/sound/sfxcgszb01038.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01060_ogg = "spritetraincommon.seg/audio/sound/sfxcgszb01060.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01061_ogg = "spritetraincommon.seg/audio/sound/sfxcgszb01061.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01062_ogg = "spritetraincommon.seg/audio/sound/sfxcgszb01062.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01063_ogg = "spritetraincommon.seg/audio/sound/sfxcgszb01063.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01064_ogg = "spritetraincommon.seg/audio/sound/sfxcgszb01064.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01065_ogg = "spritetraincommon.seg/audio/sound/sfxcgszb01065.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01066_ogg = "spritetraincommon.seg/audio/sound/sfxcgszb01066.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgxzty150_ogg = "spritetraincommon.seg/audio/sound/sfxcgxzty150.ogg";

                /// <summary>
                /// Holds fifteen entries in declaration order. That order puts sfxcgfx01039_ogg at
                /// index 0, sfxcgszb00001_ogg at index 1, sfxcgszb01066_ogg at index 13 and
                /// sfxcgxzty150_ogg last at index 14.
                /// </summary>
                public static readonly string[] all = new[] {
                    spritetraincommon_seg.audio.sound.sfxcgfx01039_ogg,
                    spritetraincommon_seg.audio.sound.sfxcgszb00001_ogg,
                    spritetraincommon_seg.audio.sound.sfxcgszb00002_ogg,
                    spritetraincommon_seg.audio.sound.sfxcgszb00005_ogg,
                    spritetraincommon_seg.audio.sound.sfxcgszb00006_ogg,
                    spritetraincommon_seg.audio.sound.sfxcgszb01004_ogg,
                    spritetraincommon_seg.audio.sound.sfxcgszb01038_ogg,
                    spritetraincommon_seg.audio.sound.sfxcgszb01060_ogg,
                    spritetraincommon_seg.audio.sound.sfxcgszb01061_ogg,
                    spritetraincommon_seg.audio.sound.sfxcgszb01062_ogg,
                    spritetraincommon_seg.audio.sound.sfxcgszb01063_ogg,
                    spritetraincommon_seg.audio.sound.sfxcgszb01064_ogg,
                    spritetraincommon_seg.audio.sound.sfxcgszb01065_ogg,
                    spritetraincommon_seg.audio.sound.sfxcgszb01066_ogg,
                    spritetraincommon_seg.audio.sound.sfxcgxzty150_ogg,
                };
            }

            /// <summary>
            /// Holds twenty-two .ogg paths under audio/traintitlevoice, each named with a vfx01
            /// prefix. The voice folder holds names that start with vfx02 through vfx09. Both
            /// folders use the vfx prefix, but their full paths differ in the folder part, so no
            /// string here equals one in the voice class.
            /// </summary>
            public static class traintitlevoice
            {
                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01001_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01001.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01002_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01002.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01003_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01003.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01004_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01004.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01005_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01005.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01006_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01006.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01007_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01007.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01008_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01008.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01009_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01009.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01010_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01010.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01011_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01011.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01013_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01013.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01014_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01014.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01015_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01015.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01016_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01016.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01017_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01017.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01018_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01018.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01019_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01019.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01020_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01020.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01021_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01021.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01022_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01022.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx01023_ogg = "spritetraincommon.seg/audio/traintitlevoice/vfx01023.ogg";

                /// <summary>
                /// Holds twenty-two entries in declaration order. Index and name digits drift apart
                /// partway through: all[0] is vfx01001_ogg and all[10] is vfx01011_ogg, but all[11]
                /// is vfx01013_ogg. An index therefore cannot be turned into a file number by
                /// adding 1 after position 10, and all[21] is vfx01023_ogg.
                /// </summary>
                public static readonly string[] all = new[] {
                    spritetraincommon_seg.audio.traintitlevoice.vfx01001_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01002_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01003_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01004_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01005_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01006_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01007_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01008_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01009_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01010_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01011_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01013_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01014_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01015_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01016_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01017_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01018_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01019_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01020_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01021_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01022_ogg,
                    spritetraincommon_seg.audio.traintitlevoice.vfx01023_ogg,
                };
            }

            /// <summary>
            /// Holds forty-seven .ogg paths in audio/voice, named from vfx02002 to vfx09016. The
            /// two digits after "vfx0" split the names into groups 2 through 9. The constants are
            /// declared group by group, in ascending order inside each group.
            /// </summary>
            public static class voice
            {
                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx02002_ogg = "spritetraincommon.seg/audio/voice/vfx02002.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx02003_ogg = "spritetraincommon.seg/audio/voice/vfx02003.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx02004_ogg = "spritetraincommon.seg/audio/voice/vfx02004.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx02005_ogg = "spritetraincommon.seg/audio/voice/vfx02005.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx02006_ogg = "spritetraincommon.seg/audio/voice/vfx02006.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx02007_ogg = "spritetraincommon.seg/audio/voice/vfx02007.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx03001_ogg = "spritetraincommon.seg/audio/voice/vfx03001.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx03002_ogg = "spritetraincommon.seg/audio/voice/vfx03002.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx03003_ogg = "spritetraincommon.seg/audio/voice/vfx03003.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx03004_ogg = "spritetraincommon.seg/audio/voice/vfx03004.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx04001_ogg = "spritetraincommon.seg/audio/voice/vfx04001.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx04002_ogg = "spritetraincommon.seg/audio/voice/vfx04002.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx04003_ogg = "spritetraincommon.seg/audio/voice/vfx04003.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx04004_ogg = "spritetraincommon.seg/audio/voice/vfx04004.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx04005_ogg = "spritetraincommon.seg/audio/voice/vfx04005.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx05001_ogg = "spritetraincommon.seg/audio/voice/vfx05001.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx05002_ogg = "spritetraincommon.seg/audio/voice/vfx05002.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx06001_ogg = "spritetraincommon.seg/audio/voice/vfx06001.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx06002_ogg = "spritetraincommon.seg/audio/voice/vfx06002.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx06003_ogg = "spritetraincommon.seg/audio/voice/vfx06003.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx06004_ogg = "spritetraincommon.seg/audio/voice/vfx06004.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx06005_ogg = "spritetraincommon.seg/audio/voice/vfx06005.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx06006_ogg = "spritetraincommon.seg/audio/voice/vfx06006.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx06007_ogg = "spritetraincommon.seg/audio/voice/vfx06007.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx06008_ogg = "spritetraincommon.seg/audio/voice/vfx06008.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx07001_ogg = "spritetraincommon.seg/audio/voice/vfx07001.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08001_ogg = "spritetraincommon.seg/audio/voice/vfx08001.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08002_ogg = "spritetraincommon.seg/audio/voice/vfx08002.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08003_ogg = "spritetraincommon.seg/audio/voice/vfx08003.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08005_ogg = "spritetraincommon.seg/audio/voice/vfx08005.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08007_ogg = "spritetraincommon.seg/audio/voice/vfx08007.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08008_ogg = "spritetraincommon.seg/audio/voice/vfx08008.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08009_ogg = "spritetraincommon.seg/audio/voice/vfx08009.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08010_ogg = "spritetraincommon.seg/audio/voice/vfx08010.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08011_ogg = "spritetraincommon.seg/audio/voice/vfx08011.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08012_ogg = "spritetraincommon.seg/audio/voice/vfx08012.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08013_ogg = "spritetraincommon.seg/audio/voice/vfx08013.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08014_ogg = "spritetraincommon.seg/audio/voice/vfx08014.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08015_ogg = "spritetraincommon.seg/audio/voice/vfx08015.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08016_ogg = "spritetraincommon.seg/audio/voice/vfx08016.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08017_ogg = "spritetraincommon.seg/audio/voice/vfx08017.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08018_ogg = "spritetraincommon.seg/audio/voice/vfx08018.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08019_ogg = "spritetraincommon.seg/audio/voice/vfx08019.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08020_ogg = "spritetraincommon.seg/audio/voice/vfx08020.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08021_ogg = "spritetraincommon.seg/audio/voice/vfx08021.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx08022_ogg = "spritetraincommon.seg/audio/voice/vfx08022.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string vfx09016_ogg = "spritetraincommon.seg/audio/voice/vfx09016.ogg";

                /// <summary>
                /// Holds forty-seven entries in declaration order, so the first is vfx02002_ogg at
                /// index 0 and the last is vfx09016_ogg at index 46. Index and digits do not line
                /// up: vfx08003_ogg sits at index 28, vfx08005_ogg follows it directly at index 29,
                /// and vfx08022_ogg is at index 45.
                /// </summary>
                public static readonly string[] all = new[] {
                    spritetraincommon_seg.audio.voice.vfx02002_ogg,
                    spritetraincommon_seg.audio.voice.vfx02003_ogg,
                    spritetraincommon_seg.audio.voice.vfx02004_ogg,
                    spritetraincommon_seg.audio.voice.vfx02005_ogg,
                    spritetraincommon_seg.audio.voice.vfx02006_ogg,
                    spritetraincommon_seg.audio.voice.vfx02007_ogg,
                    spritetraincommon_seg.audio.voice.vfx03001_ogg,
                    spritetraincommon_seg.audio.voice.vfx03002_ogg,
                    spritetraincommon_seg.audio.voice.vfx03003_ogg,
                    spritetraincommon_seg.audio.voice.vfx03004_ogg,
                    spritetraincommon_seg.audio.voice.vfx04001_ogg,
                    spritetraincommon_seg.audio.voice.vfx04002_ogg,
                    spritetraincommon_seg.audio.voice.vfx04003_ogg,
                    spritetraincommon_seg.audio.voice.vfx04004_ogg,
                    spritetraincommon_seg.audio.voice.vfx04005_ogg,
                    spritetraincommon_seg.audio.voice.vfx05001_ogg,
                    spritetraincommon_seg.audio.voice.vfx05002_ogg,
                    spritetraincommon_seg.audio.voice.vfx06001_ogg,
                    spritetraincommon_seg.audio.voice.vfx06002_ogg,
                    spritetraincommon_seg.audio.voice.vfx06003_ogg,
                    spritetraincommon_seg.audio.voice.vfx06004_ogg,
                    spritetraincommon_seg.audio.voice.vfx06005_ogg,
                    spritetraincommon_seg.audio.voice.vfx06006_ogg,
                    spritetraincommon_seg.audio.voice.vfx06007_ogg,
                    spritetraincommon_seg.audio.voice.vfx06008_ogg,
                    spritetraincommon_seg.audio.voice.vfx07001_ogg,
                    spritetraincommon_seg.audio.voice.vfx08001_ogg,
                    spritetraincommon_seg.audio.voice.vfx08002_ogg,
                    spritetraincommon_seg.audio.voice.vfx08003_ogg,
                    spritetraincommon_seg.audio.voice.vfx08005_ogg,
                    spritetraincommon_seg.audio.voice.vfx08007_ogg,
                    spritetraincommon_seg.audio.voice.vfx08008_ogg,
                    spritetraincommon_seg.audio.voice.vfx08009_ogg,
                    spritetraincommon_seg.audio.voice.vfx08010_ogg,
                    spritetraincommon_seg.audio.voice.vfx08011_ogg,
                    spritetraincommon_seg.audio.voice.vfx08012_ogg,
                    spritetraincommon_seg.audio.voice.vfx08013_ogg,
                    spritetraincommon_seg.audio.voice.vfx08014_ogg,
                    spritetraincommon_seg.audio.voice.vfx08015_ogg,
                    spritetraincommon_seg.audio.voice.vfx08016_ogg,
                    spritetraincommon_seg.audio.voice.vfx08017_ogg,
                    spritetraincommon_seg.audio.voice.vfx08018_ogg,
                    spritetraincommon_seg.audio.voice.vfx08019_ogg,
                    spritetraincommon_seg.audio.voice.vfx08020_ogg,
                    spritetraincommon_seg.audio.voice.vfx08021_ogg,
                    spritetraincommon_seg.audio.voice.vfx08022_ogg,
                    spritetraincommon_seg.audio.voice.vfx09016_ogg,
                };
            }
        }

        /// <summary>
        /// Serves as a container for UI image folders. It declares only the _gen_du class and no
        /// `all` array of its own, so the only list of UI paths in this segment is _gen_du.all.
        /// </summary>
        public static class ui
        {
            /// <summary>
            /// Holds three .png paths in a subfolder whose name is not ASCII. The class name
            /// _gen_du and the folder in the string are written differently, so the class chain
            /// does not spell out the path, and the string value must be used exactly as written.
            /// All three file names start with the same long base and differ only in what follows
            /// it, with hyphens in the file names showing up as underscores in the identifiers.
            /// </summary>
            public static class _gen_du
            {
                /// <remarks>
                /// *.png
                /// </remarks>
                public const string ui__xin_zi_xue_xi_gen_du__shi_jian_jin_du_tiao_png = "spritetraincommon.seg/ui/跟读/ui-新字学习跟读-时间进度条.png";

                /// <remarks>
                /// *.png
                /// </remarks>
                public const string ui__xin_zi_xue_xi_gen_du__shi_jian_jin_du_tiao_di_kuang_png = "spritetraincommon.seg/ui/跟读/ui-新字学习跟读-时间进度条底框.png";

                /// <remarks>
                /// *.png
                /// </remarks>
                public const string ui__xin_zi_xue_xi_gen_du__shi_jian_jin_du_tiao_zhe_zhao_png = "spritetraincommon.seg/ui/跟读/ui-新字学习跟读-时间进度条遮罩.png";

                /// <summary>
                /// Holds three entries, with the shortest file name first and the two longer
                /// variants after it, in declaration order.
                /// </summary>
                public static readonly string[] all = new[] {
                    spritetraincommon_seg.ui._gen_du.ui__xin_zi_xue_xi_gen_du__shi_jian_jin_du_tiao_png,
                    spritetraincommon_seg.ui._gen_du.ui__xin_zi_xue_xi_gen_du__shi_jian_jin_du_tiao_di_kuang_png,
                    spritetraincommon_seg.ui._gen_du.ui__xin_zi_xue_xi_gen_du__shi_jian_jin_du_tiao_zhe_zhao_png,
                };
            }
        }
    }
}
