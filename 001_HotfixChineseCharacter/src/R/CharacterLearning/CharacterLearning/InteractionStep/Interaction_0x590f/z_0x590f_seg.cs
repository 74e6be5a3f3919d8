/*
 * Maps the assets of the z_0x590f.seg folder to string constants: three sound clips, two voice
 * clips, one prefab and one texture, each nested under a class named after its subfolder. The
 * sound and voice classes also offer an all array, so a caller can iterate a subfolder without
 * naming each constant.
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
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x590f
{
    public static class z_0x590f_seg
    {
        public static class audio
        {
            public static class sound
            {
                public  const string sfxcgxzxia12201_ogg = "z_0x590f.seg/audio/sound/sfxcgxzxia12201.ogg";
                public  const string sfxcgxzxia12202_ogg = "z_0x590f.seg/audio/sound/sfxcgxzxia12202.ogg";
                public  const string sfxcgxzxia12203_ogg = "z_0x590f.seg/audio/sound/sfxcgxzxia12203.ogg";

                /// <summary>
                /// Same order as the constants above, so all.Length is 3 and all[0] is the ...12201
                /// clip.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgxzxia12201_ogg, sfxcgxzxia12202_ogg, sfxcgxzxia12203_ogg};
            }
            public static class voice
            {
                public  const string vxzxia001_ogg = "z_0x590f.seg/audio/voice/vxzxia001.ogg";
                public  const string vxzxia002_ogg = "z_0x590f.seg/audio/voice/vxzxia002.ogg";

                /// <summary>
                /// Two entries: vxzxia001 at index 0 and vxzxia002 at index 1.
                /// </summary>
                public static readonly string[] all = new string[] {vxzxia001_ogg, vxzxia002_ogg};
            }
        }

        public static class prefab
        {
            public  const string interaction_0x590f_prefab = "z_0x590f.seg/prefab/interaction_0x590f.prefab";
        }
        public static class texture
        {
            /// <summary>
            /// Sits beside the prefab rather than under audio, so neither all array includes it.
            /// </summary>
            public  const string bookpage_png = "z_0x590f.seg/texture/bookpage.png";
        }
    }
}
