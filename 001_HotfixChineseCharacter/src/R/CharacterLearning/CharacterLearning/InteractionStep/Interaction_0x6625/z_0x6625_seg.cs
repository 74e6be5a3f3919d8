/*
 * Maps the assets of the z_0x6625.seg folder to const strings: four sounds, five voice clips, a
 * prefab and a texture, each under a class named after its folder. Sound and voice each add an all
 * array in declaration order, so a caller can iterate a subfolder without naming each constant.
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
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public static class z_0x6625_seg
    {
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Being const, each path is compiled into the code that uses it; editing a string
                /// here only takes effect in callers once they are rebuilt.
                /// </summary>
                public  const string sfxcgxzchun12101_ogg = "z_0x6625.seg/audio/sound/sfxcgxzchun12101.ogg";
                public  const string sfxcgxzchun12102_ogg = "z_0x6625.seg/audio/sound/sfxcgxzchun12102.ogg";
                public  const string sfxcgxzchun12103_ogg = "z_0x6625.seg/audio/sound/sfxcgxzchun12103.ogg";
                public  const string sfxcgxzchun12104_ogg = "z_0x6625.seg/audio/sound/sfxcgxzchun12104.ogg";

                /// <summary>
                /// Four entries; all[0] is ...12101 and all[3] is ...12104.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgxzchun12101_ogg, sfxcgxzchun12102_ogg, sfxcgxzchun12103_ogg, sfxcgxzchun12104_ogg};
            }
            public static class voice
            {
                public  const string vxzchun001_ogg = "z_0x6625.seg/audio/voice/vxzchun001.ogg";
                public  const string vxzchun002_ogg = "z_0x6625.seg/audio/voice/vxzchun002.ogg";
                public  const string vxzchun003_ogg = "z_0x6625.seg/audio/voice/vxzchun003.ogg";
                public  const string vxzchun004_ogg = "z_0x6625.seg/audio/voice/vxzchun004.ogg";
                public  const string vxzchun005_ogg = "z_0x6625.seg/audio/voice/vxzchun005.ogg";

                /// <summary>
                /// Five voice paths, the largest array in this folder; index i holds
                /// vxzchun00(i+1), so all[4] is vxzchun005.ogg.
                /// </summary>
                public static readonly string[] all = new string[] {vxzchun001_ogg, vxzchun002_ogg, vxzchun003_ogg, vxzchun004_ogg, vxzchun005_ogg};
            }
        }

        public static class prefab
        {
            public  const string interaction_0x6625_prefab = "z_0x6625.seg/prefab/interaction_0x6625.prefab";
        }
        public static class texture
        {
            /// <summary>
            /// No all array includes this path; it is reached only by naming the constant.
            /// </summary>
            public  const string bookpage_png = "z_0x6625.seg/texture/bookpage.png";
        }
    }
}
