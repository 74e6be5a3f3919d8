/*
 * Lists the asset paths of segment z_0x751f.seg in nested static classes named after its folders:
 * texture, audio sound and voice, and prefab. Each path is a const string. Every group except
 * prefab also has an all array that repeats its constants in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x751f
{
    public static class z_0x751f_seg
    {
        public static class texture
        {
            public const string baricon_png = "z_0x751f.seg/texture/baricon.png";
            public const string bookpage_png = "z_0x751f.seg/texture/bookpage.png";
            /// <summary>
            /// Two entries: baricon_png at index 0 and bookpage_png at index 1.
            /// </summary>
            public static readonly string[] all =  new string[] {baricon_png,bookpage_png};
        }

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzsheng15801_ogg = "z_0x751f.seg/audio/sound/sfxcgxzsheng15801.ogg";
                public const string sfxcgxzsheng15802_ogg = "z_0x751f.seg/audio/sound/sfxcgxzsheng15802.ogg";
                public const string sfxcgxzsheng15803_ogg = "z_0x751f.seg/audio/sound/sfxcgxzsheng15803.ogg";
                public const string sfxcgxzsheng15804_ogg = "z_0x751f.seg/audio/sound/sfxcgxzsheng15804.ogg";
                public const string sfxcgxzsheng15805_ogg = "z_0x751f.seg/audio/sound/sfxcgxzsheng15805.ogg";
                public const string sfxcgxzsheng15806_ogg = "z_0x751f.seg/audio/sound/sfxcgxzsheng15806.ogg";
                public const string sfxcgxzsheng15807_ogg = "z_0x751f.seg/audio/sound/sfxcgxzsheng15807.ogg";
                public const string sfxcgxzsheng15808_ogg = "z_0x751f.seg/audio/sound/sfxcgxzsheng15808.ogg";
                /// <summary>
                /// Eight entries on one line, running from sfxcgxzsheng15801 at index 0 to 15808 at
                /// index 7, so the file ending 1580k is all[k - 1].
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgxzsheng15801_ogg,sfxcgxzsheng15802_ogg,sfxcgxzsheng15803_ogg,sfxcgxzsheng15804_ogg,sfxcgxzsheng15805_ogg,sfxcgxzsheng15806_ogg,sfxcgxzsheng15807_ogg,sfxcgxzsheng15808_ogg};
            }

            public static class voice
            {
                public const string vxzsheng001_ogg = "z_0x751f.seg/audio/voice/vxzsheng001.ogg";
                public const string vxzsheng002_ogg = "z_0x751f.seg/audio/voice/vxzsheng002.ogg";
                public const string vxzsheng003_ogg = "z_0x751f.seg/audio/voice/vxzsheng003.ogg";
                public const string vxzsheng004_ogg = "z_0x751f.seg/audio/voice/vxzsheng004.ogg";
                /// <summary>
                /// Four entries, with vxzsheng00n at index n - 1.
                /// </summary>
                public static readonly string[] all = new string[] {vxzsheng001_ogg,vxzsheng002_ogg,vxzsheng003_ogg,vxzsheng004_ogg};
            }

        }

        public static class prefab
        {
            /// <summary>
            /// This is the only prefab and has no all array, so whole-group access in this file
            /// covers only texture, sound and voice.
            /// </summary>
            public const string interaction_0x751f_prefab = "z_0x751f.seg/prefab/interaction_0x751f.prefab";
        }
    }
}
