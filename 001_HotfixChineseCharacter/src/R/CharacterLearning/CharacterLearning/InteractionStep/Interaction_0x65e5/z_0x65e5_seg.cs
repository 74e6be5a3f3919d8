/*
 * Maps the assets of the z_0x65e5.seg folder to const strings: three sounds, three voice clips,
 * one prefab and one texture, nested by folder. Sound and voice each add an all array that repeats
 * their constants in the same order.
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
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x65e5
{
    public static class z_0x65e5_seg
    {
        public static class audio
        {
            public static class sound
            {
                public  const string sfxcgxzri00701_ogg = "z_0x65e5.seg/audio/sound/sfxcgxzri00701.ogg";
                public  const string sfxcgxzri00702_ogg = "z_0x65e5.seg/audio/sound/sfxcgxzri00702.ogg";
                public  const string sfxcgxzri00703_ogg = "z_0x65e5.seg/audio/sound/sfxcgxzri00703.ogg";

                /// <summary>
                /// Three entries: index 0 is ...00701 and index 2 is ...00703.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgxzri00701_ogg, sfxcgxzri00702_ogg, sfxcgxzri00703_ogg};
            }
            public static class voice
            {
                public  const string vxzri001_ogg = "z_0x65e5.seg/audio/voice/vxzri001.ogg";
                public  const string vxzri002_ogg = "z_0x65e5.seg/audio/voice/vxzri002.ogg";
                public  const string vxzri003_ogg = "z_0x65e5.seg/audio/voice/vxzri003.ogg";

                /// <summary>
                /// Same length as the sound array above, but the two arrays are separate and
                /// nothing pairs sound i with voice i.
                /// </summary>
                public static readonly string[] all = new string[] {vxzri001_ogg, vxzri002_ogg, vxzri003_ogg};
            }
        }

        public static class prefab
        {
            /// <summary>
            /// A single prefab path, with no array, used by naming the constant.
            /// </summary>
            public  const string interaction_0x65e5_prefab = "z_0x65e5.seg/prefab/interaction_0x65e5.prefab";
        }
        public static class texture
        {
            public  const string bookpage_png = "z_0x65e5.seg/texture/bookpage.png";
        }
    }
}
