/*
 * Names the asset paths of the opengiftmap.seg folder as string constants: a scene at the top,
 * then prefabs, audio split into sound and voice, and one texture, with each nested class standing
 * for a subfolder. Only prefab, sound and voice carry an all array, in ordinal file name order, so
 * the scene, background track and texture can be reached by name alone. The class shares the
 * OpenGift namespace with opengiftcommon_seg, and the segment prefix in each string keeps the two
 * sets of paths apart.
 */
namespace Hotfix.ChineseCharacter.R.Main.OpenGift
{
    public static class opengiftmap_seg
    {
        /// <summary>
        /// The scene path is declared on the segment class itself and is part of no all array.
        /// </summary>
        public const string opengiftmap_unity =  "opengiftmap.seg/opengiftmap.unity";
        public static class prefab
        {
            /// <summary>
            /// These are consts, so other assemblies hold a copy of each value from their last
            /// compile.
            /// </summary>
            public const string mapone_prefab =  "opengiftmap.seg/prefab/mapone.prefab";
            public const string mapthree_prefab =  "opengiftmap.seg/prefab/mapthree.prefab";
            public const string maptwo_prefab =  "opengiftmap.seg/prefab/maptwo.prefab";

            /// <summary>
            /// Order is by file name as text, not by the number words: index 0 is mapone_prefab, 1
            /// is mapthree_prefab and 2 is maptwo_prefab, since 'th' sorts before 'tw'.
            /// </summary>
            public static readonly string[] all = new string[] {
                mapone_prefab,
                mapthree_prefab,
                maptwo_prefab,
            };
        }
        public static class audio
        {
            /// <summary>
            /// Like the common segment's track, this one lives outside sound and voice, and no
            /// array lists it.
            /// </summary>
            public const string bgmcggg01043_ogg =  "opengiftmap.seg/audio/bgmcggg01043.ogg";
            public static class sound
            {
                public const string sfxcggg01044_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01044.ogg";
                public const string sfxcggg01046_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01046.ogg";
                public const string sfxcggg01047_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01047.ogg";
                public const string sfxcggg01048_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01048.ogg";
                public const string sfxcggg01049_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01049.ogg";
                public const string sfxcggg01050_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01050.ogg";
                public const string sfxcggg01051_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01051.ogg";
                public const string sfxcggg01052_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01052.ogg";
                public const string sfxcggg01053_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01053.ogg";
                public const string sfxcggg01054_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01054.ogg";
                public const string sfxcggg01114_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01114.ogg";
                public const string sfxcggg01115_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01115.ogg";
                public const string sfxcggg01116_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01116.ogg";
                public const string sfxcggg01117_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01117.ogg";
                public const string sfxcggg01118_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01118.ogg";
                public const string sfxcggg01119_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01119.ogg";
                public const string sfxcggg01120_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01120.ogg";
                public const string sfxcggg01121_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01121.ogg";
                public const string sfxcggg01122_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01122.ogg";
                public const string sfxcggg01123_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01123.ogg";
                public const string sfxcggg01127_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01127.ogg";
                public const string sfxcggg01128_ogg =  "opengiftmap.seg/audio/sound/sfxcggg01128.ogg";

                /// <summary>
                /// Twenty-two entries matching the constants above one for one: index 0 is
                /// sfxcggg01044_ogg, index 10 is sfxcggg01114_ogg and index 21 is sfxcggg01128_ogg.
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxcggg01044_ogg,
                    sfxcggg01046_ogg,
                    sfxcggg01047_ogg,
                    sfxcggg01048_ogg,
                    sfxcggg01049_ogg,
                    sfxcggg01050_ogg,
                    sfxcggg01051_ogg,
                    sfxcggg01052_ogg,
                    sfxcggg01053_ogg,
                    sfxcggg01054_ogg,
                    sfxcggg01114_ogg,
                    sfxcggg01115_ogg,
                    sfxcggg01116_ogg,
                    sfxcggg01117_ogg,
                    sfxcggg01118_ogg,
                    sfxcggg01119_ogg,
                    sfxcggg01120_ogg,
                    sfxcggg01121_ogg,
                    sfxcggg01122_ogg,
                    sfxcggg01123_ogg,
                    sfxcggg01127_ogg,
                    sfxcggg01128_ogg,
                };
            }
            public static class voice
            {
                public const string vgg08001_ogg =  "opengiftmap.seg/audio/voice/vgg08001.ogg";
                public const string vgg08002_ogg =  "opengiftmap.seg/audio/voice/vgg08002.ogg";
                public const string vgg08003_ogg =  "opengiftmap.seg/audio/voice/vgg08003.ogg";
                public const string vgg08004_ogg =  "opengiftmap.seg/audio/voice/vgg08004.ogg";
                public const string vgg08005_ogg =  "opengiftmap.seg/audio/voice/vgg08005.ogg";

                /// <summary>
                /// Five paths in order, so index i holds vgg0800(i + 1); for example, index 2 is
                /// vgg08003_ogg.
                /// </summary>
                public static readonly string[] all = new string[] {
                    vgg08001_ogg,
                    vgg08002_ogg,
                    vgg08003_ogg,
                    vgg08004_ogg,
                    vgg08005_ogg,
                };
            }
        }
        /// <summary>
        /// This class has a single constant and no all array, so any code that only walks the
        /// segment's arrays skips this texture.
        /// </summary>
        public static class texture
        {
            public const string lighttexture_png =  "opengiftmap.seg/texture/lighttexture.png";
        }
    }
}
