/*
 * Gathers the asset paths of the z_0x5df1.seg folder as const strings: three sounds, four voice
 * clips, a texture and several prefabs. Besides the main prefab, two subfolders, threeoptions and
 * twooptions, each get their own nested class and all array. The two classes reuse the same
 * constant names, so a reference has to be qualified with the class to pick the right folder.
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
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5df1
{
    public static class z_0x5df1_seg
    {
        public static class audio
        {
            public static class sound
            {
                public  const string sfxcgxzji13301_ogg = "z_0x5df1.seg/audio/sound/sfxcgxzji13301.ogg";
                public  const string sfxcgxzji13302_ogg = "z_0x5df1.seg/audio/sound/sfxcgxzji13302.ogg";
                public  const string sfxcgxzji13303_ogg = "z_0x5df1.seg/audio/sound/sfxcgxzji13303.ogg";

                /// <summary>
                /// Three sound paths in declaration order; all[2] is ...13303.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgxzji13301_ogg, sfxcgxzji13302_ogg, sfxcgxzji13303_ogg};
            }
            public static class voice
            {
                public  const string vxzji001_ogg = "z_0x5df1.seg/audio/voice/vxzji001.ogg";
                public  const string vxzji002_ogg = "z_0x5df1.seg/audio/voice/vxzji002.ogg";
                public  const string vxzji003_ogg = "z_0x5df1.seg/audio/voice/vxzji003.ogg";
                public  const string vxzji004_ogg = "z_0x5df1.seg/audio/voice/vxzji004.ogg";

                /// <summary>
                /// Four voice paths; all.Length is 4 and all[3] is vxzji004.ogg.
                /// </summary>
                public static readonly string[] all = new string[] {vxzji001_ogg, vxzji002_ogg, vxzji003_ogg, vxzji004_ogg};
            }
        }

        public static class prefab
        {
            /// <summary>
            /// The top-level prefab of the folder; it appears in neither options array.
            /// </summary>
            public  const string interaction_0x5df1_prefab = "z_0x5df1.seg/prefab/interaction_0x5df1.prefab";

            public static class threeoptions
            {
                /// <summary>
                /// Paths under prefab/threeoptions; option0_prefab here and
                /// twooptions.option0_prefab below are different strings despite the shared name.
                /// </summary>
                public  const string option0_prefab = "z_0x5df1.seg/prefab/threeoptions/option0.prefab";
                public  const string option1_prefab = "z_0x5df1.seg/prefab/threeoptions/option1.prefab";
                public  const string option2_prefab = "z_0x5df1.seg/prefab/threeoptions/option2.prefab";
                /// <summary>
                /// Index i holds option{i}, so all[2] is ".../threeoptions/option2.prefab" and
                /// all.Length is 3.
                /// </summary>
                public static readonly string[] all = new string[] {option0_prefab, option1_prefab, option2_prefab};
            }
            public static class twooptions
            {
                public  const string option0_prefab = "z_0x5df1.seg/prefab/twooptions/option0.prefab";
                public  const string option1_prefab = "z_0x5df1.seg/prefab/twooptions/option1.prefab";
                /// <summary>
                /// Two entries, index 0 for option0 and index 1 for option1, all under
                /// prefab/twooptions.
                /// </summary>
                public static readonly string[] all = new string[] {option0_prefab, option1_prefab};
            }
        }
        public static class texture
        {
            public  const string bookpage_png = "z_0x5df1.seg/texture/bookpage.png";
        }
    }
}
