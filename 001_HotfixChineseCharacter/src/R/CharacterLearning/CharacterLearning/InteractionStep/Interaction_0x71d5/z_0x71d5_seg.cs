/*
 * Holds the asset paths of the z_0x71d5.seg folder: four sounds, three voice clips, a prefab, a
 * texture and a ui image, each a const string under a class that repeats its folder. The ui class
 * is the extra group here; its path sits under "ui/" and not under "texture/", even though both
 * hold png files.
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
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x71d5
{
    public static class z_0x71d5_seg
    {
        public static class audio
        {
            public static class sound
            {
                public  const string sfxcgxzyan11901_ogg = "z_0x71d5.seg/audio/sound/sfxcgxzyan11901.ogg";
                public  const string sfxcgxzyan11902_ogg = "z_0x71d5.seg/audio/sound/sfxcgxzyan11902.ogg";
                public  const string sfxcgxzyan11903_ogg = "z_0x71d5.seg/audio/sound/sfxcgxzyan11903.ogg";
                public  const string sfxcgxzyan11904_ogg = "z_0x71d5.seg/audio/sound/sfxcgxzyan11904.ogg";

                /// <summary>
                /// Four sound paths in declaration order; all[2] is ...11903.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgxzyan11901_ogg, sfxcgxzyan11902_ogg, sfxcgxzyan11903_ogg, sfxcgxzyan11904_ogg};
            }
            public static class voice
            {
                public  const string vxzyan001_ogg = "z_0x71d5.seg/audio/voice/vxzyan001.ogg";
                public  const string vxzyan002_ogg = "z_0x71d5.seg/audio/voice/vxzyan002.ogg";
                public  const string vxzyan003_ogg = "z_0x71d5.seg/audio/voice/vxzyan003.ogg";

                /// <summary>
                /// Three entries; all.Length is 3.
                /// </summary>
                public static readonly string[] all = new string[] {vxzyan001_ogg, vxzyan002_ogg, vxzyan003_ogg};
            }
        }

        public static class prefab
        {
            public  const string interaction_0x71d5_prefab = "z_0x71d5.seg/prefab/interaction_0x71d5.prefab";
        }
        public static class texture
        {
            /// <summary>
            /// The bookpage image of this folder, kept under texture.
            /// </summary>
            public  const string bookpage_png = "z_0x71d5.seg/texture/bookpage.png";
        }
        public static class ui
        {
            /// <summary>
            /// A png under the ui folder; no array covers it, so it is referred to by this
            /// constant.
            /// </summary>
            public  const string mark_png = "z_0x71d5.seg/ui/mark.png";
        }
    }
}
