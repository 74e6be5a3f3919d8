/*
 * Gives one interaction step's assets fixed path strings, grouped in nested static classes that
 * mirror the folders: sound effects, voice lines, the step's prefab, a page texture and a UI
 * image. Each value is built the same way: the segment root z_0x7238.seg, then the subfolder, then
 * the file name with its extension. The sound and voice classes also expose all, an array of their
 * own constants, for code that handles the whole set at once instead of naming single clips.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7238{
    public static class z_0x7238_seg{
        /// <summary>
        /// Every clip in this segment sits in either sound or voice, so the two all arrays together
        /// cover all of its audio.
        /// </summary>
        public static class audio{
            public static class sound{
                /// <summary>
                /// Each constant name is the file name with the dot turned into an underscore; when
                /// a file is renamed, change the name and the string together so they keep
                /// matching.
                /// </summary>
                public const string sfxcgxzba12501_ogg = "z_0x7238.seg/audio/sound/sfxcgxzba12501.ogg";
                public const string sfxcgxzba12502_ogg = "z_0x7238.seg/audio/sound/sfxcgxzba12502.ogg";
                public const string sfxcgxzba12503_ogg = "z_0x7238.seg/audio/sound/sfxcgxzba12503.ogg";
                public const string sfxcgxzba12504_ogg = "z_0x7238.seg/audio/sound/sfxcgxzba12504.ogg";
                public const string sfxcgxzba12505_ogg = "z_0x7238.seg/audio/sound/sfxcgxzba12505.ogg";
                public const string sfxcgxzba12506_ogg = "z_0x7238.seg/audio/sound/sfxcgxzba12506.ogg";
                public const string sfxcgxzba12507_ogg = "z_0x7238.seg/audio/sound/sfxcgxzba12507.ogg";
                public const string sfxcgxzba12508_ogg = "z_0x7238.seg/audio/sound/sfxcgxzba12508.ogg";
                /// <summary>
                /// Lists the eight sound constants in declaration order, which is also sorted by
                /// file name. A constant added above is left out of this list until it is added
                /// here as well. The field cannot be reassigned, but any caller can still overwrite
                /// the array's elements.
                /// </summary>
                public static readonly string[] all = new string[]{
                        sfxcgxzba12501_ogg,
                        sfxcgxzba12502_ogg,
                        sfxcgxzba12503_ogg,
                        sfxcgxzba12504_ogg,
                        sfxcgxzba12505_ogg,
                        sfxcgxzba12506_ogg,
                        sfxcgxzba12507_ogg,
                        sfxcgxzba12508_ogg,
                    };
            }
            public static class voice{
                public const string vxzba001_ogg = "z_0x7238.seg/audio/voice/vxzba001.ogg";
                public const string vxzba002_ogg = "z_0x7238.seg/audio/voice/vxzba002.ogg";
                public const string vxzba003_ogg = "z_0x7238.seg/audio/voice/vxzba003.ogg";
                public const string vxzba004_ogg = "z_0x7238.seg/audio/voice/vxzba004.ogg";
                public const string vxzba005_ogg = "z_0x7238.seg/audio/voice/vxzba005.ogg";
                public const string vxzba006_ogg = "z_0x7238.seg/audio/voice/vxzba006.ogg";
                public const string vxzba007_ogg = "z_0x7238.seg/audio/voice/vxzba007.ogg";
                public const string vxzba008_ogg = "z_0x7238.seg/audio/voice/vxzba008.ogg";
                /// <summary>
                /// Same rule as the sound list: eight voice paths, vxzba001 at index 0 through
                /// vxzba008 at index 7.
                /// </summary>
                public static readonly string[] all = new string[]{
                        vxzba001_ogg,
                        vxzba002_ogg,
                        vxzba003_ogg,
                        vxzba004_ogg,
                        vxzba005_ogg,
                        vxzba006_ogg,
                        vxzba007_ogg,
                        vxzba008_ogg,
                    };
            }
        }
        public static class prefab{
            public const string interaction_0x7238_prefab = "z_0x7238.seg/prefab/interaction_0x7238.prefab";
        }
        public static class texture{
            public const string bookpage_png = "z_0x7238.seg/texture/bookpage.png";
        }
        /// <summary>
        /// The ui group keeps mark.png apart from the texture folder, so its path starts with ui
        /// rather than texture.
        /// </summary>
        public static class ui{
            public const string mark_png = "z_0x7238.seg/ui/mark.png";
        }
    }
}
