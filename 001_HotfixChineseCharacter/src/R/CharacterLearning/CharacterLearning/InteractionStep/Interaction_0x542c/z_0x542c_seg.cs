/*
 * Holds the asset paths of the z_0x542c.seg folder as string constants, nested as audio (bgm,
 * sound, voice), prefab and texture to match the folder levels in each path. In the strings the
 * folder root is written z_0x542c.seg, with a dot, while the outer class name uses an underscore.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using UnityEngine.Events;
using UnityEngine.Timeline;
using UnityEngine.Playables;
using UnityEngine.Rendering;
using UnityEngine.UI;
using DG.Tweening;
using Babybus.Evo.Caching;
using Babybus.Evo.ScreenAdapter;
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x542c
{
    public static class z_0x542c_seg
    {
        public static class audio
        {
            public static class bgm
            {
                public  const string bgmxz023_ogg = "z_0x542c.seg/audio/bgm/bgmxz023.ogg";
                public  const string bgmxz024_ogg = "z_0x542c.seg/audio/bgm/bgmxz024.ogg";

                /// <summary>
                /// Two entries in declaration order: index 0 is bgmxz023 and index 1 is bgmxz024.
                /// </summary>
                public static readonly string[] all = new string[] {bgmxz023_ogg, bgmxz024_ogg};
            }
            public static class sound
            {
                public  const string sfxcgxzting14301_ogg = "z_0x542c.seg/audio/sound/sfxcgxzting14301.ogg";
                public  const string sfxcgxzting14302_ogg = "z_0x542c.seg/audio/sound/sfxcgxzting14302.ogg";

                public static readonly string[] all = new string[] {sfxcgxzting14301_ogg, sfxcgxzting14302_ogg};
            }
            public static class voice
            {
                public  const string vxzting001_ogg = "z_0x542c.seg/audio/voice/vxzting001.ogg";
                public  const string vxzting002_ogg = "z_0x542c.seg/audio/voice/vxzting002.ogg";
                public  const string vxzting003_ogg = "z_0x542c.seg/audio/voice/vxzting003.ogg";

                /// <summary>
                /// Three voice paths whose numeric suffix runs one ahead of the index, so all[2] is
                /// vxzting003.ogg.
                /// </summary>
                public static readonly string[] all = new string[] {vxzting001_ogg, vxzting002_ogg, vxzting003_ogg};
            }
        }

        public static class prefab
        {
            /// <summary>
            /// The one prefab path for this folder; it sits outside the audio classes, so no all
            /// array includes it.
            /// </summary>
            public  const string interaction_0x542c_prefab = "z_0x542c.seg/prefab/interaction_0x542c.prefab";
        }
        public static class texture
        {
            public  const string bookpage_png = "z_0x542c.seg/texture/bookpage.png";
        }
    }
}
