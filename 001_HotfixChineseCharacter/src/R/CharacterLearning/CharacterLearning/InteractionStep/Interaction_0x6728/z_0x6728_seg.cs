/*
 * Lists the z_0x6728 segment's asset paths as constants nested by subfolder under "z_0x6728.seg/",
 * each group with an `all` array in declaration order. The voice group mixes two name prefixes,
 * which shifts the numbered clips' indices by one.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6728
{
    public static class z_0x6728_seg
    {
        public static class prefab
        {
            public const string interaction_0x6728_prefab = "z_0x6728.seg/prefab/interaction_0x6728.prefab";
            /// <summary>
            /// Second prefab; prefab.all holds the main prefab at index 0 and this one at index 1.
            /// </summary>
            public const string interaction_0x6728_boy_prefab = "z_0x6728.seg/prefab/interaction_0x6728_boy.prefab";

            public static readonly string[] all =
            {
                interaction_0x6728_prefab,
                interaction_0x6728_boy_prefab
            };
        }

        public static class texture
        {
            public const string bookpage_png = "z_0x6728.seg/texture/bookpage.png";
            public const string icon_png = "z_0x6728.seg/texture/icon.png";

            public static readonly string[] all =
            {
                bookpage_png,
                icon_png
            };
        }

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Three effects, 04401 to 04403, at indices 0 to 2 of sound.all.
                /// </summary>
                public const string sfxcgxzmu04401_ogg = "z_0x6728.seg/audio/sound/sfxcgxzmu04401.ogg";
                public const string sfxcgxzmu04402_ogg = "z_0x6728.seg/audio/sound/sfxcgxzmu04402.ogg";
                public const string sfxcgxzmu04403_ogg = "z_0x6728.seg/audio/sound/sfxcgxzmu04403.ogg";

                public static readonly string[] all =
                {
                    sfxcgxzmu04401_ogg,
                    sfxcgxzmu04402_ogg,
                    sfxcgxzmu04403_ogg
                };
            }

            public static class voice
            {
                /// <summary>
                /// This clip uses a different prefix from the three that follow, yet comes first in
                /// voice.all.
                /// </summary>
                public const string vtvmu001_ogg = "z_0x6728.seg/audio/voice/vtvmu001.ogg";
                public const string vxzmu001_ogg = "z_0x6728.seg/audio/voice/vxzmu001.ogg";
                public const string vxzmu002_ogg = "z_0x6728.seg/audio/voice/vxzmu002.ogg";
                public const string vxzmu003_ogg = "z_0x6728.seg/audio/voice/vxzmu003.ogg";

                /// <summary>
                /// Four entries: index 0 is vtvmu001 and the vxzmu clips follow, so all[n] is
                /// vxzmu00n for n from 1 to 3.
                /// </summary>
                public static readonly string[] all =
                {
                    vtvmu001_ogg,
                    vxzmu001_ogg,
                    vxzmu002_ogg,
                    vxzmu003_ogg
                };
            }
        }
    }
}
