/*
 * Maps every asset under p_001.seg to its relative path string. Nested static classes mirror the
 * folders: audio with its sound and voice subfolders, prefab, texture, ui/decorationcakegame and
 * material. Each const holds one path and is named after the file with the dot turned into an
 * underscore, so sfxhzjq05067.ogg becomes sfxhzjq05067_ogg. Most classes pair their constants with
 * an all array listing the same paths in ordinal order; the arrays are separate literals, so the
 * two must be edited together. Nothing here loads or checks anything; a path stays a plain string
 * until a caller uses it.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.PremiumInteractionStep.P_001
{
    public static class p_001_seg
    {
        /// <summary>
        /// Unlike the other folders, audio holds constants of its own, the bgm clips stored
        /// directly in audio/, alongside its nested sound and voice classes.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Paths carry no leading slash and begin with the segment folder p_001.seg, so they
            /// are relative to wherever the caller resolves segment folders from.
            /// </summary>
            public const string bgmhzjq05001_ogg = "p_001.seg/audio/bgmhzjq05001.ogg";
            public const string bgmhzjq05002_ogg = "p_001.seg/audio/bgmhzjq05002.ogg";
            public const string bgmhzjq05003_ogg = "p_001.seg/audio/bgmhzjq05003.ogg";
            public const string bgmhzjq05004_ogg = "p_001.seg/audio/bgmhzjq05004.ogg";
            public const string bgmhzjq05005_ogg = "p_001.seg/audio/bgmhzjq05005.ogg";
            public const string bgmhzjq05006_ogg = "p_001.seg/audio/bgmhzjq05006.ogg";
            public const string bgmhzjq05008_ogg = "p_001.seg/audio/bgmhzjq05008.ogg";
            public const string bgmhzjq05009_ogg = "p_001.seg/audio/bgmhzjq05009.ogg";
            public const string bgmhzjq05010_ogg = "p_001.seg/audio/bgmhzjq05010.ogg";
            public const string bgmhzjq05011_ogg = "p_001.seg/audio/bgmhzjq05011.ogg";
            public const string bgmhzjq05012_ogg = "p_001.seg/audio/bgmhzjq05012.ogg";
            public const string bgmhzjq05013_ogg = "p_001.seg/audio/bgmhzjq05013.ogg";
            public const string bgmhzjq05016_ogg = "p_001.seg/audio/bgmhzjq05016.ogg";
            /// <summary>
            /// Holds the 13 clips directly under audio/ and nothing from audio/sound or
            /// audio/voice, so code that wants every audio file must combine audio.all, sound.all
            /// and voice.all. The readonly modifier fixes only the array reference; a write to an
            /// element would change what every later reader of the array sees.
            /// </summary>
            public static readonly string[] all = {
                "p_001.seg/audio/bgmhzjq05001.ogg",
                "p_001.seg/audio/bgmhzjq05002.ogg",
                "p_001.seg/audio/bgmhzjq05003.ogg",
                "p_001.seg/audio/bgmhzjq05004.ogg",
                "p_001.seg/audio/bgmhzjq05005.ogg",
                "p_001.seg/audio/bgmhzjq05006.ogg",
                "p_001.seg/audio/bgmhzjq05008.ogg",
                "p_001.seg/audio/bgmhzjq05009.ogg",
                "p_001.seg/audio/bgmhzjq05010.ogg",
                "p_001.seg/audio/bgmhzjq05011.ogg",
                "p_001.seg/audio/bgmhzjq05012.ogg",
                "p_001.seg/audio/bgmhzjq05013.ogg",
                "p_001.seg/audio/bgmhzjq05016.ogg"
            };

            /// <summary>
            /// The 34 clips under audio/sound, each reachable by its own const or by its position
            /// in sound.all.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// These values are compile-time literals, so callers get the string copied in at
                /// build time; changing one here affects only code that is compiled again against
                /// this class.
                /// </summary>
                public const string sfxhzjq05067_ogg = "p_001.seg/audio/sound/sfxhzjq05067.ogg";
                public const string sfxhzjq05068_ogg = "p_001.seg/audio/sound/sfxhzjq05068.ogg";
                public const string sfxhzjq05070_ogg = "p_001.seg/audio/sound/sfxhzjq05070.ogg";
                public const string sfxhzjq05071_ogg = "p_001.seg/audio/sound/sfxhzjq05071.ogg";
                public const string sfxhzjq05072_ogg = "p_001.seg/audio/sound/sfxhzjq05072.ogg";
                public const string sfxhzjq05073_ogg = "p_001.seg/audio/sound/sfxhzjq05073.ogg";
                public const string sfxhzjq05074_ogg = "p_001.seg/audio/sound/sfxhzjq05074.ogg";
                public const string sfxhzjq05076_ogg = "p_001.seg/audio/sound/sfxhzjq05076.ogg";
                public const string sfxhzjq05081_ogg = "p_001.seg/audio/sound/sfxhzjq05081.ogg";
                public const string sfxhzjq05082_ogg = "p_001.seg/audio/sound/sfxhzjq05082.ogg";
                public const string sfxhzjq05083_ogg = "p_001.seg/audio/sound/sfxhzjq05083.ogg";
                public const string sfxhzjq05084_ogg = "p_001.seg/audio/sound/sfxhzjq05084.ogg";
                /// <summary>
                /// Suffixed variants sort right after their base file. In ordinal order
                /// sfxhzjq05084.ogg precedes sfxhzjq05084_1.ogg, because at the first differing
                /// character '.' (0x2E) is below '_' (0x5F). sfxhzjq05084_5.ogg precedes
                /// sfxhzjq05086.ogg because '4' is below '6'. Keep new entries in this order in
                /// both the constants and all.
                /// </summary>
                public const string sfxhzjq05084_1_ogg = "p_001.seg/audio/sound/sfxhzjq05084_1.ogg";
                public const string sfxhzjq05084_2_ogg = "p_001.seg/audio/sound/sfxhzjq05084_2.ogg";
                public const string sfxhzjq05084_3_ogg = "p_001.seg/audio/sound/sfxhzjq05084_3.ogg";
                public const string sfxhzjq05084_4_ogg = "p_001.seg/audio/sound/sfxhzjq05084_4.ogg";
                public const string sfxhzjq05084_5_ogg = "p_001.seg/audio/sound/sfxhzjq05084_5.ogg";
                public const string sfxhzjq05086_ogg = "p_001.seg/audio/sound/sfxhzjq05086.ogg";
                public const string sfxhzjq05087_ogg = "p_001.seg/audio/sound/sfxhzjq05087.ogg";
                public const string sfxhzjq05097_ogg = "p_001.seg/audio/sound/sfxhzjq05097.ogg";
                public const string sfxhzjq05098_ogg = "p_001.seg/audio/sound/sfxhzjq05098.ogg";
                public const string sfxhzjq05099_ogg = "p_001.seg/audio/sound/sfxhzjq05099.ogg";
                public const string sfxhzjq05101_ogg = "p_001.seg/audio/sound/sfxhzjq05101.ogg";
                public const string sfxhzjq05102_ogg = "p_001.seg/audio/sound/sfxhzjq05102.ogg";
                public const string sfxhzjq05103_ogg = "p_001.seg/audio/sound/sfxhzjq05103.ogg";
                public const string sfxhzjq05104_ogg = "p_001.seg/audio/sound/sfxhzjq05104.ogg";
                public const string sfxhzjq05105_ogg = "p_001.seg/audio/sound/sfxhzjq05105.ogg";
                public const string sfxhzjq05106_ogg = "p_001.seg/audio/sound/sfxhzjq05106.ogg";
                public const string sfxhzjq05109_ogg = "p_001.seg/audio/sound/sfxhzjq05109.ogg";
                /// <summary>
                /// The same suffix pattern as 05084: _1 to _4 sit between sfxhzjq05109.ogg and
                /// sfxhzjq05110.ogg, and each identifier keeps the underscore from its file name.
                /// </summary>
                public const string sfxhzjq05109_1_ogg = "p_001.seg/audio/sound/sfxhzjq05109_1.ogg";
                public const string sfxhzjq05109_2_ogg = "p_001.seg/audio/sound/sfxhzjq05109_2.ogg";
                public const string sfxhzjq05109_3_ogg = "p_001.seg/audio/sound/sfxhzjq05109_3.ogg";
                public const string sfxhzjq05109_4_ogg = "p_001.seg/audio/sound/sfxhzjq05109_4.ogg";
                public const string sfxhzjq05110_ogg = "p_001.seg/audio/sound/sfxhzjq05110.ogg";
                /// <summary>
                /// 34 entries, one per constant above and in the same order, so index i here names
                /// the same file as the i-th const. Inserting a path in only one of the two places
                /// breaks that correspondence for every later index.
                /// </summary>
                public static readonly string[] all = {
                    "p_001.seg/audio/sound/sfxhzjq05067.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05068.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05070.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05071.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05072.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05073.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05074.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05076.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05081.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05082.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05083.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05084.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05084_1.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05084_2.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05084_3.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05084_4.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05084_5.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05086.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05087.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05097.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05098.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05099.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05101.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05102.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05103.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05104.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05105.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05106.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05109.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05109_1.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05109_2.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05109_3.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05109_4.ogg",
                    "p_001.seg/audio/sound/sfxhzjq05110.ogg"
                };
            }

            /// <summary>
            /// The 47 clips under audio/voice, kept in their own class so they can be listed apart
            /// from the sound effects.
            /// </summary>
            public static class voice
            {
                public const string vhzjq05002_ogg = "p_001.seg/audio/voice/vhzjq05002.ogg";
                public const string vhzjq05003_ogg = "p_001.seg/audio/voice/vhzjq05003.ogg";
                public const string vhzjq05006_ogg = "p_001.seg/audio/voice/vhzjq05006.ogg";
                public const string vhzjq05007_ogg = "p_001.seg/audio/voice/vhzjq05007.ogg";
                public const string vhzjq05008_ogg = "p_001.seg/audio/voice/vhzjq05008.ogg";
                public const string vhzjq05009_ogg = "p_001.seg/audio/voice/vhzjq05009.ogg";
                public const string vhzjq05010_ogg = "p_001.seg/audio/voice/vhzjq05010.ogg";
                public const string vhzjq05011_ogg = "p_001.seg/audio/voice/vhzjq05011.ogg";
                public const string vhzjq05012_ogg = "p_001.seg/audio/voice/vhzjq05012.ogg";
                public const string vhzjq05013_ogg = "p_001.seg/audio/voice/vhzjq05013.ogg";
                public const string vhzjq05014_ogg = "p_001.seg/audio/voice/vhzjq05014.ogg";
                public const string vhzjq05015_ogg = "p_001.seg/audio/voice/vhzjq05015.ogg";
                public const string vhzjq05018_ogg = "p_001.seg/audio/voice/vhzjq05018.ogg";
                public const string vhzjq05019_ogg = "p_001.seg/audio/voice/vhzjq05019.ogg";
                public const string vhzjq05022_ogg = "p_001.seg/audio/voice/vhzjq05022.ogg";
                public const string vhzjq05026_ogg = "p_001.seg/audio/voice/vhzjq05026.ogg";
                public const string vhzjq05033_ogg = "p_001.seg/audio/voice/vhzjq05033.ogg";
                public const string vhzjq05034_ogg = "p_001.seg/audio/voice/vhzjq05034.ogg";
                public const string vhzjq05036_ogg = "p_001.seg/audio/voice/vhzjq05036.ogg";
                public const string vhzjq05041_ogg = "p_001.seg/audio/voice/vhzjq05041.ogg";
                public const string vhzjq05042_ogg = "p_001.seg/audio/voice/vhzjq05042.ogg";
                public const string vhzjq05043_ogg = "p_001.seg/audio/voice/vhzjq05043.ogg";
                public const string vhzjq05044_ogg = "p_001.seg/audio/voice/vhzjq05044.ogg";
                public const string vhzjq05045_ogg = "p_001.seg/audio/voice/vhzjq05045.ogg";
                public const string vhzjq05046_ogg = "p_001.seg/audio/voice/vhzjq05046.ogg";
                public const string vhzjq05047_ogg = "p_001.seg/audio/voice/vhzjq05047.ogg";
                public const string vhzjq05048_ogg = "p_001.seg/audio/voice/vhzjq05048.ogg";
                public const string vhzjq05051_ogg = "p_001.seg/audio/voice/vhzjq05051.ogg";
                public const string vhzjq05052_ogg = "p_001.seg/audio/voice/vhzjq05052.ogg";
                public const string vhzjq05053_ogg = "p_001.seg/audio/voice/vhzjq05053.ogg";
                public const string vhzjq05054_ogg = "p_001.seg/audio/voice/vhzjq05054.ogg";
                public const string vhzjq05055_ogg = "p_001.seg/audio/voice/vhzjq05055.ogg";
                public const string vhzjq05061_ogg = "p_001.seg/audio/voice/vhzjq05061.ogg";
                public const string vhzjq05062_ogg = "p_001.seg/audio/voice/vhzjq05062.ogg";
                public const string vhzjq05063_ogg = "p_001.seg/audio/voice/vhzjq05063.ogg";
                public const string vhzjq05068_ogg = "p_001.seg/audio/voice/vhzjq05068.ogg";
                public const string vhzjq05072_ogg = "p_001.seg/audio/voice/vhzjq05072.ogg";
                public const string vhzjq05073_ogg = "p_001.seg/audio/voice/vhzjq05073.ogg";
                public const string vhzjq05074_ogg = "p_001.seg/audio/voice/vhzjq05074.ogg";
                public const string vhzjq05076_ogg = "p_001.seg/audio/voice/vhzjq05076.ogg";
                public const string vhzjq05077_ogg = "p_001.seg/audio/voice/vhzjq05077.ogg";
                public const string vhzjq05078_ogg = "p_001.seg/audio/voice/vhzjq05078.ogg";
                public const string vhzjq05079_ogg = "p_001.seg/audio/voice/vhzjq05079.ogg";
                public const string vhzjq05080_ogg = "p_001.seg/audio/voice/vhzjq05080.ogg";
                public const string vhzjq05081_ogg = "p_001.seg/audio/voice/vhzjq05081.ogg";
                public const string vhzjq05082_ogg = "p_001.seg/audio/voice/vhzjq05082.ogg";
                public const string vhzjq05083_ogg = "p_001.seg/audio/voice/vhzjq05083.ogg";
                /// <summary>
                /// 47 entries mirroring the constants above in order. Like sound.all, it is not
                /// included in audio.all, so a caller that wants all the voice clips must reference
                /// this array directly.
                /// </summary>
                public static readonly string[] all = {
                    "p_001.seg/audio/voice/vhzjq05002.ogg",
                    "p_001.seg/audio/voice/vhzjq05003.ogg",
                    "p_001.seg/audio/voice/vhzjq05006.ogg",
                    "p_001.seg/audio/voice/vhzjq05007.ogg",
                    "p_001.seg/audio/voice/vhzjq05008.ogg",
                    "p_001.seg/audio/voice/vhzjq05009.ogg",
                    "p_001.seg/audio/voice/vhzjq05010.ogg",
                    "p_001.seg/audio/voice/vhzjq05011.ogg",
                    "p_001.seg/audio/voice/vhzjq05012.ogg",
                    "p_001.seg/audio/voice/vhzjq05013.ogg",
                    "p_001.seg/audio/voice/vhzjq05014.ogg",
                    "p_001.seg/audio/voice/vhzjq05015.ogg",
                    "p_001.seg/audio/voice/vhzjq05018.ogg",
                    "p_001.seg/audio/voice/vhzjq05019.ogg",
                    "p_001.seg/audio/voice/vhzjq05022.ogg",
                    "p_001.seg/audio/voice/vhzjq05026.ogg",
                    "p_001.seg/audio/voice/vhzjq05033.ogg",
                    "p_001.seg/audio/voice/vhzjq05034.ogg",
                    "p_001.seg/audio/voice/vhzjq05036.ogg",
                    "p_001.seg/audio/voice/vhzjq05041.ogg",
                    "p_001.seg/audio/voice/vhzjq05042.ogg",
                    "p_001.seg/audio/voice/vhzjq05043.ogg",
                    "p_001.seg/audio/voice/vhzjq05044.ogg",
                    "p_001.seg/audio/voice/vhzjq05045.ogg",
                    "p_001.seg/audio/voice/vhzjq05046.ogg",
                    "p_001.seg/audio/voice/vhzjq05047.ogg",
                    "p_001.seg/audio/voice/vhzjq05048.ogg",
                    "p_001.seg/audio/voice/vhzjq05051.ogg",
                    "p_001.seg/audio/voice/vhzjq05052.ogg",
                    "p_001.seg/audio/voice/vhzjq05053.ogg",
                    "p_001.seg/audio/voice/vhzjq05054.ogg",
                    "p_001.seg/audio/voice/vhzjq05055.ogg",
                    "p_001.seg/audio/voice/vhzjq05061.ogg",
                    "p_001.seg/audio/voice/vhzjq05062.ogg",
                    "p_001.seg/audio/voice/vhzjq05063.ogg",
                    "p_001.seg/audio/voice/vhzjq05068.ogg",
                    "p_001.seg/audio/voice/vhzjq05072.ogg",
                    "p_001.seg/audio/voice/vhzjq05073.ogg",
                    "p_001.seg/audio/voice/vhzjq05074.ogg",
                    "p_001.seg/audio/voice/vhzjq05076.ogg",
                    "p_001.seg/audio/voice/vhzjq05077.ogg",
                    "p_001.seg/audio/voice/vhzjq05078.ogg",
                    "p_001.seg/audio/voice/vhzjq05079.ogg",
                    "p_001.seg/audio/voice/vhzjq05080.ogg",
                    "p_001.seg/audio/voice/vhzjq05081.ogg",
                    "p_001.seg/audio/voice/vhzjq05082.ogg",
                    "p_001.seg/audio/voice/vhzjq05083.ogg"
                };
            }
        }
        /// <summary>
        /// Named after the prefab folder, not a file type: it also holds .asset files, so a const
        /// here may point to something that is not a prefab.
        /// </summary>
        public static class prefab
        {
            public const string comparesizegame_prefab = "p_001.seg/prefab/comparesizegame.prefab";
            /// <summary>
            /// The _asset and _prefab suffixes are what keep same-named files apart, here
            /// decorationcakegame.asset and decorationcakegame.prefab; dropping the extension from
            /// an identifier would make two constants collide.
            /// </summary>
            public const string decorationcakegame_asset = "p_001.seg/prefab/decorationcakegame.asset";
            /// <summary>
            /// The prefab half of the decorationcakegame pair; nothing in the code links it to the
            /// .asset path, so a caller that needs both uses two constants.
            /// </summary>
            public const string decorationcakegame_prefab = "p_001.seg/prefab/decorationcakegame.prefab";
            public const string getcakematerialsgame_asset = "p_001.seg/prefab/getcakematerialsgame.asset";
            public const string getcakematerialsgame_prefab = "p_001.seg/prefab/getcakematerialsgame.prefab";
            public const string matchmaterialgame_asset = "p_001.seg/prefab/matchmaterialgame.asset";
            public const string matchmaterialgame_prefab = "p_001.seg/prefab/matchmaterialgame.prefab";
            /// <summary>
            /// Both number parts in the timeline names are zero-padded to two digits, so text order
            /// equals numeric order. For example, timeline_04_03 sorts before timeline_05_01
            /// because '4' is below '5' at the first differing character.
            /// </summary>
            public const string timeline_02_01_prefab = "p_001.seg/prefab/timeline_02_01.prefab";
            public const string timeline_04_01_prefab = "p_001.seg/prefab/timeline_04_01.prefab";
            public const string timeline_04_02_prefab = "p_001.seg/prefab/timeline_04_02.prefab";
            public const string timeline_04_03_prefab = "p_001.seg/prefab/timeline_04_03.prefab";
            public const string timeline_05_01_prefab = "p_001.seg/prefab/timeline_05_01.prefab";
            public const string timeline_07_01_prefab = "p_001.seg/prefab/timeline_07_01.prefab";
            public const string timeline_07_02_prefab = "p_001.seg/prefab/timeline_07_02.prefab";
            public const string timeline_08_01_prefab = "p_001.seg/prefab/timeline_08_01.prefab";
            public const string timeline_08_02_prefab = "p_001.seg/prefab/timeline_08_02.prefab";
            public const string timeline_09_02_prefab = "p_001.seg/prefab/timeline_09_02.prefab";
            /// <summary>
            /// Another .asset/.prefab pair sharing a base name; the two are separate paths, and
            /// neither constant implies the other file is present.
            /// </summary>
            public const string ui_wnd_comparesizeoptionbar_asset = "p_001.seg/prefab/ui_wnd_comparesizeoptionbar.asset";
            public const string ui_wnd_comparesizeoptionbar_prefab = "p_001.seg/prefab/ui_wnd_comparesizeoptionbar.prefab";
            public const string ui_wnd_decorationcakegame_prefab = "p_001.seg/prefab/ui_wnd_decorationcakegame.prefab";
            public const string ui_wnd_getmaterialsbar_prefab = "p_001.seg/prefab/ui_wnd_getmaterialsbar.prefab";
            /// <summary>
            /// 21 entries covering both .asset and .prefab paths in ordinal order, so a caller that
            /// wants only prefabs has to filter by extension itself.
            /// </summary>
            public static readonly string[] all = {
                "p_001.seg/prefab/comparesizegame.prefab",
                "p_001.seg/prefab/decorationcakegame.asset",
                "p_001.seg/prefab/decorationcakegame.prefab",
                "p_001.seg/prefab/getcakematerialsgame.asset",
                "p_001.seg/prefab/getcakematerialsgame.prefab",
                "p_001.seg/prefab/matchmaterialgame.asset",
                "p_001.seg/prefab/matchmaterialgame.prefab",
                "p_001.seg/prefab/timeline_02_01.prefab",
                "p_001.seg/prefab/timeline_04_01.prefab",
                "p_001.seg/prefab/timeline_04_02.prefab",
                "p_001.seg/prefab/timeline_04_03.prefab",
                "p_001.seg/prefab/timeline_05_01.prefab",
                "p_001.seg/prefab/timeline_07_01.prefab",
                "p_001.seg/prefab/timeline_07_02.prefab",
                "p_001.seg/prefab/timeline_08_01.prefab",
                "p_001.seg/prefab/timeline_08_02.prefab",
                "p_001.seg/prefab/timeline_09_02.prefab",
                "p_001.seg/prefab/ui_wnd_comparesizeoptionbar.asset",
                "p_001.seg/prefab/ui_wnd_comparesizeoptionbar.prefab",
                "p_001.seg/prefab/ui_wnd_decorationcakegame.prefab",
                "p_001.seg/prefab/ui_wnd_getmaterialsbar.prefab"
            };
        }
        /// <summary>
        /// Paths for the png files in p_001.seg/texture, with an all array holding the same two
        /// entries in the same order.
        /// </summary>
        public static class texture
        {
            public const string bookpage_1_png = "p_001.seg/texture/bookpage_1.png";
            public const string bookpage_3_png = "p_001.seg/texture/bookpage_3.png";
            public static readonly string[] all = {
                "p_001.seg/texture/bookpage_1.png",
                "p_001.seg/texture/bookpage_3.png"
            };
        }
        /// <summary>
        /// ui has no constants or all array of its own; its only content is the decorationcakegame
        /// subfolder class, so its paths are reached through ui.decorationcakegame.
        /// </summary>
        public static class ui
        {
            public static class decorationcakegame
            {
                /// <summary>
                /// For these non-ASCII file names the identifier is not built by the
                /// dot-to-underscore rule: it starts with an underscore and uses only ASCII
                /// letters, while the path keeps the original characters. The identifier cannot be
                /// turned back into the path, so match on the const's value. When renaming an
                /// identifier, leave the string untouched.
                /// </summary>
                public const string _duo_bao_shou_png = "p_001.seg/ui/decorationcakegame/多宝手.png";
                public const string _da_png = "p_001.seg/ui/decorationcakegame/大.png";
                public const string _da_nai_you_zi_mu_png = "p_001.seg/ui/decorationcakegame/大奶油字幕.png";
                public const string _nai_you_qiang_png = "p_001.seg/ui/decorationcakegame/奶油枪.png";
                public const string _xiao_png = "p_001.seg/ui/decorationcakegame/小.png";
                public const string _xiao_nai_you_zi_mu_png = "p_001.seg/ui/decorationcakegame/小奶油字幕.png";
                public const string _di_ban_png = "p_001.seg/ui/decorationcakegame/底板.png";
                public const string _la_mei_png = "p_001.seg/ui/decorationcakegame/蓝莓.png";
                public const string _ding_bu_zhuang_shi_png = "p_001.seg/ui/decorationcakegame/顶部装饰.png";
                public const string _bing_gan_png = "p_001.seg/ui/decorationcakegame/饼干.png";
                /// <summary>
                /// Ordinal order again: the path ending in 大.png comes before the one ending in
                /// 大奶油字幕.png. After their shared character, '.' (U+002E) is lower than any CJK
                /// character, so a name that is a prefix of another sorts first.
                /// </summary>
                public static readonly string[] all = {
                    "p_001.seg/ui/decorationcakegame/多宝手.png",
                    "p_001.seg/ui/decorationcakegame/大.png",
                    "p_001.seg/ui/decorationcakegame/大奶油字幕.png",
                    "p_001.seg/ui/decorationcakegame/奶油枪.png",
                    "p_001.seg/ui/decorationcakegame/小.png",
                    "p_001.seg/ui/decorationcakegame/小奶油字幕.png",
                    "p_001.seg/ui/decorationcakegame/底板.png",
                    "p_001.seg/ui/decorationcakegame/蓝莓.png",
                    "p_001.seg/ui/decorationcakegame/顶部装饰.png",
                    "p_001.seg/ui/decorationcakegame/饼干.png"
                };
            }
        }
        /// <summary>
        /// Holds a single path and no all array, unlike every other class here that declares
        /// constants, so code that walks the all lists never reaches the material file.
        /// </summary>
        public static class material
        {
            /// <summary>
            /// The only material entry; because it is const, code that uses it carries its own
            /// compiled-in copy of the string.
            /// </summary>
            public const string losecolormat_mat = "p_001.seg/material/losecolormat.mat";
        }
    }
}
