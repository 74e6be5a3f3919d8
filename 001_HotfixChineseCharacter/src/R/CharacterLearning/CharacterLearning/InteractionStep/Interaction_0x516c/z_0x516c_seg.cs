/*
 * Collects the asset paths for the z_0x516c step in nested static classes named after their
 * folders under the z_0x516c.seg root. Beside the audio, prefab and texture groups it carries a
 * navmesh asset. The sound list has eight entries and the voice list seven, each in the order the
 * constants are declared.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x516c {
    public static class z_0x516c_seg {
        public static class audio {
            public static class sound {
                public const string sfxcgxzgong02101_ogg = "z_0x516c.seg/audio/sound/sfxcgxzgong02101.ogg";
                public const string sfxcgxzgong02102_ogg = "z_0x516c.seg/audio/sound/sfxcgxzgong02102.ogg";
                public const string sfxcgxzgong02103_ogg = "z_0x516c.seg/audio/sound/sfxcgxzgong02103.ogg";
                public const string sfxcgxzgong02104_ogg = "z_0x516c.seg/audio/sound/sfxcgxzgong02104.ogg";
                public const string sfxcgxzgong02105_ogg = "z_0x516c.seg/audio/sound/sfxcgxzgong02105.ogg";
                public const string sfxcgxzgong02106_ogg = "z_0x516c.seg/audio/sound/sfxcgxzgong02106.ogg";
                public const string sfxcgxzgong02107_ogg = "z_0x516c.seg/audio/sound/sfxcgxzgong02107.ogg";
                public const string sfxcgxzgong02108_ogg = "z_0x516c.seg/audio/sound/sfxcgxzgong02108.ogg";
                public static readonly string[] all = new[] { sfxcgxzgong02101_ogg, sfxcgxzgong02102_ogg, sfxcgxzgong02103_ogg, sfxcgxzgong02104_ogg, sfxcgxzgong02105_ogg, sfxcgxzgong02106_ogg, sfxcgxzgong02107_ogg, sfxcgxzgong02108_ogg };
            }
            public static class voice {
                public const string vxzgong001_ogg = "z_0x516c.seg/audio/voice/vxzgong001.ogg";
                public const string vxzgong002_ogg = "z_0x516c.seg/audio/voice/vxzgong002.ogg";
                public const string vxzgong003_ogg = "z_0x516c.seg/audio/voice/vxzgong003.ogg";
                public const string vxzgong004_ogg = "z_0x516c.seg/audio/voice/vxzgong004.ogg";
                public const string vxzgong005_ogg = "z_0x516c.seg/audio/voice/vxzgong005.ogg";
                public const string vxzgong006_ogg = "z_0x516c.seg/audio/voice/vxzgong006.ogg";
                public const string vxzgong007_ogg = "z_0x516c.seg/audio/voice/vxzgong007.ogg";
                public static readonly string[] all = new[] { vxzgong001_ogg, vxzgong002_ogg, vxzgong003_ogg, vxzgong004_ogg, vxzgong005_ogg, vxzgong006_ogg, vxzgong007_ogg };
            }
        }
        /// <summary>
        /// Only this step in the set has a navmesh group. The field name does not spell the file
        /// name, which holds non-ASCII characters. Find the asset by the path string rather than
        /// the identifier, and keep the file's text encoding when editing it.
        /// </summary>
        public static class navmesh {
            public const string navmesh__di_mian_asset = "z_0x516c.seg/navmesh/navmesh-地面.asset";
        }
        public static class prefab {
            public const string interaction_0x516c_prefab = "z_0x516c.seg/prefab/interaction_0x516c.prefab";
        }
        public static class texture {
            /// <summary>
            /// The file name bookpage.png recurs in every step, so two steps' book page paths
            /// differ only in their folder prefix.
            /// </summary>
            public const string bookpage_png = "z_0x516c.seg/texture/bookpage.png";
        }
    }
}
