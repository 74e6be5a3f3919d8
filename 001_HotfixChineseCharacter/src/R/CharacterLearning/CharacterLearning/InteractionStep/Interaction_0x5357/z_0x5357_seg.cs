/*
 * Keeps the asset paths of the z_0x5357.seg segment as constant strings, grouped by folder in
 * nested static classes: prefab, texture, audio sound and voice, and animator. Each path is the
 * segment root, the folder and the file name. Prefab, texture, sound and voice expose all arrays
 * in declaration order. The one animator controller has no array.
 */
using App;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5357
{
    public static class z_0x5357_seg
    {
        public static class prefab
        {
            public const string interaction_0x5357_prefab = "z_0x5357.seg/prefab/interaction_0x5357.prefab";
            /// <summary>
            /// The compass window prefab comes second in prefab.all, after the interaction prefab.
            /// </summary>
            public const string ui_wnd_compass0x5357_prefab = "z_0x5357.seg/prefab/ui_wnd_compass0x5357.prefab";
            public static readonly string[] all = new string[]
            {
                interaction_0x5357_prefab,
                ui_wnd_compass0x5357_prefab,
            };
        }
        public static class texture
        {
            public const string bookpage_png = "z_0x5357.seg/texture/bookpage.png";
            public const string nextpage_png = "z_0x5357.seg/texture/nextpage.png";
            public static readonly string[] all = new string[]
            {
                bookpage_png,
                nextpage_png,
            };
        }
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// The all array lists the dong pair before the nan pair. Index 0 is therefore
                /// sfxcgxzdong03602_ogg, not a nan file.
                /// </summary>
                public const string sfxcgxzdong03602_ogg = "z_0x5357.seg/audio/sound/sfxcgxzdong03602.ogg";
                public const string sfxcgxzdong03603_ogg = "z_0x5357.seg/audio/sound/sfxcgxzdong03603.ogg";
                public const string sfxcgxznan03701_ogg = "z_0x5357.seg/audio/sound/sfxcgxznan03701.ogg";
                public const string sfxcgxznan03702_ogg = "z_0x5357.seg/audio/sound/sfxcgxznan03702.ogg";
                public static readonly string[] all = new string[]
                {
                    sfxcgxzdong03602_ogg,
                    sfxcgxzdong03603_ogg,
                    sfxcgxznan03701_ogg,
                    sfxcgxznan03702_ogg,
                };
            }
            public static class voice
            {
                /// <summary>
                /// voice.all holds these 4 clips in order from 001 to 004.
                /// </summary>
                public const string vxznan001_ogg = "z_0x5357.seg/audio/voice/vxznan001.ogg";
                public const string vxznan002_ogg = "z_0x5357.seg/audio/voice/vxznan002.ogg";
                public const string vxznan003_ogg = "z_0x5357.seg/audio/voice/vxznan003.ogg";
                public const string vxznan004_ogg = "z_0x5357.seg/audio/voice/vxznan004.ogg";
                public static readonly string[] all = new string[]
                {
                    vxznan001_ogg,
                    vxznan002_ogg,
                    vxznan003_ogg,
                    vxznan004_ogg,
                };
            }
        }
        public static class animator
        {
            /// <summary>
            /// This is the only animator path, and there is no all array, so code that walks the
            /// all arrays skips it.
            /// </summary>
            public const string _na_hu_la_controller = "z_0x5357.seg/animator/南呼啦.controller";
        }
    }
}
