/*
 * Names the asset paths of one interaction step under "z_0x5915.seg/" as constants in texture,
 * audio, animator, prefab and ui groups. Only the texture, sound and voice groups carry an all
 * array repeating their paths in order. The bgm, animator, prefab and ui groups each hold one
 * path, so a loop over the all arrays never touches them.
 */
using System.Runtime.CompilerServices;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5915
{
    public static class z_0x5915_seg
    {
        public static class texture
        {
            public const string bookpage_png = "z_0x5915.seg/texture/bookpage.png";
            /// <summary>
            /// Both named images have non-ASCII file names. The second also contains full-width
            /// commas rather than ASCII ones, which a lookup must keep.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di2_ke_jiao_se__da_tai_yang_2_png = "z_0x5915.seg/texture/新汉字-新字教学-第2课角色-大太阳-2.png";
            public const string _xin_han_zi__xin_zi_jiao_xue__di2_ke_jiao_se__da_tai_yang__da_xi_yang__bai_yun_2_png = "z_0x5915.seg/texture/新汉字-新字教学-第2课角色-大太阳，大夕阳，白云-2.png";
            /// <summary>
            /// Three entries, with bookpage.png first, then the two named images in declaration
            /// order.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x5915.seg/texture/bookpage.png",
                "z_0x5915.seg/texture/新汉字-新字教学-第2课角色-大太阳-2.png",
                "z_0x5915.seg/texture/新汉字-新字教学-第2课角色-大太阳，大夕阳，白云-2.png"
            };
        }

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzxi04801_ogg = "z_0x5915.seg/audio/sound/sfxcgxzxi04801.ogg";
                public const string sfxcgxzxi04802_ogg = "z_0x5915.seg/audio/sound/sfxcgxzxi04802.ogg";
                public const string sfxcgxzxi04803_ogg = "z_0x5915.seg/audio/sound/sfxcgxzxi04803.ogg";
                /// <summary>
                /// Three sound paths numbered 04801 to 04803, all[2] being the last.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x5915.seg/audio/sound/sfxcgxzxi04801.ogg", "z_0x5915.seg/audio/sound/sfxcgxzxi04802.ogg",
                    "z_0x5915.seg/audio/sound/sfxcgxzxi04803.ogg"
                };
            }

            public static class voice
            {
                public const string vxzxi001_ogg = "z_0x5915.seg/audio/voice/vxzxi001.ogg";
                public const string vxzxi002_ogg = "z_0x5915.seg/audio/voice/vxzxi002.ogg";
                /// <summary>
                /// Two voice entries, 001 then 002.
                /// </summary>
                public static readonly string[] all = { "z_0x5915.seg/audio/voice/vxzxi001.ogg", "z_0x5915.seg/audio/voice/vxzxi002.ogg" };
            }

            public static class bgm
            {
                /// <summary>
                /// The only bgm path, with no all array.
                /// </summary>
                public const string bgmxz006_ogg = "z_0x5915.seg/audio/bgm/bgmxz006.ogg";
            }
        }

        public static class animator
        {
            /// <summary>
            /// An animator controller file, not an image or sound, with a non-ASCII file name.
            /// </summary>
            public const string _ri_controller = "z_0x5915.seg/animator/日.controller";

        }

        public static class prefab
        {
            public const string interaction_0x5915_prefab = "z_0x5915.seg/prefab/interaction_0x5915.prefab";
        }
        
        public static class ui
        {
            /// <summary>
            /// A single image kept in a ui folder rather than under texture.
            /// </summary>
            public const string mark_png = "z_0x5915.seg/ui/mark.png";
        }
    }
}
