/*
 * Maps each asset of the z_0x5200.seg segment to a path string. The paths are grouped by asset
 * kind in nested static classes, and each class name matches the folder that follows the segment
 * root. Every path is the segment root, then that folder (for audio, also a sound or voice
 * subfolder), then the file name. Each group here also exposes an all array that lists its
 * constants in declaration order, for code that needs a whole group at once rather than one asset.
 */
using App;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5200
{
    public static class z_0x5200_seg
    {
        public static class prefab
        {
            /// <summary>
            /// The identifier follows the file name with its dot turned into an underscore, so
            /// interaction_0x5200.prefab becomes interaction_0x5200_prefab. The string, not the
            /// identifier, is the path itself.
            /// </summary>
            public const string interaction_0x5200_prefab = "z_0x5200.seg/prefab/interaction_0x5200.prefab";
            public const string navmesh__di_mian_asset = "z_0x5200.seg/prefab/navmesh-地面.asset";
            /// <summary>
            /// An array cannot be a const in C#, so the list is a static readonly field, filled
            /// once when the class is first used. It holds the 2 prefab-folder paths in declaration
            /// order. A constant added above but not listed here is missing from any loop over all.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                interaction_0x5200_prefab,
                navmesh__di_mian_asset,
            };
        }
        public static class texture
        {
            public const string baricon_png = "z_0x5200.seg/texture/baricon.png";
            public const string bookpage_png = "z_0x5200.seg/texture/bookpage.png";
            public static readonly string[] all = new string[]
            {
                baricon_png,
                bookpage_png,
            };
        }
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Sound files run from 06201 to 06208 with no gap. The all array below keeps them
                /// in that order, so all[0] is sfxcgxzdao06201_ogg and all[7] is
                /// sfxcgxzdao06208_ogg.
                /// </summary>
                public const string sfxcgxzdao06201_ogg = "z_0x5200.seg/audio/sound/sfxcgxzdao06201.ogg";
                public const string sfxcgxzdao06202_ogg = "z_0x5200.seg/audio/sound/sfxcgxzdao06202.ogg";
                public const string sfxcgxzdao06203_ogg = "z_0x5200.seg/audio/sound/sfxcgxzdao06203.ogg";
                public const string sfxcgxzdao06204_ogg = "z_0x5200.seg/audio/sound/sfxcgxzdao06204.ogg";
                public const string sfxcgxzdao06205_ogg = "z_0x5200.seg/audio/sound/sfxcgxzdao06205.ogg";
                public const string sfxcgxzdao06206_ogg = "z_0x5200.seg/audio/sound/sfxcgxzdao06206.ogg";
                public const string sfxcgxzdao06207_ogg = "z_0x5200.seg/audio/sound/sfxcgxzdao06207.ogg";
                public const string sfxcgxzdao06208_ogg = "z_0x5200.seg/audio/sound/sfxcgxzdao06208.ogg";
                public static readonly string[] all = new string[]
                {
                    sfxcgxzdao06201_ogg,
                    sfxcgxzdao06202_ogg,
                    sfxcgxzdao06203_ogg,
                    sfxcgxzdao06204_ogg,
                    sfxcgxzdao06205_ogg,
                    sfxcgxzdao06206_ogg,
                    sfxcgxzdao06207_ogg,
                    sfxcgxzdao06208_ogg,
                };
            }
            public static class voice
            {
                /// <summary>
                /// Voice clips sit under audio/voice, beside the sound folder. Their all array
                /// holds the 3 of them in number order, so all[2] is vxzdao003_ogg.
                /// </summary>
                public const string vxzdao001_ogg = "z_0x5200.seg/audio/voice/vxzdao001.ogg";
                public const string vxzdao002_ogg = "z_0x5200.seg/audio/voice/vxzdao002.ogg";
                public const string vxzdao003_ogg = "z_0x5200.seg/audio/voice/vxzdao003.ogg";
                public static readonly string[] all = new string[]
                {
                    vxzdao001_ogg,
                    vxzdao002_ogg,
                    vxzdao003_ogg,
                };
            }
        }
    }
}
