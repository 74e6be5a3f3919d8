/*
 * Holds the asset paths of the z_0x65e6.seg folder: seven sound clips, three voice clips, a prefab
 * and a texture, each a const string under a class named after its folder. Sound and voice each
 * pair their constants with an all array in declaration order, for callers that need every clip of
 * one kind.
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
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x65e6
{
    public static class z_0x65e6_seg
    {
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// The last two digits of each sound name run 01 to 07, one ahead of its index in
                /// all.
                /// </summary>
                public  const string sfxcgxzdan07901_ogg = "z_0x65e6.seg/audio/sound/sfxcgxzdan07901.ogg";
                public  const string sfxcgxzdan07902_ogg = "z_0x65e6.seg/audio/sound/sfxcgxzdan07902.ogg";
                public  const string sfxcgxzdan07903_ogg = "z_0x65e6.seg/audio/sound/sfxcgxzdan07903.ogg";
                public  const string sfxcgxzdan07904_ogg = "z_0x65e6.seg/audio/sound/sfxcgxzdan07904.ogg";
                public  const string sfxcgxzdan07905_ogg = "z_0x65e6.seg/audio/sound/sfxcgxzdan07905.ogg";
                public  const string sfxcgxzdan07906_ogg = "z_0x65e6.seg/audio/sound/sfxcgxzdan07906.ogg";
                public  const string sfxcgxzdan07907_ogg = "z_0x65e6.seg/audio/sound/sfxcgxzdan07907.ogg";

                /// <summary>
                /// Seven entries; all[0] is ...07901 and all[6] is ...07907. The array is filled
                /// once, when the class is first initialized, and does not follow changes to the
                /// constants, so a new sound must be listed here as well.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgxzdan07901_ogg, sfxcgxzdan07902_ogg, sfxcgxzdan07903_ogg, sfxcgxzdan07904_ogg, sfxcgxzdan07905_ogg, sfxcgxzdan07906_ogg, sfxcgxzdan07907_ogg};
            }
            public static class voice
            {
                public  const string vxzdan001_ogg = "z_0x65e6.seg/audio/voice/vxzdan001.ogg";
                public  const string vxzdan002_ogg = "z_0x65e6.seg/audio/voice/vxzdan002.ogg";
                public  const string vxzdan003_ogg = "z_0x65e6.seg/audio/voice/vxzdan003.ogg";

                /// <summary>
                /// Three voice paths; all.Length is 3.
                /// </summary>
                public static readonly string[] all = new string[] {vxzdan001_ogg, vxzdan002_ogg, vxzdan003_ogg};
            }
        }

        public static class prefab
        {
            public  const string interaction_0x65e6_prefab = "z_0x65e6.seg/prefab/interaction_0x65e6.prefab";
        }
        public static class texture
        {
            public  const string bookpage_png = "z_0x65e6.seg/texture/bookpage.png";
        }
    }
}
