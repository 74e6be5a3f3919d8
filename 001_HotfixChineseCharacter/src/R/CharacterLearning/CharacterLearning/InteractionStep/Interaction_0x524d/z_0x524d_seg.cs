/*
 * Gathers the asset paths of the z_0x524d.seg segment into constant strings, grouped in nested
 * static classes by folder: prefab, audio sound and voice, materials and texture. Each path runs
 * segment root, folder, file name, and the folder is spelled the same as its class. Here that
 * spelling is the plural materials. Prefab, sound and voice each add an all array in declaration
 * order. Materials and texture have one path each and no array.
 */
using App;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public static class z_0x524d_seg
    {
        public static class prefab
        {
            public const string interaction_0x524d_prefab = "z_0x524d.seg/prefab/interaction_0x524d.prefab";
            /// <summary>
            /// This UI window prefab sits in the same folder as the interaction prefab. prefab.all
            /// returns both, with the interaction prefab first.
            /// </summary>
            public const string ui_wnd_0x524dprogress_prefab = "z_0x524d.seg/prefab/ui_wnd_0x524dprogress.prefab";
            public static readonly string[] all = new string[]
            {
                interaction_0x524d_prefab,
                ui_wnd_0x524dprogress_prefab,
            };
        }
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// The 9 sound files are numbered 06501 to 06509. Their order in all matches the
                /// numbers, so all[4] is sfxcgxzqian06505_ogg.
                /// </summary>
                public const string sfxcgxzqian06501_ogg = "z_0x524d.seg/audio/sound/sfxcgxzqian06501.ogg";
                public const string sfxcgxzqian06502_ogg = "z_0x524d.seg/audio/sound/sfxcgxzqian06502.ogg";
                public const string sfxcgxzqian06503_ogg = "z_0x524d.seg/audio/sound/sfxcgxzqian06503.ogg";
                public const string sfxcgxzqian06504_ogg = "z_0x524d.seg/audio/sound/sfxcgxzqian06504.ogg";
                public const string sfxcgxzqian06505_ogg = "z_0x524d.seg/audio/sound/sfxcgxzqian06505.ogg";
                public const string sfxcgxzqian06506_ogg = "z_0x524d.seg/audio/sound/sfxcgxzqian06506.ogg";
                public const string sfxcgxzqian06507_ogg = "z_0x524d.seg/audio/sound/sfxcgxzqian06507.ogg";
                public const string sfxcgxzqian06508_ogg = "z_0x524d.seg/audio/sound/sfxcgxzqian06508.ogg";
                public const string sfxcgxzqian06509_ogg = "z_0x524d.seg/audio/sound/sfxcgxzqian06509.ogg";
                public static readonly string[] all = new string[]
                {
                    sfxcgxzqian06501_ogg,
                    sfxcgxzqian06502_ogg,
                    sfxcgxzqian06503_ogg,
                    sfxcgxzqian06504_ogg,
                    sfxcgxzqian06505_ogg,
                    sfxcgxzqian06506_ogg,
                    sfxcgxzqian06507_ogg,
                    sfxcgxzqian06508_ogg,
                    sfxcgxzqian06509_ogg,
                };
            }
            public static class voice
            {
                /// <summary>
                /// voice.all holds these 4 clips in order from 001 to 004.
                /// </summary>
                public const string vxzqian001_ogg = "z_0x524d.seg/audio/voice/vxzqian001.ogg";
                public const string vxzqian002_ogg = "z_0x524d.seg/audio/voice/vxzqian002.ogg";
                public const string vxzqian003_ogg = "z_0x524d.seg/audio/voice/vxzqian003.ogg";
                public const string vxzqian004_ogg = "z_0x524d.seg/audio/voice/vxzqian004.ogg";
                public static readonly string[] all = new string[]
                {
                    vxzqian001_ogg,
                    vxzqian002_ogg,
                    vxzqian003_ogg,
                    vxzqian004_ogg,
                };
            }
        }
        public static class materials
        {
            /// <summary>
            /// The folder here is materials, while other segments use material. Code that joins a
            /// folder name by hand must match this spelling.
            /// </summary>
            public const string uimask_mat = "z_0x524d.seg/materials/uimask.mat";
        }
        public static class texture
        {
            /// <summary>
            /// The single texture has no all array, so it is reached only through this constant.
            /// </summary>
            public const string bookpage_png = "z_0x524d.seg/texture/bookpage.png";
        }
    }
}
