/*
 * Lists the asset paths of one interaction step under "z_0x571f.seg/" as string constants in
 * texture, audio and prefab groups. The texture, sound and voice groups also expose an all array
 * that repeats their paths in declaration order, and the prefab group holds one path with no
 * array.
 */
using System.Runtime.CompilerServices;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x571f
{
    public static class z_0x571f_seg
    {
        public static class texture
        {
            /// <summary>
            /// Other step classes in the document also have a bookpage.png, but each sits under its
            /// own step folder, so the full paths differ.
            /// </summary>
            public const string bookpage_png = "z_0x571f.seg/texture/bookpage.png";
            public const string green_jpg = "z_0x571f.seg/texture/green.jpg";
            public const string purple_jpg = "z_0x571f.seg/texture/purple.jpg";
            /// <summary>
            /// Three entries: all[0] is bookpage.png, all[1] is green.jpg and all[2] is purple.jpg.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x571f.seg/texture/bookpage.png", "z_0x571f.seg/texture/green.jpg",
                "z_0x571f.seg/texture/purple.jpg"
            };
        }
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Seven sound paths numbered 04701 to 04707.
                /// </summary>
                public const string sfxcgxztu04701_ogg = "z_0x571f.seg/audio/sound/sfxcgxztu04701.ogg";
                public const string sfxcgxztu04702_ogg = "z_0x571f.seg/audio/sound/sfxcgxztu04702.ogg";
                public const string sfxcgxztu04703_ogg = "z_0x571f.seg/audio/sound/sfxcgxztu04703.ogg";
                public const string sfxcgxztu04704_ogg = "z_0x571f.seg/audio/sound/sfxcgxztu04704.ogg";
                public const string sfxcgxztu04705_ogg = "z_0x571f.seg/audio/sound/sfxcgxztu04705.ogg";
                public const string sfxcgxztu04706_ogg = "z_0x571f.seg/audio/sound/sfxcgxztu04706.ogg";
                public const string sfxcgxztu04707_ogg = "z_0x571f.seg/audio/sound/sfxcgxztu04707.ogg";
                /// <summary>
                /// all[i] ends in 047 followed by i + 1 as two digits, so all[3] is
                /// sfxcgxztu04704.ogg.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x571f.seg/audio/sound/sfxcgxztu04701.ogg", "z_0x571f.seg/audio/sound/sfxcgxztu04702.ogg",
                    "z_0x571f.seg/audio/sound/sfxcgxztu04703.ogg", "z_0x571f.seg/audio/sound/sfxcgxztu04704.ogg",
                    "z_0x571f.seg/audio/sound/sfxcgxztu04705.ogg", "z_0x571f.seg/audio/sound/sfxcgxztu04706.ogg",
                    "z_0x571f.seg/audio/sound/sfxcgxztu04707.ogg"
                };
            }

            public static class voice
            {
                public const string vxztu001_ogg = "z_0x571f.seg/audio/voice/vxztu001.ogg";
                public const string vxztu002_ogg = "z_0x571f.seg/audio/voice/vxztu002.ogg";
                public const string vxztu003_ogg = "z_0x571f.seg/audio/voice/vxztu003.ogg";
                /// <summary>
                /// Three voice entries in the order 001, 002, 003.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x571f.seg/audio/voice/vxztu001.ogg", "z_0x571f.seg/audio/voice/vxztu002.ogg",
                    "z_0x571f.seg/audio/voice/vxztu003.ogg"
                };
            }
        }

        public static class prefab
        {
            /// <summary>
            /// The prefab group has a single path and no all array.
            /// </summary>
            public const string interaction_0x571f_prefab = "z_0x571f.seg/prefab/interaction_0x571f.prefab";
        }
    }
}
