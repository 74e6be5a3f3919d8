/*
 * Maps the assets of the z_0x53e3.seg segment to path strings in nested static classes by folder:
 * texture, audio sound and voice, material and prefab. Each path is the segment root, the folder
 * and the file name. Texture, sound and voice each add an all array in declaration order. Material
 * and prefab each hold one constant and no array.
 */
using App;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x53e3
{
    public static class z_0x53e3_seg
    {
        public static class texture
        {
            public const string bookpage_png = "z_0x53e3.seg/texture/bookpage.png";
            /// <summary>
            /// In texture.all, fadebrush is at index 1 and finalbrush at index 2, after bookpage.
            /// </summary>
            public const string fadebrush_png = "z_0x53e3.seg/texture/fadebrush.png";
            public const string finalbrush_png = "z_0x53e3.seg/texture/finalbrush.png";
            public static readonly string[] all = new string[]
            {
                bookpage_png,
                fadebrush_png,
                finalbrush_png,
            };
        }
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzkou00201_ogg = "z_0x53e3.seg/audio/sound/sfxcgxzkou00201.ogg";
                public const string sfxcgxzkou00202_ogg = "z_0x53e3.seg/audio/sound/sfxcgxzkou00202.ogg";
                public const string sfxcgxzkou00203_ogg = "z_0x53e3.seg/audio/sound/sfxcgxzkou00203.ogg";
                public const string sfxcgxzkou00204_ogg = "z_0x53e3.seg/audio/sound/sfxcgxzkou00204.ogg";
                /// <summary>
                /// sfxcgxzty150 does not follow the kou numbering, but it is still part of
                /// sound.all, as its last entry at index 4.
                /// </summary>
                public const string sfxcgxzty150_ogg = "z_0x53e3.seg/audio/sound/sfxcgxzty150.ogg";
                public static readonly string[] all = new string[]
                {
                    sfxcgxzkou00201_ogg,
                    sfxcgxzkou00202_ogg,
                    sfxcgxzkou00203_ogg,
                    sfxcgxzkou00204_ogg,
                    sfxcgxzty150_ogg,
                };
            }
            public static class voice
            {
                /// <summary>
                /// There are 5 voice clips. voice.all runs from vxzkou001_ogg at index 0 to
                /// vxzkou005_ogg at index 4.
                /// </summary>
                public const string vxzkou001_ogg = "z_0x53e3.seg/audio/voice/vxzkou001.ogg";
                public const string vxzkou002_ogg = "z_0x53e3.seg/audio/voice/vxzkou002.ogg";
                public const string vxzkou003_ogg = "z_0x53e3.seg/audio/voice/vxzkou003.ogg";
                public const string vxzkou004_ogg = "z_0x53e3.seg/audio/voice/vxzkou004.ogg";
                public const string vxzkou005_ogg = "z_0x53e3.seg/audio/voice/vxzkou005.ogg";
                public static readonly string[] all = new string[]
                {
                    vxzkou001_ogg,
                    vxzkou002_ogg,
                    vxzkou003_ogg,
                    vxzkou004_ogg,
                    vxzkou005_ogg,
                };
            }
        }
        public static class material
        {
            /// <summary>
            /// The single material is reachable only through this constant.
            /// </summary>
            public const string redmouth_mat = "z_0x53e3.seg/material/redmouth.mat";
        }
        public static class prefab
        {
            public const string interaction_0x53e3_prefab = "z_0x53e3.seg/prefab/interaction_0x53e3.prefab";
        }
    }
}
