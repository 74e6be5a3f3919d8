/*
 * Holds the asset paths under "oldwordreviewtreadmonster.seg/" as string constants, including a
 * scene and an animator controller that the other tables here lack. Each constant names its file
 * with the extension folded in, so "duobao.controller" becomes duobao_controller. Each nested
 * class pairs its constants with an all array that repeats their paths. The scene constant sits at
 * the top level with no array. The audio class holds one file of its own as well as two nested
 * classes, and its all array covers only its own file.
 */
namespace Hotfix.ChineseCharacter.R.Main.OldWordReview
{
/// <summary>
/// Asset paths under "oldwordreviewtreadmonster.seg/", as the code that loads them names them.
/// </summary>
public static class oldwordreviewtreadmonster_seg
{
    /// <summary>
    /// The only path here without a category folder. No all array lists it, so code that walks the
    /// arrays never sees the scene.
    /// </summary>
    public const string oldwordreviewtreadmonster_unity = "oldwordreviewtreadmonster.seg/oldwordreviewtreadmonster.unity";


    public static class prefab
    {
        /// <summary>
        /// The file name with "." turned into "_", under the prefab folder; keep this rule when
        /// adding a prefab.
        /// </summary>
        public const string ui_frm_oldwordreviewtreadmonster_prefab = "oldwordreviewtreadmonster.seg/prefab/ui_frm_oldwordreviewtreadmonster.prefab";

        /// <summary>
        /// One entry, the same as the constant above, written out again as a literal rather than
        /// referring to it.
        /// </summary>
        public static readonly string[] all = new string[] {
            "oldwordreviewtreadmonster.seg/prefab/ui_frm_oldwordreviewtreadmonster.prefab",
        };
    }

    public static class animator
    {
        /// <summary>
        /// The only animator controller in these tables; its path ends in ".controller" rather than
        /// an image or audio extension.
        /// </summary>
        public const string duobao_controller = "oldwordreviewtreadmonster.seg/animator/duobao.controller";

        public static readonly string[] all = new string[] {
            "oldwordreviewtreadmonster.seg/animator/duobao.controller",
        };
    }

    public static class audio
    {
        /// <summary>
        /// This file sits directly in "audio/", outside the sound and voice folders. It is the only
        /// constant that belongs to the audio class itself.
        /// </summary>
        public const string bgmcgfx01059_ogg = "oldwordreviewtreadmonster.seg/audio/bgmcgfx01059.ogg";

        /// <summary>
        /// Lists only that one file. audio.all does not include audio.sound.all or audio.voice.all,
        /// so collecting every audio path means joining all three arrays: 1 + 25 + 6 = 32 entries.
        /// </summary>
        public static readonly string[] all = new string[] {
            "oldwordreviewtreadmonster.seg/audio/bgmcgfx01059.ogg",
        };

        /// <summary>
        /// Twenty-five sound files in file-name order. The numbers leave gaps (01065, 01066, 01098
        /// to 01102 and 01109 are absent), so the names cannot be made by counting.
        /// </summary>
        public static class sound
        {
            /// <summary>
            /// Being const, each of these values is copied into the code that uses it when that
            /// code is compiled.
            /// </summary>
            public const string sfxcgfx01060_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01060.ogg";

            public const string sfxcgfx01061_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01061.ogg";

            public const string sfxcgfx01062_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01062.ogg";

            public const string sfxcgfx01063_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01063.ogg";

            public const string sfxcgfx01064_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01064.ogg";

            public const string sfxcgfx01067_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01067.ogg";

            public const string sfxcgfx01068_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01068.ogg";

            public const string sfxcgfx01069_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01069.ogg";

            public const string sfxcgfx01070_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01070.ogg";

            public const string sfxcgfx01094_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01094.ogg";

            public const string sfxcgfx01095_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01095.ogg";

            public const string sfxcgfx01096_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01096.ogg";

            public const string sfxcgfx01097_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01097.ogg";

            public const string sfxcgfx01103_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01103.ogg";

            public const string sfxcgfx01104_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01104.ogg";

            /// <summary>
            /// A separate file next to sfxcgfx01104. In ordinal order it falls between 01104 and
            /// 01105, because "." sorts before "_".
            /// </summary>
            public const string sfxcgfx01104_1_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01104_1.ogg";

            public const string sfxcgfx01105_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01105.ogg";

            public const string sfxcgfx01106_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01106.ogg";

            public const string sfxcgfx01107_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01107.ogg";

            public const string sfxcgfx01108_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01108.ogg";

            public const string sfxcgfx01110_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01110.ogg";

            public const string sfxcgfx01111_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01111.ogg";

            public const string sfxcgfx01112_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01112.ogg";

            public const string sfxcgfx01113_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01113.ogg";

            public const string sfxcgfx01114_ogg = "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01114.ogg";

            /// <summary>
            /// Twenty-five literals matching the constants above one for one and in the same order.
            /// They are copies rather than references, so a renamed file has to be changed in both
            /// places.
            /// </summary>
            public static readonly string[] all = new string[] {
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01060.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01061.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01062.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01063.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01064.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01067.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01068.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01069.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01070.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01094.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01095.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01096.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01097.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01103.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01104.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01104_1.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01105.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01106.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01107.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01108.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01110.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01111.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01112.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01113.ogg",
                "oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01114.ogg",
            };
        }

        /// <summary>
        /// Six voice files in "audio/voice/". As with the sounds, the numbers skip some values, so
        /// each file present has its own entry.
        /// </summary>
        public static class voice
        {
            public const string vfx12002_ogg = "oldwordreviewtreadmonster.seg/audio/voice/vfx12002.ogg";

            public const string vfx12004_ogg = "oldwordreviewtreadmonster.seg/audio/voice/vfx12004.ogg";

            public const string vfx12005_ogg = "oldwordreviewtreadmonster.seg/audio/voice/vfx12005.ogg";

            public const string vfx12008_ogg = "oldwordreviewtreadmonster.seg/audio/voice/vfx12008.ogg";

            public const string vfx12009_ogg = "oldwordreviewtreadmonster.seg/audio/voice/vfx12009.ogg";

            public const string vfx12010_ogg = "oldwordreviewtreadmonster.seg/audio/voice/vfx12010.ogg";

            /// <summary>
            /// Six entries: the same paths as the voice constants, in the same order.
            /// </summary>
            public static readonly string[] all = new string[] {
                "oldwordreviewtreadmonster.seg/audio/voice/vfx12002.ogg",
                "oldwordreviewtreadmonster.seg/audio/voice/vfx12004.ogg",
                "oldwordreviewtreadmonster.seg/audio/voice/vfx12005.ogg",
                "oldwordreviewtreadmonster.seg/audio/voice/vfx12008.ogg",
                "oldwordreviewtreadmonster.seg/audio/voice/vfx12009.ogg",
                "oldwordreviewtreadmonster.seg/audio/voice/vfx12010.ogg",
            };
        }
    }
}
}
