/*
 * Gives the z_0x6708 segment's asset paths as string constants, arranged in nested classes
 * matching the subfolders under "z_0x6708.seg/". Prefab, texture and both audio groups each have
 * an `all` array listing their constants in declaration order. The lone material path has no such
 * array. The sound group skips one number, so its array positions and file numbers drift apart
 * after the gap, while the voice group is contiguous. The arrays are the only mutable values here
 * and are built on first access to their class.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public static class z_0x6708_seg
    {
        public static class prefab
        {
            public const string interaction_0x6708_prefab = "z_0x6708.seg/prefab/interaction_0x6708.prefab";
            /// <summary>
            /// Window prefab, at index 1 of prefab.all.
            /// </summary>
            public const string ui_wnd_changemoon0x6708_prefab = "z_0x6708.seg/prefab/ui_wnd_changemoon0x6708.prefab";

            public static readonly string[] all =
            {
                interaction_0x6708_prefab,
                ui_wnd_changemoon0x6708_prefab
            };
        }

        public static class texture
        {
            public const string bookpage_png = "z_0x6708.seg/texture/bookpage.png";
            /// <summary>
            /// Brush texture alongside bookpage.png; texture.all holds both, with bookpage first.
            /// </summary>
            public const string brushtex_png = "z_0x6708.seg/texture/brushtex.png";

            public static readonly string[] all =
            {
                bookpage_png,
                brushtex_png
            };
        }

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Effects run from 00801 to 00809, then jump to 00811 and 00812; there is no 00810
                /// constant.
                /// </summary>
                public const string sfxcgxzyue00801_ogg = "z_0x6708.seg/audio/sound/sfxcgxzyue00801.ogg";
                public const string sfxcgxzyue00802_ogg = "z_0x6708.seg/audio/sound/sfxcgxzyue00802.ogg";
                public const string sfxcgxzyue00803_ogg = "z_0x6708.seg/audio/sound/sfxcgxzyue00803.ogg";
                public const string sfxcgxzyue00804_ogg = "z_0x6708.seg/audio/sound/sfxcgxzyue00804.ogg";
                public const string sfxcgxzyue00805_ogg = "z_0x6708.seg/audio/sound/sfxcgxzyue00805.ogg";
                public const string sfxcgxzyue00806_ogg = "z_0x6708.seg/audio/sound/sfxcgxzyue00806.ogg";
                public const string sfxcgxzyue00807_ogg = "z_0x6708.seg/audio/sound/sfxcgxzyue00807.ogg";
                public const string sfxcgxzyue00808_ogg = "z_0x6708.seg/audio/sound/sfxcgxzyue00808.ogg";
                public const string sfxcgxzyue00809_ogg = "z_0x6708.seg/audio/sound/sfxcgxzyue00809.ogg";
                public const string sfxcgxzyue00811_ogg = "z_0x6708.seg/audio/sound/sfxcgxzyue00811.ogg";
                public const string sfxcgxzyue00812_ogg = "z_0x6708.seg/audio/sound/sfxcgxzyue00812.ogg";

                /// <summary>
                /// Eleven entries. Up to index 8, all[i] is 00801 + i. After the gap, all[9] is
                /// 00811 and all[10] is 00812, so code that maps a sound number to an index must
                /// allow for the skip.
                /// </summary>
                public static readonly string[] all =
                {
                    sfxcgxzyue00801_ogg,
                    sfxcgxzyue00802_ogg,
                    sfxcgxzyue00803_ogg,
                    sfxcgxzyue00804_ogg,
                    sfxcgxzyue00805_ogg,
                    sfxcgxzyue00806_ogg,
                    sfxcgxzyue00807_ogg,
                    sfxcgxzyue00808_ogg,
                    sfxcgxzyue00809_ogg,
                    sfxcgxzyue00811_ogg,
                    sfxcgxzyue00812_ogg
                };
            }

            public static class voice
            {
                /// <summary>
                /// Thirteen contiguous clips, vxzyue001 to vxzyue013.
                /// </summary>
                public const string vxzyue001_ogg = "z_0x6708.seg/audio/voice/vxzyue001.ogg";
                public const string vxzyue002_ogg = "z_0x6708.seg/audio/voice/vxzyue002.ogg";
                public const string vxzyue003_ogg = "z_0x6708.seg/audio/voice/vxzyue003.ogg";
                public const string vxzyue004_ogg = "z_0x6708.seg/audio/voice/vxzyue004.ogg";
                public const string vxzyue005_ogg = "z_0x6708.seg/audio/voice/vxzyue005.ogg";
                public const string vxzyue006_ogg = "z_0x6708.seg/audio/voice/vxzyue006.ogg";
                public const string vxzyue007_ogg = "z_0x6708.seg/audio/voice/vxzyue007.ogg";
                public const string vxzyue008_ogg = "z_0x6708.seg/audio/voice/vxzyue008.ogg";
                public const string vxzyue009_ogg = "z_0x6708.seg/audio/voice/vxzyue009.ogg";
                public const string vxzyue010_ogg = "z_0x6708.seg/audio/voice/vxzyue010.ogg";
                public const string vxzyue011_ogg = "z_0x6708.seg/audio/voice/vxzyue011.ogg";
                public const string vxzyue012_ogg = "z_0x6708.seg/audio/voice/vxzyue012.ogg";
                public const string vxzyue013_ogg = "z_0x6708.seg/audio/voice/vxzyue013.ogg";

                /// <summary>
                /// all[i] is clip i + 1, so all[12] is vxzyue013 and the array length is 13.
                /// </summary>
                public static readonly string[] all =
                {
                    vxzyue001_ogg,
                    vxzyue002_ogg,
                    vxzyue003_ogg,
                    vxzyue004_ogg,
                    vxzyue005_ogg,
                    vxzyue006_ogg,
                    vxzyue007_ogg,
                    vxzyue008_ogg,
                    vxzyue009_ogg,
                    vxzyue010_ogg,
                    vxzyue011_ogg,
                    vxzyue012_ogg,
                    vxzyue013_ogg
                };
            }
        }

        public static class material
        {
            /// <summary>
            /// Single material, the only .mat path in this segment and absent from every `all`
            /// array.
            /// </summary>
            public const string paintmoon_mat = "z_0x6708.seg/material/paintmoon.mat";
        }
    }
}
