/*
 * Maps each asset of the 0x5b50 interaction segment to a path string under "z_0x5b50.seg/". Each
 * asset folder gets its own nested static class, so a path is reached as
 * z_0x5b50_seg.texture.bookpage_png or z_0x5b50_seg.audio.voice.vxzzi001_ogg. The values are
 * compile-time constants, which C# copies into every caller at build time, so editing a path here
 * means rebuilding those callers too. Groups holding several files also expose an all array that
 * repeats each of their constants once, in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5b50
{
    /// <summary>
    /// Interaction_0x5b50-代码管理器
    /// </summary>
    public static class z_0x5b50_seg
    {
        public static class texture
        {
            public const string bookpage_png = "z_0x5b50.seg/texture/bookpage.png";
            /// <summary>
            /// The file name keeps its space. This entry and the next differ only by that space
            /// against a zero, and their constant names differ in the same way.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__yu_1_jpg = "z_0x5b50.seg/texture/新汉字-新字教学-第32课角色-鱼 1.jpg";
            public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__yu01_jpg = "z_0x5b50.seg/texture/新汉字-新字教学-第32课角色-鱼01.jpg";
            public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__yu02_jpg = "z_0x5b50.seg/texture/新汉字-新字教学-第32课角色-鱼02.jpg";
            public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__yu03_jpg = "z_0x5b50.seg/texture/新汉字-新字教学-第32课角色-鱼03.jpg";
            public const string _han_zi_zi_png = "z_0x5b50.seg/texture/汉字子.png";

        /// <summary>
        /// Built once when the class is first used, from the six constants above. A texture
        /// constant added without being listed here is left out of this array.
        /// </summary>
        public static readonly string[] all = new string[]{bookpage_png, _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__yu_1_jpg, _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__yu01_jpg, _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__yu02_jpg, _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__yu03_jpg, _han_zi_zi_png};
        }
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzzi13201_ogg = "z_0x5b50.seg/audio/sound/sfxcgxzzi13201.ogg";
                public const string sfxcgxzzi13202_ogg = "z_0x5b50.seg/audio/sound/sfxcgxzzi13202.ogg";
                public const string sfxcgxzzi13203_ogg = "z_0x5b50.seg/audio/sound/sfxcgxzzi13203.ogg";
                public const string sfxcgxzzi13204_ogg = "z_0x5b50.seg/audio/sound/sfxcgxzzi13204.ogg";
                public const string sfxcgxzzi13205_ogg = "z_0x5b50.seg/audio/sound/sfxcgxzzi13205.ogg";

            public static readonly string[] all = new string[]{sfxcgxzzi13201_ogg, sfxcgxzzi13202_ogg, sfxcgxzzi13203_ogg, sfxcgxzzi13204_ogg, sfxcgxzzi13205_ogg};
            }
            public static class voice
            {
                public const string vxzzi001_ogg = "z_0x5b50.seg/audio/voice/vxzzi001.ogg";
                public const string vxzzi002_ogg = "z_0x5b50.seg/audio/voice/vxzzi002.ogg";
                public const string vxzzi003_ogg = "z_0x5b50.seg/audio/voice/vxzzi003.ogg";

            public static readonly string[] all = new string[]{vxzzi001_ogg, vxzzi002_ogg, vxzzi003_ogg};
            }
        }
        public static class prefab
        {
            /// <summary>
            /// The only prefab of the segment, so this group declares no all array.
            /// </summary>
            public const string interaction_0x5b50_prefab = "z_0x5b50.seg/prefab/interaction_0x5b50.prefab";
        }
    }
}
