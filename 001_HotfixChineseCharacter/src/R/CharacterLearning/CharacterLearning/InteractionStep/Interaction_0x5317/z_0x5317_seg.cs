/*
 * Holds the asset paths of the z_0x5317.seg segment as string constants, sorted into nested static
 * classes named after their folders: prefab, texture, audio sound and voice, and material. A path
 * is always the segment root, the folder and the file name. Every group except material adds an
 * all array that lists its members in declaration order. The single material path is reachable
 * only by name.
 */
using App;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5317
{
    public static class z_0x5317_seg
    {
        public static class prefab
        {
            public const string interaction_0x5317_prefab = "z_0x5317.seg/prefab/interaction_0x5317.prefab";
            /// <summary>
            /// Like z_0x5357.seg, this segment has a compass window prefab beside its interaction
            /// prefab. Each file name carries its own segment id, so the two paths do not clash.
            /// </summary>
            public const string ui_wnd_compass0x5317_prefab = "z_0x5317.seg/prefab/ui_wnd_compass0x5317.prefab";
            public static readonly string[] all = new string[]
            {
                interaction_0x5317_prefab,
                ui_wnd_compass0x5317_prefab,
            };
        }
        public static class texture
        {
            public const string bookpage_png = "z_0x5317.seg/texture/bookpage.png";
            public const string nextpage_png = "z_0x5317.seg/texture/nextpage.png";
            /// <summary>
            /// In texture.all the two rock images come after bookpage and nextpage, at indices 2
            /// and 3.
            /// </summary>
            public const string rock1_png = "z_0x5317.seg/texture/rock1.png";
            public const string rock2_png = "z_0x5317.seg/texture/rock2.png";
            public static readonly string[] all = new string[]
            {
                bookpage_png,
                nextpage_png,
                rock1_png,
                rock2_png,
            };
        }
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Sound names use two prefixes, bei then dong. The all array keeps the three bei
                /// files before the three dong files, so it is not sorted by number: 03801 comes
                /// before 03601.
                /// </summary>
                public const string sfxcgxzbei03801_ogg = "z_0x5317.seg/audio/sound/sfxcgxzbei03801.ogg";
                public const string sfxcgxzbei03802_ogg = "z_0x5317.seg/audio/sound/sfxcgxzbei03802.ogg";
                public const string sfxcgxzbei03803_ogg = "z_0x5317.seg/audio/sound/sfxcgxzbei03803.ogg";
                /// <summary>
                /// The dong files 03602 and 03603 also appear in z_0x5357.seg. They sit under a
                /// different segment root there, so their paths differ.
                /// </summary>
                public const string sfxcgxzdong03601_ogg = "z_0x5317.seg/audio/sound/sfxcgxzdong03601.ogg";
                public const string sfxcgxzdong03602_ogg = "z_0x5317.seg/audio/sound/sfxcgxzdong03602.ogg";
                public const string sfxcgxzdong03603_ogg = "z_0x5317.seg/audio/sound/sfxcgxzdong03603.ogg";
                public static readonly string[] all = new string[]
                {
                    sfxcgxzbei03801_ogg,
                    sfxcgxzbei03802_ogg,
                    sfxcgxzbei03803_ogg,
                    sfxcgxzdong03601_ogg,
                    sfxcgxzdong03602_ogg,
                    sfxcgxzdong03603_ogg,
                };
            }
            public static class voice
            {
                /// <summary>
                /// There are 5 voice clips. voice.all runs from vxzbei001_ogg at index 0 to
                /// vxzbei005_ogg at index 4.
                /// </summary>
                public const string vxzbei001_ogg = "z_0x5317.seg/audio/voice/vxzbei001.ogg";
                public const string vxzbei002_ogg = "z_0x5317.seg/audio/voice/vxzbei002.ogg";
                public const string vxzbei003_ogg = "z_0x5317.seg/audio/voice/vxzbei003.ogg";
                public const string vxzbei004_ogg = "z_0x5317.seg/audio/voice/vxzbei004.ogg";
                public const string vxzbei005_ogg = "z_0x5317.seg/audio/voice/vxzbei005.ogg";
                public static readonly string[] all = new string[]
                {
                    vxzbei001_ogg,
                    vxzbei002_ogg,
                    vxzbei003_ogg,
                    vxzbei004_ogg,
                    vxzbei005_ogg,
                };
            }
        }
        public static class material
        {
            /// <summary>
            /// The single material has no all array.
            /// </summary>
            public const string endgrassmat_mat = "z_0x5317.seg/material/endgrassmat.mat";
        }
    }
}
