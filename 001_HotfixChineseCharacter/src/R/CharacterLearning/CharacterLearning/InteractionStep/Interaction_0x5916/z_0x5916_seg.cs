/*
 * Holds the asset paths of one interaction step under "z_0x5916.seg/" as string constants in
 * prefab, texture and audio groups. Each group, including prefab, has an all array that repeats
 * its literals in declaration order, so a caller can load or release the whole group by looping
 * over it. The arrays are separate literals, not references to the constants, so the two views
 * match only while both are edited together.
 */
using System.Runtime.CompilerServices;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5916
{
    public static class z_0x5916_seg
    {
        public static class prefab
        {
            public const string interaction_0x5916_prefab = "z_0x5916.seg/prefab/interaction_0x5916.prefab";
            /// <summary>
            /// A second prefab beside the interaction prefab, also listed in all.
            /// </summary>
            public const string ui_wnd_imagebox0x5916_prefab = "z_0x5916.seg/prefab/ui_wnd_imagebox0x5916.prefab";
            /// <summary>
            /// The trailing comma is legal and adds no element, so the array has exactly two
            /// entries.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x5916.seg/prefab/interaction_0x5916.prefab", "z_0x5916.seg/prefab/ui_wnd_imagebox0x5916.prefab",
            };
        }

        public static class texture
        {
            public const string bookpage_png = "z_0x5916.seg/texture/bookpage.png";
            /// <summary>
            /// The four named images differ only in the digit before ".jpg", which runs from 2 to
            /// 5; there is no entry ending in 1 or in any other number. All four have non-ASCII
            /// names.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di24_ke_chang_jing__han_zi_wai__he_zi2_jpg = "z_0x5916.seg/texture/新汉字-新字教学-第24课场景-汉字外-盒子2.jpg";
            public const string _xin_han_zi__xin_zi_jiao_xue__di24_ke_chang_jing__han_zi_wai__he_zi3_jpg = "z_0x5916.seg/texture/新汉字-新字教学-第24课场景-汉字外-盒子3.jpg";
            public const string _xin_han_zi__xin_zi_jiao_xue__di24_ke_chang_jing__han_zi_wai__he_zi4_jpg = "z_0x5916.seg/texture/新汉字-新字教学-第24课场景-汉字外-盒子4.jpg";
            public const string _xin_han_zi__xin_zi_jiao_xue__di24_ke_chang_jing__han_zi_wai__he_zi5_jpg = "z_0x5916.seg/texture/新汉字-新字教学-第24课场景-汉字外-盒子5.jpg";
            /// <summary>
            /// Five entries: bookpage.png first, then the numbered images in order, so all[1] ends
            /// in 2.jpg and all[4] in 5.jpg. An index into this array is therefore one off from the
            /// position in the numbered series.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x5916.seg/texture/bookpage.png",
                "z_0x5916.seg/texture/新汉字-新字教学-第24课场景-汉字外-盒子2.jpg",
                "z_0x5916.seg/texture/新汉字-新字教学-第24课场景-汉字外-盒子3.jpg",
                "z_0x5916.seg/texture/新汉字-新字教学-第24课场景-汉字外-盒子4.jpg",
                "z_0x5916.seg/texture/新汉字-新字教学-第24课场景-汉字外-盒子5.jpg"
            };
        }
        
        

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Nine sound paths numbered 08501 to 08509.
                /// </summary>
                public const string sfxcgxzwai08501_ogg = "z_0x5916.seg/audio/sound/sfxcgxzwai08501.ogg";
                public const string sfxcgxzwai08502_ogg = "z_0x5916.seg/audio/sound/sfxcgxzwai08502.ogg";
                public const string sfxcgxzwai08503_ogg = "z_0x5916.seg/audio/sound/sfxcgxzwai08503.ogg";
                public const string sfxcgxzwai08504_ogg = "z_0x5916.seg/audio/sound/sfxcgxzwai08504.ogg";
                public const string sfxcgxzwai08505_ogg = "z_0x5916.seg/audio/sound/sfxcgxzwai08505.ogg";
                public const string sfxcgxzwai08506_ogg = "z_0x5916.seg/audio/sound/sfxcgxzwai08506.ogg";
                public const string sfxcgxzwai08507_ogg = "z_0x5916.seg/audio/sound/sfxcgxzwai08507.ogg";
                public const string sfxcgxzwai08508_ogg = "z_0x5916.seg/audio/sound/sfxcgxzwai08508.ogg";
                public const string sfxcgxzwai08509_ogg = "z_0x5916.seg/audio/sound/sfxcgxzwai08509.ogg";
                /// <summary>
                /// In numeric order, so all[8] is sfxcgxzwai08509.ogg. The trailing comma adds no
                /// element.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x5916.seg/audio/sound/sfxcgxzwai08501.ogg", "z_0x5916.seg/audio/sound/sfxcgxzwai08502.ogg",
                    "z_0x5916.seg/audio/sound/sfxcgxzwai08503.ogg", "z_0x5916.seg/audio/sound/sfxcgxzwai08504.ogg",
                    "z_0x5916.seg/audio/sound/sfxcgxzwai08505.ogg", "z_0x5916.seg/audio/sound/sfxcgxzwai08506.ogg",
                    "z_0x5916.seg/audio/sound/sfxcgxzwai08507.ogg", "z_0x5916.seg/audio/sound/sfxcgxzwai08508.ogg",
                    "z_0x5916.seg/audio/sound/sfxcgxzwai08509.ogg",
                };
            }

            public static class voice
            {
                /// <summary>
                /// Five voice paths numbered 001 to 005.
                /// </summary>
                public const string vxzwai001_ogg = "z_0x5916.seg/audio/voice/vxzwai001.ogg";
                public const string vxzwai002_ogg = "z_0x5916.seg/audio/voice/vxzwai002.ogg";
                public const string vxzwai003_ogg = "z_0x5916.seg/audio/voice/vxzwai003.ogg";
                public const string vxzwai004_ogg = "z_0x5916.seg/audio/voice/vxzwai004.ogg";
                public const string vxzwai005_ogg = "z_0x5916.seg/audio/voice/vxzwai005.ogg";
                /// <summary>
                /// all[0] is vxzwai001.ogg and all[4] is vxzwai005.ogg.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x5916.seg/audio/voice/vxzwai001.ogg", "z_0x5916.seg/audio/voice/vxzwai002.ogg",
                    "z_0x5916.seg/audio/voice/vxzwai003.ogg", "z_0x5916.seg/audio/voice/vxzwai004.ogg",
                    "z_0x5916.seg/audio/voice/vxzwai005.ogg"
                };
            }
        }
    }
}
