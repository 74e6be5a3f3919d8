/*
 * Holds the asset paths of the z_0x5c0f.seg folder as const strings: five sounds, four voice
 * clips, one prefab and one texture, grouped by class to mirror the folders in each path. Sound
 * and voice each pair their constants with an all array in the same order, which is the form to
 * use when a caller needs every clip of one kind.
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
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5c0f
{
    public static class z_0x5c0f_seg
    {
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// The constant name and the file name differ only in the dot before the extension,
                /// so renaming a file on disk means renaming the constant and editing its string
                /// together.
                /// </summary>
                public  const string sfxcgxzxiao07001_ogg = "z_0x5c0f.seg/audio/sound/sfxcgxzxiao07001.ogg";
                public  const string sfxcgxzxiao07002_ogg = "z_0x5c0f.seg/audio/sound/sfxcgxzxiao07002.ogg";
                public  const string sfxcgxzxiao07003_ogg = "z_0x5c0f.seg/audio/sound/sfxcgxzxiao07003.ogg";
                public  const string sfxcgxzxiao07004_ogg = "z_0x5c0f.seg/audio/sound/sfxcgxzxiao07004.ogg";
                public  const string sfxcgxzxiao07005_ogg = "z_0x5c0f.seg/audio/sound/sfxcgxzxiao07005.ogg";

                /// <summary>
                /// Five paths; with zero-based indexing all[i] holds the clip ending in 0700(i+1),
                /// so all[3] is ...07004.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgxzxiao07001_ogg, sfxcgxzxiao07002_ogg, sfxcgxzxiao07003_ogg, sfxcgxzxiao07004_ogg, sfxcgxzxiao07005_ogg};
            }
            public static class voice
            {
                public  const string vxzxiao001_ogg = "z_0x5c0f.seg/audio/voice/vxzxiao001.ogg";
                public  const string vxzxiao002_ogg = "z_0x5c0f.seg/audio/voice/vxzxiao002.ogg";
                public  const string vxzxiao003_ogg = "z_0x5c0f.seg/audio/voice/vxzxiao003.ogg";
                public  const string vxzxiao004_ogg = "z_0x5c0f.seg/audio/voice/vxzxiao004.ogg";

                /// <summary>
                /// Four entries, so a loop over all runs from index 0 (vxzxiao001) to index 3
                /// (vxzxiao004).
                /// </summary>
                public static readonly string[] all = new string[] {vxzxiao001_ogg, vxzxiao002_ogg, vxzxiao003_ogg, vxzxiao004_ogg};
            }
        }

        public static class prefab
        {
            public  const string interaction_0x5c0f_prefab = "z_0x5c0f.seg/prefab/interaction_0x5c0f.prefab";
        }
        public static class texture
        {
            public  const string bookpage_png = "z_0x5c0f.seg/texture/bookpage.png";
        }
    }
}
