/*
 * Lists the asset paths of the z_0x5207.seg segment as string constants, with one nested static
 * class per asset folder: animator, texture, audio sound and voice, material and prefab. Each path
 * joins the segment root, the folder named like its class, and the file name. The animator,
 * texture, sound and voice groups also offer an all array in declaration order. Material and
 * prefab hold a single constant and no array, so code that gathers assets through all arrays does
 * not reach them.
 */
using App;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5207
{
    public static class z_0x5207_seg
    {
        public static class animator
        {
            /// <summary>
            /// This file name is not ASCII, so the identifier differs from it by more than the
            /// dot-to-underscore change and starts with an underscore. The string keeps the file
            /// name unchanged and is the real path.
            /// </summary>
            public const string _qie__chu_shi_controller = "z_0x5207.seg/animator/切_厨师.controller";
            public const string _qie__chu_shi_dao_controller = "z_0x5207.seg/animator/切_厨师刀.controller";
            public const string _qie__guai_wu_controller = "z_0x5207.seg/animator/切_怪物.controller";
            /// <summary>
            /// Holds the 3 controller paths in declaration order.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                _qie__chu_shi_controller,
                _qie__chu_shi_dao_controller,
                _qie__guai_wu_controller,
            };
        }
        public static class texture
        {
            public const string bookpage_png = "z_0x5207.seg/texture/bookpage.png";
            public const string monsterskin_blue_jpg = "z_0x5207.seg/texture/monsterskin_blue.jpg";
            public const string monsterskin_green_jpg = "z_0x5207.seg/texture/monsterskin_green.jpg";
            public const string monsterskin_pink_jpg = "z_0x5207.seg/texture/monsterskin_pink.jpg";
            public const string monsterskin_purple_png = "z_0x5207.seg/texture/monsterskin_purple.png";
            public const string monsterskin_yellow_jpg = "z_0x5207.seg/texture/monsterskin_yellow.jpg";
            /// <summary>
            /// Extensions are mixed: monsterskin_purple is a .png while the other monster skins are
            /// .jpg. A path built by pattern from a colour name would therefore miss one file, so
            /// use these constants. The array has 6 entries in declaration order, with bookpage at
            /// index 0.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                bookpage_png,
                monsterskin_blue_jpg,
                monsterskin_green_jpg,
                monsterskin_pink_jpg,
                monsterskin_purple_png,
                monsterskin_yellow_jpg,
            };
        }
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Sound files are numbered 15601 to 15609 in sequence. The all array keeps that
                /// order, so all[0] is sfxcgxzqie15601_ogg and all[8] is sfxcgxzqie15609_ogg.
                /// </summary>
                public const string sfxcgxzqie15601_ogg = "z_0x5207.seg/audio/sound/sfxcgxzqie15601.ogg";
                public const string sfxcgxzqie15602_ogg = "z_0x5207.seg/audio/sound/sfxcgxzqie15602.ogg";
                public const string sfxcgxzqie15603_ogg = "z_0x5207.seg/audio/sound/sfxcgxzqie15603.ogg";
                public const string sfxcgxzqie15604_ogg = "z_0x5207.seg/audio/sound/sfxcgxzqie15604.ogg";
                public const string sfxcgxzqie15605_ogg = "z_0x5207.seg/audio/sound/sfxcgxzqie15605.ogg";
                public const string sfxcgxzqie15606_ogg = "z_0x5207.seg/audio/sound/sfxcgxzqie15606.ogg";
                public const string sfxcgxzqie15607_ogg = "z_0x5207.seg/audio/sound/sfxcgxzqie15607.ogg";
                public const string sfxcgxzqie15608_ogg = "z_0x5207.seg/audio/sound/sfxcgxzqie15608.ogg";
                public const string sfxcgxzqie15609_ogg = "z_0x5207.seg/audio/sound/sfxcgxzqie15609.ogg";
                public static readonly string[] all = new string[]
                {
                    sfxcgxzqie15601_ogg,
                    sfxcgxzqie15602_ogg,
                    sfxcgxzqie15603_ogg,
                    sfxcgxzqie15604_ogg,
                    sfxcgxzqie15605_ogg,
                    sfxcgxzqie15606_ogg,
                    sfxcgxzqie15607_ogg,
                    sfxcgxzqie15608_ogg,
                    sfxcgxzqie15609_ogg,
                };
            }
            public static class voice
            {
                /// <summary>
                /// Voice clips are numbered 001 to 003, and voice.all lists them in that order.
                /// </summary>
                public const string vxzqie001_ogg = "z_0x5207.seg/audio/voice/vxzqie001.ogg";
                public const string vxzqie002_ogg = "z_0x5207.seg/audio/voice/vxzqie002.ogg";
                public const string vxzqie003_ogg = "z_0x5207.seg/audio/voice/vxzqie003.ogg";
                public static readonly string[] all = new string[]
                {
                    vxzqie001_ogg,
                    vxzqie002_ogg,
                    vxzqie003_ogg,
                };
            }
        }
        public static class material
        {
            /// <summary>
            /// The z_0x53cd.seg segment has the same identifier and file name, but its different
            /// segment root makes it a separate path. The two constants are not interchangeable.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_chang_jing__han_zi_gong__chuan_song_dai_mat = "z_0x5207.seg/material/新汉字-新字教学-第32课场景-汉字工-传送带.mat";
        }
        public static class prefab
        {
            /// <summary>
            /// This is the only prefab here, and the class has no all array, unlike the prefab
            /// group in z_0x5200.seg.
            /// </summary>
            public const string interaction_0x5207_prefab = "z_0x5207.seg/prefab/interaction_0x5207.prefab";
        }
    }
}
