/*
 * Maps the asset files of the opengiftremembercard.seg folder to path strings: the scene, one
 * music track, and the sound and voice folders, each with an all array that repeats its constants
 * in order. Unlike opengiftbuildbridge_seg, it has no prefab or texture class.
 */
namespace Hotfix.ChineseCharacter.R.Main.OpenGift
{
    public static class opengiftremembercard_seg
    {
        public const string opengiftremembercard_unity = "opengiftremembercard.seg/opengiftremembercard.unity";

        public static class audio
        {
            /// <summary>
            /// Music track directly under audio/, outside both all arrays.
            /// </summary>
            public const string bgmcggg01020_ogg = "opengiftremembercard.seg/audio/bgmcggg01020.ogg";

            /// <summary>
            /// Effect paths; 01024 is absent and the last two jump to 01134 and 01135, so the seven
            /// files are not a counted range.
            /// </summary>
            public static class sound
            {
                public const string sfxcggg01023_ogg = "opengiftremembercard.seg/audio/sound/sfxcggg01023.ogg";
                public const string sfxcggg01025_ogg = "opengiftremembercard.seg/audio/sound/sfxcggg01025.ogg";
                public const string sfxcggg01026_ogg = "opengiftremembercard.seg/audio/sound/sfxcggg01026.ogg";
                public const string sfxcggg01027_ogg = "opengiftremembercard.seg/audio/sound/sfxcggg01027.ogg";
                public const string sfxcggg01028_ogg = "opengiftremembercard.seg/audio/sound/sfxcggg01028.ogg";
                public const string sfxcggg01134_ogg = "opengiftremembercard.seg/audio/sound/sfxcggg01134.ogg";
                public const string sfxcggg01135_ogg = "opengiftremembercard.seg/audio/sound/sfxcggg01135.ogg";

                /// <summary>
                /// Seven copies of the constants above, kept in step by hand.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "opengiftremembercard.seg/audio/sound/sfxcggg01023.ogg",
                    "opengiftremembercard.seg/audio/sound/sfxcggg01025.ogg",
                    "opengiftremembercard.seg/audio/sound/sfxcggg01026.ogg",
                    "opengiftremembercard.seg/audio/sound/sfxcggg01027.ogg",
                    "opengiftremembercard.seg/audio/sound/sfxcggg01028.ogg",
                    "opengiftremembercard.seg/audio/sound/sfxcggg01134.ogg",
                    "opengiftremembercard.seg/audio/sound/sfxcggg01135.ogg",
                };
            }

            /// <summary>
            /// Voice paths drawn from two number series, 04004 and then 06001 to 06004 with 06003
            /// absent.
            /// </summary>
            public static class voice
            {
                public const string vgg04004_ogg = "opengiftremembercard.seg/audio/voice/vgg04004.ogg";
                public const string vgg06001_ogg = "opengiftremembercard.seg/audio/voice/vgg06001.ogg";
                public const string vgg06002_ogg = "opengiftremembercard.seg/audio/voice/vgg06002.ogg";
                public const string vgg06004_ogg = "opengiftremembercard.seg/audio/voice/vgg06004.ogg";

                /// <summary>
                /// Four literal copies in declaration order; all[0] is vgg04004 and all[3] is
                /// vgg06004, and each one must be edited along with its constant.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "opengiftremembercard.seg/audio/voice/vgg04004.ogg",
                    "opengiftremembercard.seg/audio/voice/vgg06001.ogg",
                    "opengiftremembercard.seg/audio/voice/vgg06002.ogg",
                    "opengiftremembercard.seg/audio/voice/vgg06004.ogg",
                };
            }
        }
    }
}
