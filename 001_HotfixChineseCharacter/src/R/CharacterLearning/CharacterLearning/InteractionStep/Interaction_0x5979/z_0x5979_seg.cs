/*
 * Collects the asset paths of the z_0x5979.seg folder: eight sound clips, three voice clips, a
 * prefab and a texture, each a const string under a class named after its folder. The sound and
 * voice classes also expose an all array for callers that walk a whole subfolder.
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
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5979
{
    public static class z_0x5979_seg
    {
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// The last two digits of each sound name step from 01 to 08 and match its place in
                /// all: index 0 holds ...13601 and index 7 holds ...13608.
                /// </summary>
                public  const string sfxcgxzta13601_ogg = "z_0x5979.seg/audio/sound/sfxcgxzta13601.ogg";
                public  const string sfxcgxzta13602_ogg = "z_0x5979.seg/audio/sound/sfxcgxzta13602.ogg";
                public  const string sfxcgxzta13603_ogg = "z_0x5979.seg/audio/sound/sfxcgxzta13603.ogg";
                public  const string sfxcgxzta13604_ogg = "z_0x5979.seg/audio/sound/sfxcgxzta13604.ogg";
                public  const string sfxcgxzta13605_ogg = "z_0x5979.seg/audio/sound/sfxcgxzta13605.ogg";
                public  const string sfxcgxzta13606_ogg = "z_0x5979.seg/audio/sound/sfxcgxzta13606.ogg";
                public  const string sfxcgxzta13607_ogg = "z_0x5979.seg/audio/sound/sfxcgxzta13607.ogg";
                public  const string sfxcgxzta13608_ogg = "z_0x5979.seg/audio/sound/sfxcgxzta13608.ogg";

                /// <summary>
                /// Built once, when the class is first initialized, and not derived from the
                /// constants, so adding a sound means writing both a constant above and an entry
                /// here.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgxzta13601_ogg, sfxcgxzta13602_ogg, sfxcgxzta13603_ogg, sfxcgxzta13604_ogg, sfxcgxzta13605_ogg, sfxcgxzta13606_ogg, sfxcgxzta13607_ogg, sfxcgxzta13608_ogg};
            }
            public static class voice
            {
                public  const string vxzta001_ogg = "z_0x5979.seg/audio/voice/vxzta001.ogg";
                public  const string vxzta002_ogg = "z_0x5979.seg/audio/voice/vxzta002.ogg";
                public  const string vxzta003_ogg = "z_0x5979.seg/audio/voice/vxzta003.ogg";

                /// <summary>
                /// Three voice paths in declaration order; all[1] is vxzta002.ogg.
                /// </summary>
                public static readonly string[] all = new string[] {vxzta001_ogg, vxzta002_ogg, vxzta003_ogg};
            }
        }

        public static class prefab
        {
            public  const string interaction_0x5979_prefab = "z_0x5979.seg/prefab/interaction_0x5979.prefab";
        }
        public static class texture
        {
            public  const string bookpage_png = "z_0x5979.seg/texture/bookpage.png";
        }
    }
}
