/*
 * Lists the asset paths of the z_0x624b segment as string constants, nested by subfolder under the
 * "z_0x624b.seg/" root. Every category except texture pairs its constants with an `all` array in
 * declaration order. A caller can therefore either name one asset or iterate a whole group. The ui
 * images are numbered from zero, unlike the audio files, which keeps each image's array index
 * equal to the digit in its file name.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x624b
{
    public static class z_0x624b_seg
    {
        public static class prefab
        {
            public const string interaction_0x624b_prefab = "z_0x624b.seg/prefab/interaction_0x624b.prefab";
            /// <summary>
            /// Option prefab, declared after the main interaction prefab; `all` keeps that order,
            /// with the main prefab at index 0 and the option at index 1.
            /// </summary>
            public const string option_prefab = "z_0x624b.seg/prefab/option.prefab";

            public static readonly string[] all =
            {
                interaction_0x624b_prefab,
                option_prefab
            };
        }

        public static class ui
        {
            public const string option0_png = "z_0x624b.seg/ui/option0.png";
            public const string option1_png = "z_0x624b.seg/ui/option1.png";
            public const string option2_png = "z_0x624b.seg/ui/option2.png";

            /// <summary>
            /// option0 to option2 sit at indices 0 to 2, so all[2] is option2.png and all[n] always
            /// matches the digit n in the name.
            /// </summary>
            public static readonly string[] all =
            {
                option0_png,
                option1_png,
                option2_png
            };
        }

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Sound numbers are not contiguous (00304, 00305, 00307, 00313, 00314), so a
                /// number cannot be turned into an index by arithmetic; all[2] is 00307.
                /// </summary>
                public const string sfxcgxzshou00304_ogg = "z_0x624b.seg/audio/sound/sfxcgxzshou00304.ogg";
                public const string sfxcgxzshou00305_ogg = "z_0x624b.seg/audio/sound/sfxcgxzshou00305.ogg";
                public const string sfxcgxzshou00307_ogg = "z_0x624b.seg/audio/sound/sfxcgxzshou00307.ogg";
                public const string sfxcgxzshou00313_ogg = "z_0x624b.seg/audio/sound/sfxcgxzshou00313.ogg";
                public const string sfxcgxzshou00314_ogg = "z_0x624b.seg/audio/sound/sfxcgxzshou00314.ogg";

                public static readonly string[] all =
                {
                    sfxcgxzshou00304_ogg,
                    sfxcgxzshou00305_ogg,
                    sfxcgxzshou00307_ogg,
                    sfxcgxzshou00313_ogg,
                    sfxcgxzshou00314_ogg
                };
            }

            public static class voice
            {
                public const string vxzshou001_ogg = "z_0x624b.seg/audio/voice/vxzshou001.ogg";
                public const string vxzshou002_ogg = "z_0x624b.seg/audio/voice/vxzshou002.ogg";
                public const string vxzshou003_ogg = "z_0x624b.seg/audio/voice/vxzshou003.ogg";
                public const string vxzshou004_ogg = "z_0x624b.seg/audio/voice/vxzshou004.ogg";
                public const string vxzshou005_ogg = "z_0x624b.seg/audio/voice/vxzshou005.ogg";
                public const string vxzshou006_ogg = "z_0x624b.seg/audio/voice/vxzshou006.ogg";
                public const string vxzshou007_ogg = "z_0x624b.seg/audio/voice/vxzshou007.ogg";
                public const string vxzshou008_ogg = "z_0x624b.seg/audio/voice/vxzshou008.ogg";
                public const string vxzshou009_ogg = "z_0x624b.seg/audio/voice/vxzshou009.ogg";

                /// <summary>
                /// Nine clips in order, each all[i] being vxzshou00(i+1); all[8] is vxzshou009.
                /// </summary>
                public static readonly string[] all =
                {
                    vxzshou001_ogg,
                    vxzshou002_ogg,
                    vxzshou003_ogg,
                    vxzshou004_ogg,
                    vxzshou005_ogg,
                    vxzshou006_ogg,
                    vxzshou007_ogg,
                    vxzshou008_ogg,
                    vxzshou009_ogg
                };
            }
        }

        public static class texture
        {
            /// <summary>
            /// Only texture, with no `all` array.
            /// </summary>
            public const string bookpage_png = "z_0x624b.seg/texture/bookpage.png";
        }
    }
}
