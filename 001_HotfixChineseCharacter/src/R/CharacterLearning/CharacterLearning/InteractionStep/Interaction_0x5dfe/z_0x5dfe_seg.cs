/*
 * Names the asset files of the 0x5dfe step as string constants under the z_0x5dfe.seg root,
 * grouped into prefab, audio/sound, audio/voice and texture classes. Callers read single paths or
 * iterate the all arrays; nothing here loads or checks the files. Texture holds one path and,
 * unlike the other groups, has no all array.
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

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5dfe
{
    public static class z_0x5dfe_seg
    {
        public static class prefab
        {
            public const string bear_prefab = "z_0x5dfe.seg/prefab/bear.prefab";

            public const string bluescarf_prefab = "z_0x5dfe.seg/prefab/bluescarf.prefab";
            /// <summary>
            /// A constant with this same name exists in z_0x5e03_seg.prefab but points under a
            /// different root, so the class qualifier decides which file is meant.
            /// </summary>
            public const string flower_prefab = "z_0x5dfe.seg/prefab/flower.prefab";

            public const string interaction_0x5dfe_prefab = "z_0x5dfe.seg/prefab/interaction_0x5dfe.prefab";

            public const string pinkscarf_prefab = "z_0x5dfe.seg/prefab/pinkscarf.prefab";

            public const string purplescarf_prefab = "z_0x5dfe.seg/prefab/purplescarf.prefab";

            public const string rabbit_prefab = "z_0x5dfe.seg/prefab/rabbit.prefab";

            /// <summary>
            /// Seven entries in declaration order, which here is alphabetical: the
            /// interaction_0x5dfe prefab sits at index 3 among the six other prefabs.
            /// </summary>
            public static readonly string[] all = { bear_prefab, bluescarf_prefab, flower_prefab, interaction_0x5dfe_prefab, pinkscarf_prefab, purplescarf_prefab, rabbit_prefab };
        }
        
        public static class audio
        {
            public static class sound
            {
                
                public const string sfxcgxzjin05601_ogg = "z_0x5dfe.seg/audio/sound/sfxcgxzjin05601.ogg";

                public const string sfxcgxzjin05602_ogg = "z_0x5dfe.seg/audio/sound/sfxcgxzjin05602.ogg";

                public const string sfxcgxzjin05603_ogg = "z_0x5dfe.seg/audio/sound/sfxcgxzjin05603.ogg";

                /// <summary>
                /// Three sound paths ending 01 to 03; z_0x5e03_seg declares a constant with the
                /// same name, but that one resolves under z_0x5e03.seg.
                /// </summary>
                public static readonly string[] all = { sfxcgxzjin05601_ogg, sfxcgxzjin05602_ogg, sfxcgxzjin05603_ogg };
            }

            public static class voice
            {
                
                /// <summary>
                /// The vxzbu003 file name also appears in z_0x5e03_seg.audio.voice, but this
                /// constant points only at the copy under z_0x5dfe.seg.
                /// </summary>
                public const string vxzbu003_ogg = "z_0x5dfe.seg/audio/voice/vxzbu003.ogg";

                public const string vxzjin001_ogg = "z_0x5dfe.seg/audio/voice/vxzjin001.ogg";

                public const string vxzjin002_ogg = "z_0x5dfe.seg/audio/voice/vxzjin002.ogg";

                public const string vxzyi005_ogg = "z_0x5dfe.seg/audio/voice/vxzyi005.ogg";

                /// <summary>
                /// Four voice paths in declaration order, vxzbu003 first and vxzyi005 last.
                /// </summary>
                public static readonly string[] all = { vxzbu003_ogg, vxzjin001_ogg, vxzjin002_ogg, vxzyi005_ogg };
            }
        }
        
        /// <summary>
        /// Only a bookpage path and no all array, so code that gathers this step's files from the
        /// all arrays misses it unless it reads bookpage_png directly.
        /// </summary>
        public static class texture
        {
            public const string bookpage_png = "z_0x5dfe.seg/texture/bookpage.png";

        }
    }
}
