/*
 * Holds the asset paths of the z_0x5de6.seg folder: three voice clips, a single sound, a prefab
 * and a texture, as const strings grouped by folder. Here the voice class comes before sound.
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
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5de6
{
    public static class z_0x5de6_seg
    {
        public static class audio
        {
            public static class voice
            {
                public  const string vxzzuo001_ogg = "z_0x5de6.seg/audio/voice/vxzzuo001.ogg";
                public  const string vxzzuo002_ogg = "z_0x5de6.seg/audio/voice/vxzzuo002.ogg";
                public  const string vxzzuo003_ogg = "z_0x5de6.seg/audio/voice/vxzzuo003.ogg";

                /// <summary>
                /// Three entries: all[0] is vxzzuo001 and all[2] is vxzzuo003.
                /// </summary>
                public static readonly string[] all = new string[] {vxzzuo001_ogg, vxzzuo002_ogg, vxzzuo003_ogg};
            }
            public static class sound
            {
                /// <summary>
                /// The single sound path in this folder; no all array covers it, so callers refer
                /// to it by this constant.
                /// </summary>
                public  const string sfxcgxzzuo06701_ogg = "z_0x5de6.seg/audio/sound/sfxcgxzzuo06701.ogg";
            }
        }

        public static class prefab
        {
            public  const string interaction_0x5de6_prefab = "z_0x5de6.seg/prefab/interaction_0x5de6.prefab";
        }
        public static class texture
        {
            public  const string bookpage_png = "z_0x5de6.seg/texture/bookpage.png";
        }
    }
}
