/*
 * Holds fixed relative asset paths for one interaction step, grouped by asset kind into nested
 * static classes whose names match the folder part of each path. Every path in this file starts
 * with "z_0x8282.seg/" and then the group folder, so a caller picks a path by group and member
 * name instead of typing the string. The const members are copied into calling code at compile
 * time, so a changed path reaches callers only once they are rebuilt. The all arrays repeat the
 * same literals rather than referring to the constants, so adding, renaming or removing an asset
 * means editing both places.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8282
{

public static class z_0x8282_seg
{
    /// <summary>
    /// Both material paths end in .mat; as const strings they can also be used in switch labels and
    /// attribute arguments, not only in ordinary expressions.
    /// </summary>
    public static class materials
    {
        public const string _xin_han_zi__xin_zi_jiao_xue__di17_ke_chang_jing__han_zi_shui__shui_guan_mat = "z_0x8282.seg/materials/新汉字-新字教学-第17课场景-汉字水-水管.mat";

        public const string _xin_han_zi__xin_zi_jiao_xue__di17_ke_chang_jing__han_zi_shui__shui_guan_shan_shuo_mat = "z_0x8282.seg/materials/新汉字-新字教学-第17课场景-汉字水-水管闪烁.mat";

        /// <summary>
        /// Two entries in the same order as the constants above; readonly fixes only the array
        /// reference, so code that writes into an element changes the list that every later reader
        /// of all sees.
        /// </summary>
        public static readonly string[] all = new string[] {
            "z_0x8282.seg/materials/新汉字-新字教学-第17课场景-汉字水-水管.mat",
            "z_0x8282.seg/materials/新汉字-新字教学-第17课场景-汉字水-水管闪烁.mat",
        };
    }
    public static class prefab
    {
        public const string interaction0x8282optionitem2_prefab = "z_0x8282.seg/prefab/interaction0x8282optionitem2.prefab";

        public const string interaction0x8282optionitem3_prefab = "z_0x8282.seg/prefab/interaction0x8282optionitem3.prefab";

        public const string interaction_0x8282_prefab = "z_0x8282.seg/prefab/interaction_0x8282.prefab";

        /// <summary>
        /// Three entries in declaration order; a new prefab constant is not part of this list until
        /// its literal is also added here.
        /// </summary>
        public static readonly string[] all = new string[] {
            "z_0x8282.seg/prefab/interaction0x8282optionitem2.prefab",
            "z_0x8282.seg/prefab/interaction0x8282optionitem3.prefab",
            "z_0x8282.seg/prefab/interaction_0x8282.prefab",
        };
    }
    public static class audio
    {
        /// <summary>
        /// Five sound paths drawn from two file-name stems, all kept in the one sound folder and
        /// listed together.
        /// </summary>
        public static class sound
        {
            public const string sfxcgxzjie15001_ogg = "z_0x8282.seg/audio/sound/sfxcgxzjie15001.ogg";

            public const string sfxcgxzjie15002_ogg = "z_0x8282.seg/audio/sound/sfxcgxzjie15002.ogg";

            public const string sfxcgxzshui04501_ogg = "z_0x8282.seg/audio/sound/sfxcgxzshui04501.ogg";

            public const string sfxcgxzshui04502_ogg = "z_0x8282.seg/audio/sound/sfxcgxzshui04502.ogg";

            public const string sfxcgxzshui04505_ogg = "z_0x8282.seg/audio/sound/sfxcgxzshui04505.ogg";

            public static readonly string[] all = new string[] {
                "z_0x8282.seg/audio/sound/sfxcgxzjie15001.ogg",
                "z_0x8282.seg/audio/sound/sfxcgxzjie15002.ogg",
                "z_0x8282.seg/audio/sound/sfxcgxzshui04501.ogg",
                "z_0x8282.seg/audio/sound/sfxcgxzshui04502.ogg",
                "z_0x8282.seg/audio/sound/sfxcgxzshui04505.ogg",
            };
        }

        /// <summary>
        /// Nine voice paths numbered 001 to 009 with no gap, so in all below the file numbered n
        /// sits at index n - 1: all[0] is vxzjie001.ogg and all[8] is vxzjie009.ogg.
        /// </summary>
        public static class voice
        {
            public const string vxzjie001_ogg = "z_0x8282.seg/audio/voice/vxzjie001.ogg";

            public const string vxzjie002_ogg = "z_0x8282.seg/audio/voice/vxzjie002.ogg";

            public const string vxzjie003_ogg = "z_0x8282.seg/audio/voice/vxzjie003.ogg";

            public const string vxzjie004_ogg = "z_0x8282.seg/audio/voice/vxzjie004.ogg";

            public const string vxzjie005_ogg = "z_0x8282.seg/audio/voice/vxzjie005.ogg";

            public const string vxzjie006_ogg = "z_0x8282.seg/audio/voice/vxzjie006.ogg";

            public const string vxzjie007_ogg = "z_0x8282.seg/audio/voice/vxzjie007.ogg";

            public const string vxzjie008_ogg = "z_0x8282.seg/audio/voice/vxzjie008.ogg";

            public const string vxzjie009_ogg = "z_0x8282.seg/audio/voice/vxzjie009.ogg";

            public static readonly string[] all = new string[] {
                "z_0x8282.seg/audio/voice/vxzjie001.ogg",
                "z_0x8282.seg/audio/voice/vxzjie002.ogg",
                "z_0x8282.seg/audio/voice/vxzjie003.ogg",
                "z_0x8282.seg/audio/voice/vxzjie004.ogg",
                "z_0x8282.seg/audio/voice/vxzjie005.ogg",
                "z_0x8282.seg/audio/voice/vxzjie006.ogg",
                "z_0x8282.seg/audio/voice/vxzjie007.ogg",
                "z_0x8282.seg/audio/voice/vxzjie008.ogg",
                "z_0x8282.seg/audio/voice/vxzjie009.ogg",
            };
        }
    }
    /// <summary>
    /// This group has a single path and, unlike the other groups in this file, no all array, so
    /// code that gathers paths only from the all lists gets no texture for this step.
    /// </summary>
    public static class texture
    {
        public const string bookpage_png = "z_0x8282.seg/texture/bookpage.png";
    }
}
}
