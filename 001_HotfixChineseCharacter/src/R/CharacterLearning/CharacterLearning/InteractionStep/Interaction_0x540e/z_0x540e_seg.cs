/*
 * Collects the asset paths of the z_0x540e.seg folder as compile-time string constants, in nested
 * static classes named after the folder levels in each path: audio/sound, audio/voice, prefab and
 * texture. Each constant name is its file name with the dot turned into an underscore, so
 * sfxcgxzhou06601_ogg holds ".../sfxcgxzhou06601.ogg". Nothing here loads an asset; callers pass
 * these strings on to a loader.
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
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public static class z_0x540e_seg
    {
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Being const, these strings are copied into every call site at compile time, so a
                /// changed path only reaches callers once they are rebuilt.
                /// </summary>
                public  const string sfxcgxzhou06601_ogg = "z_0x540e.seg/audio/sound/sfxcgxzhou06601.ogg";
                public  const string sfxcgxzhou06602_ogg = "z_0x540e.seg/audio/sound/sfxcgxzhou06602.ogg";
                public  const string sfxcgxzhou06603_ogg = "z_0x540e.seg/audio/sound/sfxcgxzhou06603.ogg";
                public  const string sfxcgxzhou06604_ogg = "z_0x540e.seg/audio/sound/sfxcgxzhou06604.ogg";
                public  const string sfxcgxzhou06605_ogg = "z_0x540e.seg/audio/sound/sfxcgxzhou06605.ogg";

                /// <summary>
                /// Lists the five sound paths in declaration order, so all[0] is the ...06601 clip
                /// and all[4] the ...06605 clip; a new constant has to be added here too before
                /// code that iterates the array will see it.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgxzhou06601_ogg, sfxcgxzhou06602_ogg, sfxcgxzhou06603_ogg, sfxcgxzhou06604_ogg, sfxcgxzhou06605_ogg};
            }
            public static class voice
            {
                public  const string vxzhou001_ogg = "z_0x540e.seg/audio/voice/vxzhou001.ogg";
                public  const string vxzhou002_ogg = "z_0x540e.seg/audio/voice/vxzhou002.ogg";
                public  const string vxzhou003_ogg = "z_0x540e.seg/audio/voice/vxzhou003.ogg";
                public  const string vxzhou004_ogg = "z_0x540e.seg/audio/voice/vxzhou004.ogg";

                public static readonly string[] all = new string[] {vxzhou001_ogg, vxzhou002_ogg, vxzhou003_ogg, vxzhou004_ogg};
            }
        }

        public static class prefab
        {
            public  const string interaction_0x540e_prefab = "z_0x540e.seg/prefab/interaction_0x540e.prefab";
        }
        public static class texture
        {
            public  const string bookpage_png = "z_0x540e.seg/texture/bookpage.png";
        }
    }
}
