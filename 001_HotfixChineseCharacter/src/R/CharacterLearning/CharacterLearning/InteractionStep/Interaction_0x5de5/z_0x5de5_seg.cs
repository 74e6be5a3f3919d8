/*
 * Maps the assets of the z_0x5de5.seg folder to const strings: two sounds, three voice clips, one
 * bgm track, one prefab and one texture, each under a class that repeats its folder name. Sound
 * and voice each add an all array in declaration order. The bgm class holds a single constant and
 * no array.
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
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5de5
{
    public static class z_0x5de5_seg
    {
        public static class audio
        {
            public static class sound
            {
                public  const string sfxcgxzgong02201_ogg = "z_0x5de5.seg/audio/sound/sfxcgxzgong02201.ogg";
                public  const string sfxcgxzgong02202_ogg = "z_0x5de5.seg/audio/sound/sfxcgxzgong02202.ogg";

                /// <summary>
                /// Two sound paths: index 0 is ...02201 and index 1 is ...02202.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgxzgong02201_ogg, sfxcgxzgong02202_ogg};
            }
            public static class voice
            {
                public  const string vxzgong001_ogg = "z_0x5de5.seg/audio/voice/vxzgong001.ogg";
                public  const string vxzgong002_ogg = "z_0x5de5.seg/audio/voice/vxzgong002.ogg";
                public  const string vxzgong003_ogg = "z_0x5de5.seg/audio/voice/vxzgong003.ogg";

                /// <summary>
                /// Three voice paths in declaration order, so all.Length is 3.
                /// </summary>
                public static readonly string[] all = new string[] {vxzgong001_ogg, vxzgong002_ogg, vxzgong003_ogg};
            }
            public static class bgm
            {
                /// <summary>
                /// With no all array in this class, code that iterates the audio arrays never
                /// reaches this track; it is used by naming the constant.
                /// </summary>
                public  const string bgmxz006_ogg = "z_0x5de5.seg/audio/bgm/bgmxz006.ogg";
            }
        }

        public static class prefab
        {
            public  const string interaction_0x5de5_prefab = "z_0x5de5.seg/prefab/interaction_0x5de5.prefab";
        }
        public static class texture
        {
            public  const string bookpage_png = "z_0x5de5.seg/texture/bookpage.png";
        }
    }
}
