/*
 * Names the asset files of the 0x5fc3 step as constants under the z_0x5fc3.seg root, in prefab,
 * prefab/materials, audio/sound, audio/voice and texture classes. The materials and texture
 * classes hold one path each and have no all array.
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

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5fc3
{
    public static class z_0x5fc3_seg
    {
        public static class prefab
        {
            public const string heartpart1_prefab = "z_0x5fc3.seg/prefab/heartpart1.prefab";

            public const string heartpart2_prefab = "z_0x5fc3.seg/prefab/heartpart2.prefab";

            public const string heartpart3_prefab = "z_0x5fc3.seg/prefab/heartpart3.prefab";

            public const string heartpart4_prefab = "z_0x5fc3.seg/prefab/heartpart4.prefab";
            public const string interaction_0x5fc3_prefab = "z_0x5fc3.seg/prefab/interaction_0x5fc3.prefab";

            /// <summary>
            /// Five entries: heartpart1 to heartpart4 at indices 0 to 3, then the interaction
            /// prefab at index 4; the material path is not included.
            /// </summary>
            public static readonly string[] all = { heartpart1_prefab, heartpart2_prefab, heartpart3_prefab, heartpart4_prefab, interaction_0x5fc3_prefab };

            public static class materials
            {
                /// <summary>
                /// The literal contains non-ASCII characters and a space before its last segment,
                /// and any code that builds or compares this path must keep that space.
                /// </summary>
                public const string _xin_han_zi__xin_zi_jiao_xue__tou_zu_xin__han_zi_xin02__kao_bei_mat = "z_0x5fc3.seg/prefab/materials/新汉字-新字教学-头足心-汉字心02 拷贝.mat";
            }
        }
        
        public static class audio
        {
            public static class sound
            {
                
                /// <summary>
                /// The only sfxcgxzkou file among the sfxcgxzxin files of this step, yet it is
                /// stored in this step's own sound folder and listed first in sound.all.
                /// </summary>
                public const string sfxcgxzkou00204_ogg = "z_0x5fc3.seg/audio/sound/sfxcgxzkou00204.ogg";

                public const string sfxcgxzxin04101_ogg = "z_0x5fc3.seg/audio/sound/sfxcgxzxin04101.ogg";

                public const string sfxcgxzxin04102_ogg = "z_0x5fc3.seg/audio/sound/sfxcgxzxin04102.ogg";

                public const string sfxcgxzxin04103_ogg = "z_0x5fc3.seg/audio/sound/sfxcgxzxin04103.ogg";

                /// <summary>
                /// Four sound paths: the kou file at index 0, then sfxcgxzxin04101 to
                /// sfxcgxzxin04103 at indices 1 to 3.
                /// </summary>
                public static readonly string[] all = { sfxcgxzkou00204_ogg, sfxcgxzxin04101_ogg, sfxcgxzxin04102_ogg, sfxcgxzxin04103_ogg };
            }

            public static class voice
            {
                
                public const string vxzxin001_ogg = "z_0x5fc3.seg/audio/voice/vxzxin001.ogg";

                public const string vxzxin002_ogg = "z_0x5fc3.seg/audio/voice/vxzxin002.ogg";

                public const string vxzxin003_ogg = "z_0x5fc3.seg/audio/voice/vxzxin003.ogg";

                /// <summary>
                /// Three voice paths, vxzxin001 to vxzxin003 at indices 0 to 2.
                /// </summary>
                public static readonly string[] all = { vxzxin001_ogg, vxzxin002_ogg, vxzxin003_ogg };
            }
        }
        
        /// <summary>
        /// Only bookpage_png, with no all array.
        /// </summary>
        public static class texture
        {
            public const string bookpage_png = "z_0x5fc3.seg/texture/bookpage.png";

        }
    }
}
