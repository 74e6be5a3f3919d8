/*
 * Collects the asset paths of the z_0x661f.seg folder as const strings: two sounds, four voice
 * clips, one prefab and one texture, nested by folder. Sound and voice each repeat their constants
 * in an all array.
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
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x661f
{
    public static class z_0x661f_seg
    {
        public static class audio
        {
            public static class sound
            {
                public  const string sfxcgxzxing06001_ogg = "z_0x661f.seg/audio/sound/sfxcgxzxing06001.ogg";
                public  const string sfxcgxzxing06002_ogg = "z_0x661f.seg/audio/sound/sfxcgxzxing06002.ogg";

                /// <summary>
                /// Two sound paths: ...06001 at index 0 and ...06002 at index 1.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgxzxing06001_ogg, sfxcgxzxing06002_ogg};
            }
            public static class voice
            {
                /// <summary>
                /// Its name starts with vtv rather than the vxz used by the other voice clips, yet
                /// it lives in the same folder and heads the array below.
                /// </summary>
                public  const string vtvxing001_ogg = "z_0x661f.seg/audio/voice/vtvxing001.ogg";
                public  const string vxzxing001_ogg = "z_0x661f.seg/audio/voice/vxzxing001.ogg";
                public  const string vxzxing002_ogg = "z_0x661f.seg/audio/voice/vxzxing002.ogg";
                public  const string vxzxing003_ogg = "z_0x661f.seg/audio/voice/vxzxing003.ogg";

                /// <summary>
                /// Because vtvxing001 comes first, the vxz clips are offset by one: all[1] is
                /// vxzxing001 and all[3] is vxzxing003.
                /// </summary>
                public static readonly string[] all = new string[] {vtvxing001_ogg, vxzxing001_ogg, vxzxing002_ogg, vxzxing003_ogg};
            }
        }

        public static class prefab
        {
            public  const string interaction_0x661f_prefab = "z_0x661f.seg/prefab/interaction_0x661f.prefab";
        }
        public static class texture
        {
            public  const string bookpage_png = "z_0x661f.seg/texture/bookpage.png";
        }
    }
}
