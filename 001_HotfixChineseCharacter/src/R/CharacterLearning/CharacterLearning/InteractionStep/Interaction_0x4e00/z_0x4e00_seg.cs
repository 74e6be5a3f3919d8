/*
 * Names the asset paths of the z_0x4e00 interaction segment: two textures, ten sound clips, nine
 * voice clips and one prefab. Each path begins with z_0x4e00.seg and follows the folder layout
 * that the nested classes mirror. The texture, sound and voice groups each carry an all array of
 * their literals in declaration order; the prefab group does not.
 */
using UnityEngine;
using App.Main;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.EventSystems;
using Babybus.Evo.Gestures;
using DG.Tweening;
using Babybus.CodingTools;
using Babybus.Evo.Caching;
using Babybus.Evo.ScreenAdapter;
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e00
{
    /// <summary>
    /// Kept apart from the shared globalassets paths, so these files are addressed only through
    /// this segment's prefix.
    /// </summary>
    public static class z_0x4e00_seg
    {
        public static class texture
        {
            public const string bookpage_png = "z_0x4e00.seg/texture/bookpage.png";
            public const string brushtex_png = "z_0x4e00.seg/texture/brushtex.png";
            /// <summary>
            /// Two entries matching the two texture constants, both png files.
            /// </summary>
            public static readonly string[] all = { "z_0x4e00.seg/texture/bookpage.png", "z_0x4e00.seg/texture/brushtex.png" };
        }
        public static class audio
        {
            /// <summary>
            /// Sound numbers run from 00401 to 00406, then 00410, then 00414 to 00416, so array
            /// position and file number part ways after the sixth entry; for example, index 6 holds
            /// 00410.
            /// </summary>
            public static class sound
            {
                public const string sfxcgxzyi00401_ogg = "z_0x4e00.seg/audio/sound/sfxcgxzyi00401.ogg";
                public const string sfxcgxzyi00402_ogg = "z_0x4e00.seg/audio/sound/sfxcgxzyi00402.ogg";
                public const string sfxcgxzyi00403_ogg = "z_0x4e00.seg/audio/sound/sfxcgxzyi00403.ogg";
                public const string sfxcgxzyi00404_ogg = "z_0x4e00.seg/audio/sound/sfxcgxzyi00404.ogg";
                public const string sfxcgxzyi00405_ogg = "z_0x4e00.seg/audio/sound/sfxcgxzyi00405.ogg";
                public const string sfxcgxzyi00406_ogg = "z_0x4e00.seg/audio/sound/sfxcgxzyi00406.ogg";
                public const string sfxcgxzyi00410_ogg = "z_0x4e00.seg/audio/sound/sfxcgxzyi00410.ogg";
                public const string sfxcgxzyi00414_ogg = "z_0x4e00.seg/audio/sound/sfxcgxzyi00414.ogg";
                public const string sfxcgxzyi00415_ogg = "z_0x4e00.seg/audio/sound/sfxcgxzyi00415.ogg";
                public const string sfxcgxzyi00416_ogg = "z_0x4e00.seg/audio/sound/sfxcgxzyi00416.ogg";
                /// <summary>
                /// Ten entries in declaration order; like the other arrays it repeats the literals,
                /// so a path edit has to be made in both places.
                /// </summary>
                public static readonly string[] all = { "z_0x4e00.seg/audio/sound/sfxcgxzyi00401.ogg", "z_0x4e00.seg/audio/sound/sfxcgxzyi00402.ogg", "z_0x4e00.seg/audio/sound/sfxcgxzyi00403.ogg", "z_0x4e00.seg/audio/sound/sfxcgxzyi00404.ogg", "z_0x4e00.seg/audio/sound/sfxcgxzyi00405.ogg", "z_0x4e00.seg/audio/sound/sfxcgxzyi00406.ogg", "z_0x4e00.seg/audio/sound/sfxcgxzyi00410.ogg", "z_0x4e00.seg/audio/sound/sfxcgxzyi00414.ogg", "z_0x4e00.seg/audio/sound/sfxcgxzyi00415.ogg", "z_0x4e00.seg/audio/sound/sfxcgxzyi00416.ogg" };
            }
            /// <summary>
            /// Voice clips are numbered 001 to 009 with no gap, so index i in the all array below
            /// holds number i+1; for example, index 0 is vxzyi001.
            /// </summary>
            public static class voice
            {
                public const string vxzyi001_ogg = "z_0x4e00.seg/audio/voice/vxzyi001.ogg";
                public const string vxzyi002_ogg = "z_0x4e00.seg/audio/voice/vxzyi002.ogg";
                public const string vxzyi003_ogg = "z_0x4e00.seg/audio/voice/vxzyi003.ogg";
                public const string vxzyi004_ogg = "z_0x4e00.seg/audio/voice/vxzyi004.ogg";
                public const string vxzyi005_ogg = "z_0x4e00.seg/audio/voice/vxzyi005.ogg";
                public const string vxzyi006_ogg = "z_0x4e00.seg/audio/voice/vxzyi006.ogg";
                public const string vxzyi007_ogg = "z_0x4e00.seg/audio/voice/vxzyi007.ogg";
                public const string vxzyi008_ogg = "z_0x4e00.seg/audio/voice/vxzyi008.ogg";
                public const string vxzyi009_ogg = "z_0x4e00.seg/audio/voice/vxzyi009.ogg";
                public static readonly string[] all = { "z_0x4e00.seg/audio/voice/vxzyi001.ogg", "z_0x4e00.seg/audio/voice/vxzyi002.ogg", "z_0x4e00.seg/audio/voice/vxzyi003.ogg", "z_0x4e00.seg/audio/voice/vxzyi004.ogg", "z_0x4e00.seg/audio/voice/vxzyi005.ogg", "z_0x4e00.seg/audio/voice/vxzyi006.ogg", "z_0x4e00.seg/audio/voice/vxzyi007.ogg", "z_0x4e00.seg/audio/voice/vxzyi008.ogg", "z_0x4e00.seg/audio/voice/vxzyi009.ogg" };
            }
        }
        /// <summary>
        /// The only group in this class without an all array, so code that takes a list of paths
        /// has to be given this single constant wrapped in a new array.
        /// </summary>
        public static class prefab
        {
            public const string interaction_0x4e00_prefab = "z_0x4e00.seg/prefab/interaction_0x4e00.prefab";
        }
    }
}
