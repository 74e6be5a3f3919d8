/*
 * String constants for the asset paths of one interaction step, all rooted at z_0x4e09.seg/, with
 * nested classes for sound effects, voice lines, the step's prefab and its bookpage texture. The
 * sound and voice classes add all arrays that copy their constants' values as literals, in the
 * same order, so a path change must be made in both places.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e09
{
    public static class z_0x4e09_seg
    {
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzsan00601_ogg = "z_0x4e09.seg/audio/sound/sfxcgxzsan00601.ogg";
                public const string sfxcgxzsan00602_ogg = "z_0x4e09.seg/audio/sound/sfxcgxzsan00602.ogg";
                /// <summary>
                /// The _1 comes from the file name sfxcgxzsan00602_1.ogg; once the dot becomes an
                /// underscore, the member is sfxcgxzsan00602_1_ogg, distinct from
                /// sfxcgxzsan00602_ogg above.
                /// </summary>
                public const string sfxcgxzsan00602_1_ogg = "z_0x4e09.seg/audio/sound/sfxcgxzsan00602_1.ogg";
                public const string sfxcgxzsan00603_ogg = "z_0x4e09.seg/audio/sound/sfxcgxzsan00603.ogg";
                /// <summary>
                /// Four paths, with the _1 variant right after 00602, as in the constants.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "z_0x4e09.seg/audio/sound/sfxcgxzsan00601.ogg",
                    "z_0x4e09.seg/audio/sound/sfxcgxzsan00602.ogg",
                    "z_0x4e09.seg/audio/sound/sfxcgxzsan00602_1.ogg",
                    "z_0x4e09.seg/audio/sound/sfxcgxzsan00603.ogg",
                };
            }

            public static class voice
            {
                public const string vxzsan001_ogg = "z_0x4e09.seg/audio/voice/vxzsan001.ogg";
                public const string vxzsan002_ogg = "z_0x4e09.seg/audio/voice/vxzsan002.ogg";
                public const string vxzsan003_ogg = "z_0x4e09.seg/audio/voice/vxzsan003.ogg";
                /// <summary>
                /// Three voice paths in constant order.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "z_0x4e09.seg/audio/voice/vxzsan001.ogg",
                    "z_0x4e09.seg/audio/voice/vxzsan002.ogg",
                    "z_0x4e09.seg/audio/voice/vxzsan003.ogg",
                };
            }

        }

        public static class prefab
        {
            public const string interaction_0x4e09_prefab = "z_0x4e09.seg/prefab/interaction_0x4e09.prefab";
        }

        public static class texture
        {
            public const string bookpage_png = "z_0x4e09.seg/texture/bookpage.png";
        }
    }
}
