/*
 * Lists the asset paths of the z_0x53bb.seg segment as string constants in nested static classes
 * per folder: prefab, audio sound, voice and bgm, and texture. Each path is the segment root, the
 * folder and the file name. Prefab, sound and voice carry all arrays in declaration order. Bgm and
 * texture hold one path each.
 */
using App;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x53bb
{
    public static class z_0x53bb_seg
    {
        public static class prefab
        {
            public const string interaction_0x53bb_prefab = "z_0x53bb.seg/prefab/interaction_0x53bb.prefab";
            /// <summary>
            /// This JSON file is stored in the prefab folder, and prefab.all includes it. Code that
            /// treats every entry of that array as a prefab gets this JSON path too.
            /// </summary>
            public const string scriptstimepoint_json = "z_0x53bb.seg/prefab/scriptstimepoint.json";
            public static readonly string[] all = new string[]
            {
                interaction_0x53bb_prefab,
                scriptstimepoint_json,
            };
        }
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// The 2 sound files appear in number order in sound.all.
                /// </summary>
                public const string sfxcgxzqv13001_ogg = "z_0x53bb.seg/audio/sound/sfxcgxzqv13001.ogg";
                public const string sfxcgxzqv13002_ogg = "z_0x53bb.seg/audio/sound/sfxcgxzqv13002.ogg";
                public static readonly string[] all = new string[]
                {
                    sfxcgxzqv13001_ogg,
                    sfxcgxzqv13002_ogg,
                };
            }
            public static class voice
            {
                public const string vxzqv001_ogg = "z_0x53bb.seg/audio/voice/vxzqv001.ogg";
                public const string vxzqv002_ogg = "z_0x53bb.seg/audio/voice/vxzqv002.ogg";
                public const string vxzqv003_ogg = "z_0x53bb.seg/audio/voice/vxzqv003.ogg";
                public static readonly string[] all = new string[]
                {
                    vxzqv001_ogg,
                    vxzqv002_ogg,
                    vxzqv003_ogg,
                };
            }
            public static class bgm
            {
                /// <summary>
                /// This is the only bgm path in any of these segments. It sits in no all array, so
                /// sound.all and voice.all never include it.
                /// </summary>
                public const string bgmxz006_ogg = "z_0x53bb.seg/audio/bgm/bgmxz006.ogg";
            }
        }
        public static class texture
        {
            public const string bookpage_png = "z_0x53bb.seg/texture/bookpage.png";
        }
    }
}
