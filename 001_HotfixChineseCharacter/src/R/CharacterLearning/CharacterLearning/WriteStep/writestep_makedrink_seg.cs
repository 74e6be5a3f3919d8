/*
 * Lists the asset paths of the writestep_makedrink segment as string constants nested by folder:
 * prefab, ui, audio.sound, audio.voice and texture. Every leaf class but texture pairs its
 * constants with an all array of the same paths in the same order; texture holds a single constant
 * and no array, so a loop over every category's all never reaches the book page image.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep
{
    /// <summary>
    /// Paths begin with the folder name "writestep_makedrink.seg/", whose dot becomes an underscore
    /// in this class name because C# identifiers cannot contain '.'.
    /// </summary>
    public static class writestep_makedrink_seg
    {
        public static class prefab
        {
            /// <summary>
            /// Two prefabs only; since all repeats the literals, each const and its entry in all
            /// must be kept in step by hand.
            /// </summary>
            public const string s_qiuniu_prefab = "writestep_makedrink.seg/prefab/s_qiuniu.prefab";
            public const string w_makedrink_prefab = "writestep_makedrink.seg/prefab/w_makedrink.prefab";
            public static readonly string[] all = new string[]
            {
                "writestep_makedrink.seg/prefab/s_qiuniu.prefab",
                "writestep_makedrink.seg/prefab/w_makedrink.prefab",
            };
        }

        public static class ui
        {
            public const string end_png = "writestep_makedrink.seg/ui/end.png";
            public const string start_png = "writestep_makedrink.seg/ui/start.png";
            /// <summary>
            /// start.png and end.png are listed alphabetically, end first at index 0.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "writestep_makedrink.seg/ui/end.png",
                "writestep_makedrink.seg/ui/start.png",
            };
        }

        /// <summary>
        /// audio holds no paths itself; sound and voice each keep their own all array.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// 13 effect paths: twelve numbered 001 through 012 in a row, then 194 on its own,
            /// which is last in all.
            /// </summary>
            public static class sound
            {
                public const string sfxcgxzty001_ogg = "writestep_makedrink.seg/audio/sound/sfxcgxzty001.ogg";
                public const string sfxcgxzty002_ogg = "writestep_makedrink.seg/audio/sound/sfxcgxzty002.ogg";
                public const string sfxcgxzty003_ogg = "writestep_makedrink.seg/audio/sound/sfxcgxzty003.ogg";
                public const string sfxcgxzty004_ogg = "writestep_makedrink.seg/audio/sound/sfxcgxzty004.ogg";
                public const string sfxcgxzty005_ogg = "writestep_makedrink.seg/audio/sound/sfxcgxzty005.ogg";
                public const string sfxcgxzty006_ogg = "writestep_makedrink.seg/audio/sound/sfxcgxzty006.ogg";
                public const string sfxcgxzty007_ogg = "writestep_makedrink.seg/audio/sound/sfxcgxzty007.ogg";
                public const string sfxcgxzty008_ogg = "writestep_makedrink.seg/audio/sound/sfxcgxzty008.ogg";
                public const string sfxcgxzty009_ogg = "writestep_makedrink.seg/audio/sound/sfxcgxzty009.ogg";
                public const string sfxcgxzty010_ogg = "writestep_makedrink.seg/audio/sound/sfxcgxzty010.ogg";
                public const string sfxcgxzty011_ogg = "writestep_makedrink.seg/audio/sound/sfxcgxzty011.ogg";
                public const string sfxcgxzty012_ogg = "writestep_makedrink.seg/audio/sound/sfxcgxzty012.ogg";
                public const string sfxcgxzty194_ogg = "writestep_makedrink.seg/audio/sound/sfxcgxzty194.ogg";
                /// <summary>
                /// Indexes 0 to 11 map to numbers 001 to 012, so all[i] ends in i+1 written as
                /// three digits; index 12 is 194, outside that pattern.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "writestep_makedrink.seg/audio/sound/sfxcgxzty001.ogg",
                    "writestep_makedrink.seg/audio/sound/sfxcgxzty002.ogg",
                    "writestep_makedrink.seg/audio/sound/sfxcgxzty003.ogg",
                    "writestep_makedrink.seg/audio/sound/sfxcgxzty004.ogg",
                    "writestep_makedrink.seg/audio/sound/sfxcgxzty005.ogg",
                    "writestep_makedrink.seg/audio/sound/sfxcgxzty006.ogg",
                    "writestep_makedrink.seg/audio/sound/sfxcgxzty007.ogg",
                    "writestep_makedrink.seg/audio/sound/sfxcgxzty008.ogg",
                    "writestep_makedrink.seg/audio/sound/sfxcgxzty009.ogg",
                    "writestep_makedrink.seg/audio/sound/sfxcgxzty010.ogg",
                    "writestep_makedrink.seg/audio/sound/sfxcgxzty011.ogg",
                    "writestep_makedrink.seg/audio/sound/sfxcgxzty012.ogg",
                    "writestep_makedrink.seg/audio/sound/sfxcgxzty194.ogg",
                };
            }

            public static class voice
            {
                public const string vxzty0501_ogg = "writestep_makedrink.seg/audio/voice/vxzty0501.ogg";
                public const string vxzty0502_ogg = "writestep_makedrink.seg/audio/voice/vxzty0502.ogg";
                public const string vxzty0503_ogg = "writestep_makedrink.seg/audio/voice/vxzty0503.ogg";
                public const string vxzty0504_ogg = "writestep_makedrink.seg/audio/voice/vxzty0504.ogg";
                /// <summary>
                /// Four voice clips 0501 to 0504; all[i] is vxzty050(i+1).ogg, so all[2] is
                /// vxzty0503.ogg.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "writestep_makedrink.seg/audio/voice/vxzty0501.ogg",
                    "writestep_makedrink.seg/audio/voice/vxzty0502.ogg",
                    "writestep_makedrink.seg/audio/voice/vxzty0503.ogg",
                    "writestep_makedrink.seg/audio/voice/vxzty0504.ogg",
                };
            }
        }

        /// <summary>
        /// texture has a const but no all array, so code needing the book page path must name
        /// bookpage_png directly.
        /// </summary>
        public static class texture
        {
            public const string bookpage_png = "writestep_makedrink.seg/texture/bookpage.png";
        }
    }
}
