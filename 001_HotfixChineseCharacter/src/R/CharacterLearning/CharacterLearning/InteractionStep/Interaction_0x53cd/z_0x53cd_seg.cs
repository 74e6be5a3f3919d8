/*
 * Holds the asset paths of the z_0x53cd.seg segment as constant strings in nested static classes
 * named after their folders: texture, audio sound and voice, material and prefab. Each path is the
 * segment root, the folder and the file name. Texture, sound and voice expose all arrays in
 * declaration order. Material and prefab have one constant each and no array.
 */
using App;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x53cd
{
    public static class z_0x53cd_seg
    {
        public static class texture
        {
            public const string bookpage_png = "z_0x53cd.seg/texture/bookpage.png";
            /// <summary>
            /// The three scene textures differ only by their 01, 02 and 03 suffixes. texture.all
            /// keeps them in that order after bookpage, at indices 1 to 3.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di39_ke_chang_jing__han_zi_fan01_jpg = "z_0x53cd.seg/texture/新汉字-新字教学-第39课场景-汉字反01.jpg";
            public const string _xin_han_zi__xin_zi_jiao_xue__di39_ke_chang_jing__han_zi_fan02_jpg = "z_0x53cd.seg/texture/新汉字-新字教学-第39课场景-汉字反02.jpg";
            public const string _xin_han_zi__xin_zi_jiao_xue__di39_ke_chang_jing__han_zi_fan03_jpg = "z_0x53cd.seg/texture/新汉字-新字教学-第39课场景-汉字反03.jpg";
            public static readonly string[] all = new string[]
            {
                bookpage_png,
                _xin_han_zi__xin_zi_jiao_xue__di39_ke_chang_jing__han_zi_fan01_jpg,
                _xin_han_zi__xin_zi_jiao_xue__di39_ke_chang_jing__han_zi_fan02_jpg,
                _xin_han_zi__xin_zi_jiao_xue__di39_ke_chang_jing__han_zi_fan03_jpg,
            };
        }
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// The 4 sound files are numbered 14701 to 14704 and appear in that order in
                /// sound.all.
                /// </summary>
                public const string sfxcgxzfan14701_ogg = "z_0x53cd.seg/audio/sound/sfxcgxzfan14701.ogg";
                public const string sfxcgxzfan14702_ogg = "z_0x53cd.seg/audio/sound/sfxcgxzfan14702.ogg";
                public const string sfxcgxzfan14703_ogg = "z_0x53cd.seg/audio/sound/sfxcgxzfan14703.ogg";
                public const string sfxcgxzfan14704_ogg = "z_0x53cd.seg/audio/sound/sfxcgxzfan14704.ogg";
                public static readonly string[] all = new string[]
                {
                    sfxcgxzfan14701_ogg,
                    sfxcgxzfan14702_ogg,
                    sfxcgxzfan14703_ogg,
                    sfxcgxzfan14704_ogg,
                };
            }
            public static class voice
            {
                /// <summary>
                /// voice.all lists these 4 clips from vxzfan001_ogg to vxzfan004_ogg.
                /// </summary>
                public const string vxzfan001_ogg = "z_0x53cd.seg/audio/voice/vxzfan001.ogg";
                public const string vxzfan002_ogg = "z_0x53cd.seg/audio/voice/vxzfan002.ogg";
                public const string vxzfan003_ogg = "z_0x53cd.seg/audio/voice/vxzfan003.ogg";
                public const string vxzfan004_ogg = "z_0x53cd.seg/audio/voice/vxzfan004.ogg";
                public static readonly string[] all = new string[]
                {
                    vxzfan001_ogg,
                    vxzfan002_ogg,
                    vxzfan003_ogg,
                    vxzfan004_ogg,
                };
            }
        }
        public static class material
        {
            /// <summary>
            /// z_0x5207.seg has the same identifier and file name, but under its own segment root.
            /// The two paths are different strings and do not point to one file.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_chang_jing__han_zi_gong__chuan_song_dai_mat = "z_0x53cd.seg/material/新汉字-新字教学-第32课场景-汉字工-传送带.mat";
        }
        public static class prefab
        {
            /// <summary>
            /// This is the only prefab, with no all array beside it.
            /// </summary>
            public const string interaction_0x53cd_prefab = "z_0x53cd.seg/prefab/interaction_0x53cd.prefab";
        }
    }
}
