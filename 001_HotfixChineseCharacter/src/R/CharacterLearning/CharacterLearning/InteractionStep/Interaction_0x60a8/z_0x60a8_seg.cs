/*
 * Lists the asset paths of the 0x60a8 step as constants under the z_0x60a8.seg root, grouped into
 * prefab, texture, audio/sound and audio/voice classes, each with an all array in declaration
 * order. The prefab group holds a json file next to the prefabs, so prefab.all does not contain
 * prefabs only.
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

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x60a8
{
    public static class z_0x60a8_seg
    {
        public static class prefab
        {
            public const string interaction_0x60a8_prefab = "z_0x60a8.seg/prefab/interaction_0x60a8.prefab";

            /// <summary>
            /// A .json file stored in the prefab folder; a caller that treats every prefab.all
            /// entry as a prefab receives this one too, at index 1.
            /// </summary>
            public const string scriptsninlistjson_json = "z_0x60a8.seg/prefab/scriptsninlistjson.json";

            public const string ui_wnd_guidefinger0x60a8_prefab = "z_0x60a8.seg/prefab/ui_wnd_guidefinger0x60a8.prefab";

            public const string ui_wnd_imagebox0x60a8_prefab = "z_0x60a8.seg/prefab/ui_wnd_imagebox0x60a8.prefab";

            /// <summary>
            /// Four entries: the interaction prefab at 0, the json at 1, then the guidefinger and
            /// imagebox window prefabs at 2 and 3.
            /// </summary>
            public static readonly string[] all = { interaction_0x60a8_prefab, scriptsninlistjson_json, ui_wnd_guidefinger0x60a8_prefab, ui_wnd_imagebox0x60a8_prefab };
        }
        
        public static class texture
        {
            public const string bookpage_png = "z_0x60a8.seg/texture/bookpage.png";

            public const string bookpage0_png = "z_0x60a8.seg/texture/bookpage0.png";

            /// <summary>
            /// Two entries, bookpage at index 0 and bookpage0 at index 1; their names differ only
            /// by the trailing 0.
            /// </summary>
            public static readonly string[] all = { bookpage_png, bookpage0_png };
        }
        
        public static class audio
        {
            public static class sound
            {
                
                public const string sfxcgxznin08701_ogg = "z_0x60a8.seg/audio/sound/sfxcgxznin08701.ogg";

                public const string sfxcgxznin08702_ogg = "z_0x60a8.seg/audio/sound/sfxcgxznin08702.ogg";

                public const string sfxcgxznin08703_ogg = "z_0x60a8.seg/audio/sound/sfxcgxznin08703.ogg";

                public const string sfxcgxznin08704_ogg = "z_0x60a8.seg/audio/sound/sfxcgxznin08704.ogg";

                /// <summary>
                /// Four sound paths, sfxcgxznin08701 at index 0 to sfxcgxznin08704 at index 3.
                /// </summary>
                public static readonly string[] all = { sfxcgxznin08701_ogg, sfxcgxznin08702_ogg, sfxcgxznin08703_ogg, sfxcgxznin08704_ogg };
            }

            public static class voice
            {
                
                public const string vxznin001_ogg = "z_0x60a8.seg/audio/voice/vxznin001.ogg";

                public const string vxznin002_ogg = "z_0x60a8.seg/audio/voice/vxznin002.ogg";

                public const string vxznin003_ogg = "z_0x60a8.seg/audio/voice/vxznin003.ogg";

                public const string vxznin004_ogg = "z_0x60a8.seg/audio/voice/vxznin004.ogg";

                public const string vxznin005_ogg = "z_0x60a8.seg/audio/voice/vxznin005.ogg";

                public const string vxznin006_ogg = "z_0x60a8.seg/audio/voice/vxznin006.ogg";

                /// <summary>
                /// Six voice paths, vxznin001 to vxznin006 at indices 0 to 5.
                /// </summary>
                public static readonly string[] all = { vxznin001_ogg, vxznin002_ogg, vxznin003_ogg, vxznin004_ogg, vxznin005_ogg, vxznin006_ogg };
            }
        }
    }
}
