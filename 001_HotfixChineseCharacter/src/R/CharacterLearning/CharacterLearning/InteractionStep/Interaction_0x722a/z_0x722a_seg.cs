/*
 * Gathers the asset paths of the z_0x722a.seg folder as const strings: five sounds, four voice
 * clips, an animator controller, a prefab and a texture, each under a class named after its
 * folder. Sound and voice each add an all array. The sound folder mixes clips with two different
 * name stems, and the controller's file name uses non-ASCII characters.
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
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x722a
{
    public static class z_0x722a_seg
    {
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Its stem differs from the four clips below it, and since it is declared first it
                /// sits at index 0 of all.
                /// </summary>
                public  const string sfxcgxzkou00204_ogg = "z_0x722a.seg/audio/sound/sfxcgxzkou00204.ogg";
                public  const string sfxcgxzzhua16101_ogg = "z_0x722a.seg/audio/sound/sfxcgxzzhua16101.ogg";
                public  const string sfxcgxzzhua16102_ogg = "z_0x722a.seg/audio/sound/sfxcgxzzhua16102.ogg";
                public  const string sfxcgxzzhua16103_ogg = "z_0x722a.seg/audio/sound/sfxcgxzzhua16103.ogg";
                public  const string sfxcgxzzhua16104_ogg = "z_0x722a.seg/audio/sound/sfxcgxzzhua16104.ogg";

                /// <summary>
                /// Order follows the declarations, so the ...zhua clips fill indexes 1 to 4 and
                /// all.Length is 5.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgxzkou00204_ogg, sfxcgxzzhua16101_ogg, sfxcgxzzhua16102_ogg, sfxcgxzzhua16103_ogg, sfxcgxzzhua16104_ogg};
            }
            public static class voice
            {
                public  const string vxzzhua001_ogg = "z_0x722a.seg/audio/voice/vxzzhua001.ogg";
                public  const string vxzzhua002_ogg = "z_0x722a.seg/audio/voice/vxzzhua002.ogg";
                public  const string vxzzhua003_ogg = "z_0x722a.seg/audio/voice/vxzzhua003.ogg";
                public  const string vxzzhua004_ogg = "z_0x722a.seg/audio/voice/vxzzhua004.ogg";

                /// <summary>
                /// Four voice paths; all[0] is vxzzhua001 and all[3] is vxzzhua004.
                /// </summary>
                public static readonly string[] all = new string[] {vxzzhua001_ogg, vxzzhua002_ogg, vxzzhua003_ogg, vxzzhua004_ogg};
            }
        }

        public static class animator
        {
            /// <summary>
            /// The file name in this path is written in non-ASCII characters while the identifier
            /// is ASCII, so the constant name does not spell the file name; renaming the file means
            /// editing this string by hand.
            /// </summary>
            public  const string _nie_zi_controller = "z_0x722a.seg/animator/镊子.controller";
        }
        public static class prefab
        {
            public  const string interaction_0x722a_prefab = "z_0x722a.seg/prefab/interaction_0x722a.prefab";
        }
        public static class texture
        {
            public  const string bookpage_png = "z_0x722a.seg/texture/bookpage.png";
        }
    }
}
