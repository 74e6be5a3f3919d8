/*
 * Collects the asset paths of the 0x5f13 step as constants under the z_0x5f13.seg root, split into
 * prefab, audio/sound, audio/voice and texture classes. Callers take a single path or iterate an
 * all array. Texture has only bookpage_png and no all array.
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

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5f13
{
    public static class z_0x5f13_seg
    {
        public static class prefab
        {
            /// <summary>
            /// The three item prefabs have no underscore between interaction and the id, unlike
            /// interaction_0x5f13_prefab, so the two spellings name different files.
            /// </summary>
            public const string interaction0x5f13item1_prefab = "z_0x5f13.seg/prefab/interaction0x5f13item1.prefab";

            public const string interaction0x5f13item2_prefab = "z_0x5f13.seg/prefab/interaction0x5f13item2.prefab";

            public const string interaction0x5f13item3_prefab = "z_0x5f13.seg/prefab/interaction0x5f13item3.prefab";

            public const string interaction_0x5f13_prefab = "z_0x5f13.seg/prefab/interaction_0x5f13.prefab";

            /// <summary>
            /// Four entries in declaration order: item1, item2 and item3 at indices 0 to 2, then
            /// the interaction_0x5f13 prefab at index 3.
            /// </summary>
            public static readonly string[] all = { interaction0x5f13item1_prefab, interaction0x5f13item2_prefab, interaction0x5f13item3_prefab, interaction_0x5f13_prefab };
        }
        
        public static class audio
        {
            public static class sound
            {
                
                public const string sfxcgxzgong09101_ogg = "z_0x5f13.seg/audio/sound/sfxcgxzgong09101.ogg";

                public const string sfxcgxzgong09102_ogg = "z_0x5f13.seg/audio/sound/sfxcgxzgong09102.ogg";

                public const string sfxcgxzgong09103_ogg = "z_0x5f13.seg/audio/sound/sfxcgxzgong09103.ogg";

                public const string sfxcgxzgong09104_ogg = "z_0x5f13.seg/audio/sound/sfxcgxzgong09104.ogg";

                public const string sfxcgxzgong09105_ogg = "z_0x5f13.seg/audio/sound/sfxcgxzgong09105.ogg";

                public const string sfxcgxzgong09106_ogg = "z_0x5f13.seg/audio/sound/sfxcgxzgong09106.ogg";

                public const string sfxcgxzgong09107_ogg = "z_0x5f13.seg/audio/sound/sfxcgxzgong09107.ogg";

                /// <summary>
                /// Seven sound paths, sfxcgxzgong09101 at index 0 to sfxcgxzgong09107 at index 6.
                /// </summary>
                public static readonly string[] all = { sfxcgxzgong09101_ogg, sfxcgxzgong09102_ogg, sfxcgxzgong09103_ogg, sfxcgxzgong09104_ogg, sfxcgxzgong09105_ogg, sfxcgxzgong09106_ogg, sfxcgxzgong09107_ogg };
            }

            public static class voice
            {
                
                public const string vxzgong001_ogg = "z_0x5f13.seg/audio/voice/vxzgong001.ogg";

                public const string vxzgong002_ogg = "z_0x5f13.seg/audio/voice/vxzgong002.ogg";

                public const string vxzgong003_ogg = "z_0x5f13.seg/audio/voice/vxzgong003.ogg";

                public const string vxzgong004_ogg = "z_0x5f13.seg/audio/voice/vxzgong004.ogg";

                public const string vxzgong005_ogg = "z_0x5f13.seg/audio/voice/vxzgong005.ogg";

                public const string vxzgong006_ogg = "z_0x5f13.seg/audio/voice/vxzgong006.ogg";

                /// <summary>
                /// Six voice paths, vxzgong001 to vxzgong006 at indices 0 to 5.
                /// </summary>
                public static readonly string[] all = { vxzgong001_ogg, vxzgong002_ogg, vxzgong003_ogg, vxzgong004_ogg, vxzgong005_ogg, vxzgong006_ogg };
            }
        }
        
        /// <summary>
        /// Holds only bookpage_png and no all array, so code that walks this step's all arrays does
        /// not reach it.
        /// </summary>
        public static class texture
        {
            public const string bookpage_png = "z_0x5f13.seg/texture/bookpage.png";

        }
    }
}
