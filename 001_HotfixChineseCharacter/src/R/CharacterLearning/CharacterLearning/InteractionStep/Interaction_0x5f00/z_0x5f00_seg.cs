/*
 * Declares the asset paths of the 0x5f00 step as string constants rooted at z_0x5f00.seg, nested
 * as prefab, prefab/optionitem, texture, audio/sound and audio/voice. Each all array is built once
 * by its class's static initializer and lists that class's constants in declaration order.
 * prefab.all and prefab.optionitem.all are separate arrays, so preloading every prefab needs both.
 */
using App.Main;
using Cinemachine;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning;
using Babybus.Evo.Paint;
using DecalPainting;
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

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5f00
{
    public static class z_0x5f00_seg
    {
        public static class prefab
        {
            public const string interaction_0x5f00_prefab = "z_0x5f00.seg/prefab/interaction_0x5f00.prefab";

            public const string ui_wnd_pourpos0x5f00_prefab = "z_0x5f00.seg/prefab/ui_wnd_pourpos0x5f00.prefab";

            /// <summary>
            /// Two entries, the interaction prefab and the ui_wnd_pourpos0x5f00 window prefab; the
            /// four optionitem prefabs are kept out of this array.
            /// </summary>
            public static readonly string[] all = { interaction_0x5f00_prefab, ui_wnd_pourpos0x5f00_prefab };
            
            /// <summary>
            /// Mirrors the prefab/optionitem subfolder; its four prefab file names differ only in a
            /// trailing digit from 1 to 4.
            /// </summary>
            public static class optionitem
            {
                public const string _xuan_xiang1_prefab = "z_0x5f00.seg/prefab/optionitem/选项1.prefab";

                public const string _xuan_xiang2_prefab = "z_0x5f00.seg/prefab/optionitem/选项2.prefab";

                public const string _xuan_xiang3_prefab = "z_0x5f00.seg/prefab/optionitem/选项3.prefab";

                public const string _xuan_xiang4_prefab = "z_0x5f00.seg/prefab/optionitem/选项4.prefab";

                /// <summary>
                /// Four entries ordered 1 to 4, so index i holds the prefab whose name ends in i +
                /// 1; for example, all[2] is the file ending in 3.
                /// </summary>
                public static readonly string[] all = { _xuan_xiang1_prefab, _xuan_xiang2_prefab, _xuan_xiang3_prefab, _xuan_xiang4_prefab };
            }
        }

        /// <summary>
        /// Holds a bookpage image plus eight jpg files whose literals contain non-ASCII characters
        /// that must be kept exactly as written.
        /// </summary>
        public static class texture
        {
            public const string bookpage_png = "z_0x5f00.seg/texture/bookpage.png";

            public const string _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__xiang_ri_kui_jpg = "z_0x5f00.seg/texture/新汉字-新字教学-第31课道具-向日葵.jpg";

            public const string _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__mei_gui_hua_jpg = "z_0x5f00.seg/texture/新汉字-新字教学-第31课道具-玫瑰花.jpg";

            public const string _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__bai_he_hua_jpg = "z_0x5f00.seg/texture/新汉字-新字教学-第31课道具-百合花.jpg";

            /// <summary>
            /// The four files ending 01 to 04 differ only by that suffix and sit together in
            /// texture.all at indices 4 to 7.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__zhong_zi_biao_qian01_jpg = "z_0x5f00.seg/texture/新汉字-新字教学-第31课道具-种子标签01.jpg";

            public const string _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__zhong_zi_biao_qian02_jpg = "z_0x5f00.seg/texture/新汉字-新字教学-第31课道具-种子标签02.jpg";

            public const string _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__zhong_zi_biao_qian03_jpg = "z_0x5f00.seg/texture/新汉字-新字教学-第31课道具-种子标签03.jpg";

            public const string _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__zhong_zi_biao_qian04_jpg = "z_0x5f00.seg/texture/新汉字-新字教学-第31课道具-种子标签04.jpg";

            public const string _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__shi_ren_hua_jpg = "z_0x5f00.seg/texture/新汉字-新字教学-第31课道具-食人花.jpg";

            /// <summary>
            /// Nine entries: bookpage at index 0, then the eight jpg files in declaration order,
            /// with the last at index 8.
            /// </summary>
            public static readonly string[] all = { bookpage_png, _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__xiang_ri_kui_jpg, _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__mei_gui_hua_jpg, _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__bai_he_hua_jpg, _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__zhong_zi_biao_qian01_jpg, _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__zhong_zi_biao_qian02_jpg, _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__zhong_zi_biao_qian03_jpg, _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__zhong_zi_biao_qian04_jpg, _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__shi_ren_hua_jpg };
        }
        
        public static class audio
        {
            public static class sound
            {
                
                public const string sfxcgxzkai11101_ogg = "z_0x5f00.seg/audio/sound/sfxcgxzkai11101.ogg";

                public const string sfxcgxzkai11102_ogg = "z_0x5f00.seg/audio/sound/sfxcgxzkai11102.ogg";

                public const string sfxcgxzkai11103_ogg = "z_0x5f00.seg/audio/sound/sfxcgxzkai11103.ogg";

                public const string sfxcgxzkai11104_ogg = "z_0x5f00.seg/audio/sound/sfxcgxzkai11104.ogg";
                public const string sfxcgxzkai11105_ogg = "z_0x5f00.seg/audio/sound/sfxcgxzkai11105.ogg";

                public const string sfxcgxzkai11106_ogg = "z_0x5f00.seg/audio/sound/sfxcgxzkai11106.ogg";

                public const string sfxcgxzkai11107_ogg = "z_0x5f00.seg/audio/sound/sfxcgxzkai11107.ogg";

                /// <summary>
                /// Seven sound paths; index i holds the file ending 0(i + 1), so all[6] is
                /// sfxcgxzkai11107.ogg.
                /// </summary>
                public static readonly string[] all = { sfxcgxzkai11101_ogg, sfxcgxzkai11102_ogg, sfxcgxzkai11103_ogg, sfxcgxzkai11104_ogg, sfxcgxzkai11105_ogg, sfxcgxzkai11106_ogg, sfxcgxzkai11107_ogg };
            }

            public static class voice
            {
                
                public const string vxzkai001_ogg = "z_0x5f00.seg/audio/voice/vxzkai001.ogg";

                public const string vxzkai002_ogg = "z_0x5f00.seg/audio/voice/vxzkai002.ogg";

                public const string vxzkai003_ogg = "z_0x5f00.seg/audio/voice/vxzkai003.ogg";

                public const string vxzkai004_ogg = "z_0x5f00.seg/audio/voice/vxzkai004.ogg";

                public const string vxzkai005_ogg = "z_0x5f00.seg/audio/voice/vxzkai005.ogg";

                /// <summary>
                /// Five voice paths, vxzkai001 at index 0 through vxzkai005 at index 4.
                /// </summary>
                public static readonly string[] all = { vxzkai001_ogg, vxzkai002_ogg, vxzkai003_ogg, vxzkai004_ogg, vxzkai005_ogg };
            }
        }
    }
}
