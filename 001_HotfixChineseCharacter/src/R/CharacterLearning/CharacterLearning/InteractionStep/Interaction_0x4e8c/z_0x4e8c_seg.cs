/*
 * Maps the files of one interaction step under z_0x4e8c.seg/ to string constants, grouped by
 * folder into sound, voice, prefab and texture classes. At 18 sound effects and 10 voice lines, it
 * is the largest step table here. Member names follow the file names with the dot turned into an
 * underscore, so sfxcgxzer00501.ogg becomes sfxcgxzer00501_ogg. Sound and voice each pair their
 * constants with an all array that repeats the paths as literals in the same order, while the
 * prefab and the bookpage texture are single constants without a list.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e8c
{
    public static class z_0x4e8c_seg
    {
        /// <summary>
        /// Declares no constants itself, only the sound and voice subclasses.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Eighteen effects numbered 00501 to 00518 with no gaps, one constant each.
            /// </summary>
            public static class sound
            {
                public const string sfxcgxzer00501_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00501.ogg";
                public const string sfxcgxzer00502_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00502.ogg";
                public const string sfxcgxzer00503_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00503.ogg";
                public const string sfxcgxzer00504_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00504.ogg";
                public const string sfxcgxzer00505_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00505.ogg";
                public const string sfxcgxzer00506_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00506.ogg";
                public const string sfxcgxzer00507_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00507.ogg";
                public const string sfxcgxzer00508_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00508.ogg";
                public const string sfxcgxzer00509_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00509.ogg";
                public const string sfxcgxzer00510_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00510.ogg";
                public const string sfxcgxzer00511_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00511.ogg";
                public const string sfxcgxzer00512_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00512.ogg";
                public const string sfxcgxzer00513_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00513.ogg";
                public const string sfxcgxzer00514_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00514.ogg";
                public const string sfxcgxzer00515_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00515.ogg";
                public const string sfxcgxzer00516_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00516.ogg";
                public const string sfxcgxzer00517_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00517.ogg";
                public const string sfxcgxzer00518_ogg = "z_0x4e8c.seg/audio/sound/sfxcgxzer00518.ogg";
                /// <summary>
                /// Holds the 18 sound paths in ascending number order, so the file numbered n sits
                /// at index n minus 501; for example, sfxcgxzer00510 is at index 9. That mapping
                /// holds only while this list and the constants stay in step, because the literals
                /// are not tied to the constants. Adding a file 00519 means a new constant above
                /// and a new last entry here.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00501.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00502.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00503.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00504.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00505.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00506.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00507.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00508.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00509.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00510.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00511.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00512.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00513.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00514.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00515.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00516.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00517.ogg",
                    "z_0x4e8c.seg/audio/sound/sfxcgxzer00518.ogg",
                };
            }

            /// <summary>
            /// Ten voice lines, vxzer001 to vxzer010, numbered without gaps.
            /// </summary>
            public static class voice
            {
                public const string vxzer001_ogg = "z_0x4e8c.seg/audio/voice/vxzer001.ogg";
                public const string vxzer002_ogg = "z_0x4e8c.seg/audio/voice/vxzer002.ogg";
                public const string vxzer003_ogg = "z_0x4e8c.seg/audio/voice/vxzer003.ogg";
                public const string vxzer004_ogg = "z_0x4e8c.seg/audio/voice/vxzer004.ogg";
                public const string vxzer005_ogg = "z_0x4e8c.seg/audio/voice/vxzer005.ogg";
                public const string vxzer006_ogg = "z_0x4e8c.seg/audio/voice/vxzer006.ogg";
                public const string vxzer007_ogg = "z_0x4e8c.seg/audio/voice/vxzer007.ogg";
                public const string vxzer008_ogg = "z_0x4e8c.seg/audio/voice/vxzer008.ogg";
                public const string vxzer009_ogg = "z_0x4e8c.seg/audio/voice/vxzer009.ogg";
                public const string vxzer010_ogg = "z_0x4e8c.seg/audio/voice/vxzer010.ogg";
                /// <summary>
                /// Ten voice paths in number order, with vxzer001 at index 0 and vxzer010 at index
                /// 9, matching the constants one for one.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "z_0x4e8c.seg/audio/voice/vxzer001.ogg",
                    "z_0x4e8c.seg/audio/voice/vxzer002.ogg",
                    "z_0x4e8c.seg/audio/voice/vxzer003.ogg",
                    "z_0x4e8c.seg/audio/voice/vxzer004.ogg",
                    "z_0x4e8c.seg/audio/voice/vxzer005.ogg",
                    "z_0x4e8c.seg/audio/voice/vxzer006.ogg",
                    "z_0x4e8c.seg/audio/voice/vxzer007.ogg",
                    "z_0x4e8c.seg/audio/voice/vxzer008.ogg",
                    "z_0x4e8c.seg/audio/voice/vxzer009.ogg",
                    "z_0x4e8c.seg/audio/voice/vxzer010.ogg",
                };
            }

        }

        /// <summary>
        /// The step's one prefab path; there is no all array, so callers reach it only through this
        /// constant.
        /// </summary>
        public static class prefab
        {
            public const string interaction_0x4e8c_prefab = "z_0x4e8c.seg/prefab/interaction_0x4e8c.prefab";
        }

        /// <summary>
        /// The step's bookpage.png, under its own z_0x4e8c.seg root like the other step classes.
        /// </summary>
        public static class texture
        {
            public const string bookpage_png = "z_0x4e8c.seg/texture/bookpage.png";
        }
    }
}
