/*
 * Holds the asset paths of the z_0x65e7 segment as constants nested by subfolder under
 * "z_0x65e7.seg/", each group paired with an `all` array in declaration order. Here the texture
 * group has two files, so bookpage.png can also be reached through texture.all.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x65e7
{
    public static class z_0x65e7_seg
    {
        public static class prefab
        {
            public const string interaction_0x65e7_prefab = "z_0x65e7.seg/prefab/interaction_0x65e7.prefab";
            /// <summary>
            /// Panel prefab, at index 1 of prefab.all after the main interaction prefab.
            /// </summary>
            public const string ui_wnd_oldpanel0x65e7_prefab = "z_0x65e7.seg/prefab/ui_wnd_oldpanel0x65e7.prefab";

            public static readonly string[] all =
            {
                interaction_0x65e7_prefab,
                ui_wnd_oldpanel0x65e7_prefab
            };
        }

        public static class texture
        {
            public const string bookpage_png = "z_0x65e7.seg/texture/bookpage.png";
            /// <summary>
            /// Texture at index 1 of texture.all; its path keeps non-ASCII characters that the
            /// identifier cannot hold.
            /// </summary>
            public const string _han_zi_jiu_png = "z_0x65e7.seg/texture/汉字旧.png";

            public static readonly string[] all =
            {
                bookpage_png,
                _han_zi_jiu_png
            };
        }

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Three effects, 08001 to 08003, with index i holding 0800(i+1).
                /// </summary>
                public const string sfxcgxzjiu08001_ogg = "z_0x65e7.seg/audio/sound/sfxcgxzjiu08001.ogg";
                public const string sfxcgxzjiu08002_ogg = "z_0x65e7.seg/audio/sound/sfxcgxzjiu08002.ogg";
                public const string sfxcgxzjiu08003_ogg = "z_0x65e7.seg/audio/sound/sfxcgxzjiu08003.ogg";

                public static readonly string[] all =
                {
                    sfxcgxzjiu08001_ogg,
                    sfxcgxzjiu08002_ogg,
                    sfxcgxzjiu08003_ogg
                };
            }

            public static class voice
            {
                /// <summary>
                /// Three voice clips; all[i] is vxzjiu00(i+1).
                /// </summary>
                public const string vxzjiu001_ogg = "z_0x65e7.seg/audio/voice/vxzjiu001.ogg";
                public const string vxzjiu002_ogg = "z_0x65e7.seg/audio/voice/vxzjiu002.ogg";
                public const string vxzjiu003_ogg = "z_0x65e7.seg/audio/voice/vxzjiu003.ogg";

                public static readonly string[] all =
                {
                    vxzjiu001_ogg,
                    vxzjiu002_ogg,
                    vxzjiu003_ogg
                };
            }
        }
    }
}
