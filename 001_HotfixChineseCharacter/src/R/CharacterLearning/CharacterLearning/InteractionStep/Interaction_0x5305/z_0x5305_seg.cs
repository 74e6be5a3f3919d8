/*
 * Names the asset paths of the z_0x5305.seg segment as string constants in nested static classes,
 * one per folder: texture, ui, audio sound and voice, material and prefab. Each path is the
 * segment root, the folder and the file name. The texture, ui, sound and voice classes each carry
 * an all array that lists their constants in declaration order. Material and prefab carry one
 * constant each and no array.
 */
using App;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5305
{
    public static class z_0x5305_seg
    {
        public static class texture
        {
            public const string bookpage_png = "z_0x5305.seg/texture/bookpage.png";
            /// <summary>
            /// The two character textures share a file name stem, but this one has an extra suffix
            /// before .jpg. Their identifiers differ in the same way, so check the string when
            /// choosing one.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di15_ke_jiao_se__gong_ren__fen_nu_jpg = "z_0x5305.seg/texture/新汉字-新字教学-第15课角色-工人-愤怒.jpg";
            public const string _xin_han_zi__xin_zi_jiao_xue__di15_ke_jiao_se__gong_ren_jpg = "z_0x5305.seg/texture/新汉字-新字教学-第15课角色-工人.jpg";
            /// <summary>
            /// Holds 3 entries: bookpage at index 0, then the two character textures in the order
            /// they are declared.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                bookpage_png,
                _xin_han_zi__xin_zi_jiao_xue__di15_ke_jiao_se__gong_ren__fen_nu_jpg,
                _xin_han_zi__xin_zi_jiao_xue__di15_ke_jiao_se__gong_ren_jpg,
            };
        }
        public static class ui
        {
            /// <summary>
            /// The ui folder is separate from texture, even though both hold images. Each path
            /// keeps its non-ASCII file name, and its identifier starts with an underscore.
            /// </summary>
            public const string _guan_jun_biao_shi_png = "z_0x5305.seg/ui/冠军标识.png";
            public const string _lu_se_shu_bao_png = "z_0x5305.seg/ui/绿色书包.png";
            public const string _la_se_shu_guan_png = "z_0x5305.seg/ui/蓝色书馆.png";
            /// <summary>
            /// Holds the 3 ui image paths in declaration order.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                _guan_jun_biao_shi_png,
                _lu_se_shu_bao_png,
                _la_se_shu_guan_png,
            };
        }
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// The 10 sound files are numbered 06401 to 06410. The all array keeps that order,
                /// so all[9] is sfxcgxzbao06410_ogg.
                /// </summary>
                public const string sfxcgxzbao06401_ogg = "z_0x5305.seg/audio/sound/sfxcgxzbao06401.ogg";
                public const string sfxcgxzbao06402_ogg = "z_0x5305.seg/audio/sound/sfxcgxzbao06402.ogg";
                public const string sfxcgxzbao06403_ogg = "z_0x5305.seg/audio/sound/sfxcgxzbao06403.ogg";
                public const string sfxcgxzbao06404_ogg = "z_0x5305.seg/audio/sound/sfxcgxzbao06404.ogg";
                public const string sfxcgxzbao06405_ogg = "z_0x5305.seg/audio/sound/sfxcgxzbao06405.ogg";
                public const string sfxcgxzbao06406_ogg = "z_0x5305.seg/audio/sound/sfxcgxzbao06406.ogg";
                public const string sfxcgxzbao06407_ogg = "z_0x5305.seg/audio/sound/sfxcgxzbao06407.ogg";
                public const string sfxcgxzbao06408_ogg = "z_0x5305.seg/audio/sound/sfxcgxzbao06408.ogg";
                public const string sfxcgxzbao06409_ogg = "z_0x5305.seg/audio/sound/sfxcgxzbao06409.ogg";
                public const string sfxcgxzbao06410_ogg = "z_0x5305.seg/audio/sound/sfxcgxzbao06410.ogg";
                public static readonly string[] all = new string[]
                {
                    sfxcgxzbao06401_ogg,
                    sfxcgxzbao06402_ogg,
                    sfxcgxzbao06403_ogg,
                    sfxcgxzbao06404_ogg,
                    sfxcgxzbao06405_ogg,
                    sfxcgxzbao06406_ogg,
                    sfxcgxzbao06407_ogg,
                    sfxcgxzbao06408_ogg,
                    sfxcgxzbao06409_ogg,
                    sfxcgxzbao06410_ogg,
                };
            }
            public static class voice
            {
                /// <summary>
                /// There are 5 voice files. In voice.all, index 0 is vxzbao001_ogg and index 4 is
                /// vxzbao005_ogg.
                /// </summary>
                public const string vxzbao001_ogg = "z_0x5305.seg/audio/voice/vxzbao001.ogg";
                public const string vxzbao002_ogg = "z_0x5305.seg/audio/voice/vxzbao002.ogg";
                public const string vxzbao003_ogg = "z_0x5305.seg/audio/voice/vxzbao003.ogg";
                public const string vxzbao004_ogg = "z_0x5305.seg/audio/voice/vxzbao004.ogg";
                public const string vxzbao005_ogg = "z_0x5305.seg/audio/voice/vxzbao005.ogg";
                public static readonly string[] all = new string[]
                {
                    vxzbao001_ogg,
                    vxzbao002_ogg,
                    vxzbao003_ogg,
                    vxzbao004_ogg,
                    vxzbao005_ogg,
                };
            }
        }
        public static class material
        {
            /// <summary>
            /// The mask material has no all array, so it is reached only through this constant.
            /// </summary>
            public const string mask_mat = "z_0x5305.seg/material/mask.mat";
        }
        public static class prefab
        {
            /// <summary>
            /// This is the only prefab path in the segment, and it has no list beside it.
            /// </summary>
            public const string interaction_0x5305_prefab = "z_0x5305.seg/prefab/interaction_0x5305.prefab";
        }
    }
}
