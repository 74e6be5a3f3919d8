/*
 * Groups string constants that name asset files under the z_0x5df2.seg root. The nested static
 * classes mirror its texture, texture/sprite, audio/sound, audio/voice and prefab subfolders.
 * Nothing here holds state or runs logic beyond building the all arrays: callers read one
 * constant, or iterate an all array, and pass the path on to whatever loads assets. Each all array
 * covers only the constants declared directly in its own class, so texture.all leaves out the
 * three sprite paths.
 */
using App.Main;
using Cinemachine;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning;
using Babybus.Evo.Paint;
using Application = UnityEngine.Device.Application;
using Component = UnityEngine.Component;
using DG.Tweening;
using System;
using Random = UnityEngine.Random;
using DG.Tweening.Core;
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.Caching;
using Babybus.Evo.ScreenAdapter;
using DecalPainting;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5df2
{
    /// <summary>
    /// Every path below repeats the same root prefix as literal text, so moving the asset folder
    /// means editing each string; nothing builds the prefix from a shared value.
    /// </summary>
    public static class z_0x5df2_seg
    {
        public static class texture
        {
            /// <summary>
            /// These are const, so their text is compiled into each caller; a changed path reaches
            /// a caller only after that caller is rebuilt.
            /// </summary>
            public const string bookpage_png = "z_0x5df2.seg/texture/bookpage.png";

            public const string icon_png = "z_0x5df2.seg/texture/icon.png";

            /// <summary>
            /// The literal contains non-ASCII characters and hyphens, and any lookup by this path
            /// depends on them being kept exactly as written.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__yi_jing_ling__zi_jpg = "z_0x5df2.seg/texture/新汉字-新字教学-第32课角色-已精灵-紫.jpg";

            public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__yi_jing_ling__lu_jpg = "z_0x5df2.seg/texture/新汉字-新字教学-第32课角色-已精灵-绿.jpg";

            public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__yi_jing_ling__huang_jpg = "z_0x5df2.seg/texture/新汉字-新字教学-第32课角色-已精灵-黄.jpg";

            public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_dao_ju__ruan_tang_jpg = "z_0x5df2.seg/texture/新汉字-新字教学-第32课道具-软糖.jpg";

            public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_dao_ju__ruan_tang2_jpg = "z_0x5df2.seg/texture/新汉字-新字教学-第32课道具-软糖2.jpg";

            public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_dao_ju__ruan_tang3_jpg = "z_0x5df2.seg/texture/新汉字-新字教学-第32课道具-软糖3.jpg";

            /// <summary>
            /// Eight entries in declaration order: the two png files at indices 0 and 1, then the
            /// six jpg files at indices 2 to 7. Sprite paths are not included, so preloading
            /// texture.all alone does not cover texture.sprite.all.
            /// </summary>
            public static readonly string[] all = { bookpage_png, icon_png, _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__yi_jing_ling__zi_jpg, _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__yi_jing_ling__lu_jpg, _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__yi_jing_ling__huang_jpg, _xin_han_zi__xin_zi_jiao_xue__di32_ke_dao_ju__ruan_tang_jpg, _xin_han_zi__xin_zi_jiao_xue__di32_ke_dao_ju__ruan_tang2_jpg, _xin_han_zi__xin_zi_jiao_xue__di32_ke_dao_ju__ruan_tang3_jpg };

            /// <summary>
            /// Mirrors the texture/sprite subfolder; its paths share the texture/ prefix but have
            /// their own class and their own all array.
            /// </summary>
            public static class sprite
            {
                public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__ji_jing_ling01_jpg = "z_0x5df2.seg/texture/sprite/新汉字-新字教学-第32课角色-己精灵01.jpg";

                public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__ji_jing_ling02_jpg = "z_0x5df2.seg/texture/sprite/新汉字-新字教学-第32课角色-己精灵02.jpg";

                public const string _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__ji_jing_ling03_jpg = "z_0x5df2.seg/texture/sprite/新汉字-新字教学-第32课角色-己精灵03.jpg";

                /// <summary>
                /// Three entries, with the file ending 01 at index 0 through the one ending 03 at
                /// index 2.
                /// </summary>
                public static readonly string[] all = { _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__ji_jing_ling01_jpg, _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__ji_jing_ling02_jpg, _xin_han_zi__xin_zi_jiao_xue__di32_ke_jiao_se__ji_jing_ling03_jpg };
            }
        }
        
        /// <summary>
        /// Contains only nested classes and has no all array of its own, so sound.all and voice.all
        /// must be combined to cover every audio path.
        /// </summary>
        public static class audio
        {
            public static class sound
            {
                
                public const string sfxcgxzyi13401_ogg = "z_0x5df2.seg/audio/sound/sfxcgxzyi13401.ogg";

                public const string sfxcgxzyi13402_ogg = "z_0x5df2.seg/audio/sound/sfxcgxzyi13402.ogg";

                public const string sfxcgxzyi13403_ogg = "z_0x5df2.seg/audio/sound/sfxcgxzyi13403.ogg";

                public const string sfxcgxzyi13404_ogg = "z_0x5df2.seg/audio/sound/sfxcgxzyi13404.ogg";

                /// <summary>
                /// Four sound paths; index i holds the file ending 0(i + 1), so all[3] is
                /// sfxcgxzyi13404.ogg.
                /// </summary>
                public static readonly string[] all = { sfxcgxzyi13401_ogg, sfxcgxzyi13402_ogg, sfxcgxzyi13403_ogg, sfxcgxzyi13404_ogg };
            }

            public static class voice
            {
                
                public const string vxzyi001_ogg = "z_0x5df2.seg/audio/voice/vxzyi001.ogg";

                public const string vxzyi002_ogg = "z_0x5df2.seg/audio/voice/vxzyi002.ogg";

                public const string vxzyi003_ogg = "z_0x5df2.seg/audio/voice/vxzyi003.ogg";

                /// <summary>
                /// Three voice paths, vxzyi001 at index 0 to vxzyi003 at index 2.
                /// </summary>
                public static readonly string[] all = { vxzyi001_ogg, vxzyi002_ogg, vxzyi003_ogg };
            }
        }
        
        /// <summary>
        /// Holds a single prefab path and, unlike texture and audio, no all array.
        /// </summary>
        public static class prefab
        {
            public const string interaction_0x5df2_prefab = "z_0x5df2.seg/prefab/interaction_0x5df2.prefab";
        }
    }
}
