/*
 * Lists the asset paths of the 0x5e03 step as constants rooted at z_0x5e03.seg, with nested
 * classes for prefab, prefab/materials, texture, audio/sound and audio/voice. Each all array
 * collects the constants of its own class in declaration order. The materials path sits in a
 * nested class with no all array and is not part of prefab.all. Some file names, such as
 * flower.prefab and vxzbu003.ogg, repeat in the 0x5dfe step, but here they resolve under this
 * root.
 */
using App.Main;
using Cinemachine;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning;
using Babybus.Evo.Paint;
using DecalPainting;
using DG.Tweening.Plugins.Core.PathCore;
using Application = UnityEngine.Device.Application;
using Component = UnityEngine.Component;
using DG.Tweening;
using System;
using Random = UnityEngine.Random;
using DG.Tweening.Core;
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.Caching;
using Babybus.Evo.ScreenAdapter;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5e03
{
    public static class z_0x5e03_seg
    {
        public static class prefab
        {
            public const string carrot_prefab = "z_0x5e03.seg/prefab/carrot.prefab";

            public const string cloud_prefab = "z_0x5e03.seg/prefab/cloud.prefab";

            public const string flower_prefab = "z_0x5e03.seg/prefab/flower.prefab";
            
            public const string interaction_0x5e03_prefab = "z_0x5e03.seg/prefab/interaction_0x5e03.prefab";

            public const string rabbit_prefab = "z_0x5e03.seg/prefab/rabbit.prefab";

            /// <summary>
            /// This UI window prefab shares the prefab folder with the scene object prefabs, so
            /// prefab.all mixes both kinds.
            /// </summary>
            public const string ui_wnd_tip0x5e03_prefab = "z_0x5e03.seg/prefab/ui_wnd_tip0x5e03.prefab";

            /// <summary>
            /// Six entries, with the interaction prefab at index 3; the material in the nested
            /// materials class is not among them.
            /// </summary>
            public static readonly string[] all = { carrot_prefab, cloud_prefab, flower_prefab, interaction_0x5e03_prefab, rabbit_prefab, ui_wnd_tip0x5e03_prefab };
            
            public static class materials
            {
                /// <summary>
                /// A .mat file kept under the prefab folder; its literal includes full-width
                /// punctuation, and lookups by this path rely on it staying unchanged.
                /// </summary>
                public const string _xin_han_zi__xin_zi_jiao_xue__di19_ke_dao_ju__zhen_xian__tie_zhi_he_bu_mat = "z_0x5e03.seg/prefab/materials/新汉字-新字教学-第19课道具-针线，贴纸和布.mat";
            }
        }
        
        public static class texture
        {
            public const string bookpage_png = "z_0x5e03.seg/texture/bookpage.png";

            public const string clothtex01_jpg = "z_0x5e03.seg/texture/clothtex01.jpg";

            public const string clothtex02_jpg = "z_0x5e03.seg/texture/clothtex02.jpg";

            public const string clothtex03_jpg = "z_0x5e03.seg/texture/clothtex03.jpg";

            /// <summary>
            /// Four entries: bookpage at index 0, then clothtex01 to clothtex03 at indices 1 to 3.
            /// </summary>
            public static readonly string[] all = { bookpage_png, clothtex01_jpg, clothtex02_jpg, clothtex03_jpg };
        }
        
        public static class audio
        {
            public static class sound
            {
                
                public const string sfxcgxzbu07101_ogg = "z_0x5e03.seg/audio/sound/sfxcgxzbu07101.ogg";

                public const string sfxcgxzbu07102_ogg = "z_0x5e03.seg/audio/sound/sfxcgxzbu07102.ogg";

                public const string sfxcgxzbu07103_ogg = "z_0x5e03.seg/audio/sound/sfxcgxzbu07103.ogg";

                public const string sfxcgxzbu07104_ogg = "z_0x5e03.seg/audio/sound/sfxcgxzbu07104.ogg";

                public const string sfxcgxzbu07105_ogg = "z_0x5e03.seg/audio/sound/sfxcgxzbu07105.ogg";

                /// <summary>
                /// This file name matches one in the 0x5dfe sound folder, but this constant
                /// resolves to the copy under z_0x5e03.seg.
                /// </summary>
                public const string sfxcgxzjin05603_ogg = "z_0x5e03.seg/audio/sound/sfxcgxzjin05603.ogg";

                /// <summary>
                /// Six sound paths: the five sfxcgxzbu071xx files at indices 0 to 4, then
                /// sfxcgxzjin05603 at index 5.
                /// </summary>
                public static readonly string[] all = { sfxcgxzbu07101_ogg, sfxcgxzbu07102_ogg, sfxcgxzbu07103_ogg, sfxcgxzbu07104_ogg, sfxcgxzbu07105_ogg, sfxcgxzjin05603_ogg };
            }

            public static class voice
            {
                
                public const string vtvbu001_ogg = "z_0x5e03.seg/audio/voice/vtvbu001.ogg";

                public const string vxzbu001_ogg = "z_0x5e03.seg/audio/voice/vxzbu001.ogg";

                public const string vxzbu002_ogg = "z_0x5e03.seg/audio/voice/vxzbu002.ogg";

                public const string vxzbu003_ogg = "z_0x5e03.seg/audio/voice/vxzbu003.ogg";

                public const string vxzbu004_ogg = "z_0x5e03.seg/audio/voice/vxzbu004.ogg";

                public const string vxzbu005_ogg = "z_0x5e03.seg/audio/voice/vxzbu005.ogg";

                /// <summary>
                /// Six voice paths. vtvbu001 sits at index 0 only because it is declared first;
                /// nothing here sorts the array.
                /// </summary>
                public static readonly string[] all = { vtvbu001_ogg, vxzbu001_ogg, vxzbu002_ogg, vxzbu003_ogg, vxzbu004_ogg, vxzbu005_ogg };
            }
        }
    }
}
