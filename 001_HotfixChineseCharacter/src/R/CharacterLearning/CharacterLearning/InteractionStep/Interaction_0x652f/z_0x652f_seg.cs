/*
 * Collects the asset paths of the z_0x652f segment as constants, grouped into nested classes that
 * follow the subfolders under "z_0x652f.seg/". Most of the entries are in the prefab group, which
 * holds five candy-and-stick pairs, one option item and the main interaction prefab. Each group
 * with several assets has an `all` array in declaration order; the single texture path has none.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x652f
{
    public static class z_0x652f_seg
    {
        public static class prefab
        {
            /// <summary>
            /// Constants are in alphabetical order, which places the main interaction prefab among
            /// the candy and stick pairs rather than first.
            /// </summary>
            public const string candystick_optionitem_prefab = "z_0x652f.seg/prefab/candystick_optionitem.prefab";
            public const string chocolatecandy_prefab = "z_0x652f.seg/prefab/chocolatecandy.prefab";
            public const string chocolatestick_prefab = "z_0x652f.seg/prefab/chocolatestick.prefab";
            public const string circlecandy_prefab = "z_0x652f.seg/prefab/circlecandy.prefab";
            public const string circlestick_prefab = "z_0x652f.seg/prefab/circlestick.prefab";
            public const string interaction_0x652f_prefab = "z_0x652f.seg/prefab/interaction_0x652f.prefab";
            public const string lovecandy_prefab = "z_0x652f.seg/prefab/lovecandy.prefab";
            public const string lovestick_prefab = "z_0x652f.seg/prefab/lovestick.prefab";
            public const string rabbitcandy_prefab = "z_0x652f.seg/prefab/rabbitcandy.prefab";
            public const string rabbitstick_prefab = "z_0x652f.seg/prefab/rabbitstick.prefab";
            public const string starcandy_prefab = "z_0x652f.seg/prefab/starcandy.prefab";
            public const string starstick_prefab = "z_0x652f.seg/prefab/starstick.prefab";

            /// <summary>
            /// Twelve entries. The option item is index 0 and the main prefab is index 5, so the
            /// pairs do not share one offset: chocolate and circle sit at 1–2 and 3–4, while love,
            /// rabbit and star sit at 6–7, 8–9 and 10–11. Each candy comes directly before its
            /// matching stick.
            /// </summary>
            public static readonly string[] all =
            {
                candystick_optionitem_prefab,
                chocolatecandy_prefab,
                chocolatestick_prefab,
                circlecandy_prefab,
                circlestick_prefab,
                interaction_0x652f_prefab,
                lovecandy_prefab,
                lovestick_prefab,
                rabbitcandy_prefab,
                rabbitstick_prefab,
                starcandy_prefab,
                starstick_prefab
            };
        }

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Two effects, 15301 and 15302, at indices 0 and 1 of `all`.
                /// </summary>
                public const string sfxcgxzzhi15301_ogg = "z_0x652f.seg/audio/sound/sfxcgxzzhi15301.ogg";
                public const string sfxcgxzzhi15302_ogg = "z_0x652f.seg/audio/sound/sfxcgxzzhi15302.ogg";

                public static readonly string[] all =
                {
                    sfxcgxzzhi15301_ogg,
                    sfxcgxzzhi15302_ogg
                };
            }

            public static class voice
            {
                /// <summary>
                /// Nine contiguous clips, vxzzhi001 to vxzzhi009.
                /// </summary>
                public const string vxzzhi001_ogg = "z_0x652f.seg/audio/voice/vxzzhi001.ogg";
                public const string vxzzhi002_ogg = "z_0x652f.seg/audio/voice/vxzzhi002.ogg";
                public const string vxzzhi003_ogg = "z_0x652f.seg/audio/voice/vxzzhi003.ogg";
                public const string vxzzhi004_ogg = "z_0x652f.seg/audio/voice/vxzzhi004.ogg";
                public const string vxzzhi005_ogg = "z_0x652f.seg/audio/voice/vxzzhi005.ogg";
                public const string vxzzhi006_ogg = "z_0x652f.seg/audio/voice/vxzzhi006.ogg";
                public const string vxzzhi007_ogg = "z_0x652f.seg/audio/voice/vxzzhi007.ogg";
                public const string vxzzhi008_ogg = "z_0x652f.seg/audio/voice/vxzzhi008.ogg";
                public const string vxzzhi009_ogg = "z_0x652f.seg/audio/voice/vxzzhi009.ogg";

                /// <summary>
                /// all[i] is clip number i + 1, so all[0] is vxzzhi001.
                /// </summary>
                public static readonly string[] all =
                {
                    vxzzhi001_ogg,
                    vxzzhi002_ogg,
                    vxzzhi003_ogg,
                    vxzzhi004_ogg,
                    vxzzhi005_ogg,
                    vxzzhi006_ogg,
                    vxzzhi007_ogg,
                    vxzzhi008_ogg,
                    vxzzhi009_ogg
                };
            }
        }

        public static class texture
        {
            /// <summary>
            /// Single texture path, with no `all` array to iterate.
            /// </summary>
            public const string bookpage_png = "z_0x652f.seg/texture/bookpage.png";
        }
    }
}
