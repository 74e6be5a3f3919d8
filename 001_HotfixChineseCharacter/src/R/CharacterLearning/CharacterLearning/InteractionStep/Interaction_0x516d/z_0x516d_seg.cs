/*
 * Declares the asset paths for the z_0x516d step: five sound and three voice files, a prefab, a
 * book page texture and one ui image. Each path begins with the z_0x516d.seg folder and continues
 * with the folder its class is named after. The arrays are built on first use of their class, and
 * the other members are compile-time constants.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x516d {
    public static class z_0x516d_seg {
        public static class audio {
            public static class sound {
                public const string sfxcgxzliu00901_ogg = "z_0x516d.seg/audio/sound/sfxcgxzliu00901.ogg";
                public const string sfxcgxzliu00902_ogg = "z_0x516d.seg/audio/sound/sfxcgxzliu00902.ogg";
                public const string sfxcgxzliu00903_ogg = "z_0x516d.seg/audio/sound/sfxcgxzliu00903.ogg";
                public const string sfxcgxzliu00904_ogg = "z_0x516d.seg/audio/sound/sfxcgxzliu00904.ogg";
                public const string sfxcgxzliu00905_ogg = "z_0x516d.seg/audio/sound/sfxcgxzliu00905.ogg";
                public static readonly string[] all = new[] { sfxcgxzliu00901_ogg, sfxcgxzliu00902_ogg, sfxcgxzliu00903_ogg, sfxcgxzliu00904_ogg, sfxcgxzliu00905_ogg };
            }
            public static class voice {
                public const string vxzliu001_ogg = "z_0x516d.seg/audio/voice/vxzliu001.ogg";
                public const string vxzliu002_ogg = "z_0x516d.seg/audio/voice/vxzliu002.ogg";
                public const string vxzliu003_ogg = "z_0x516d.seg/audio/voice/vxzliu003.ogg";
                public static readonly string[] all = new[] { vxzliu001_ogg, vxzliu002_ogg, vxzliu003_ogg };
            }
        }
        public static class prefab {
            public const string interaction_0x516d_prefab = "z_0x516d.seg/prefab/interaction_0x516d.prefab";
        }
        public static class texture {
            public const string bookpage_png = "z_0x516d.seg/texture/bookpage.png";
        }
        /// <summary>
        /// A ui group appears here and in z_0x5341 only. Each holds a single image, and the image
        /// name differs between the two steps.
        /// </summary>
        public static class ui {
            public const string star_png = "z_0x516d.seg/ui/star.png";
        }
    }
}
