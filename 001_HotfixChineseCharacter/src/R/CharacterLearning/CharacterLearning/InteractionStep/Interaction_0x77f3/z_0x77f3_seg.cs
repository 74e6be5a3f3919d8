/*
 * Collects every asset path for this interaction step as a constant under z_0x77f3.seg, in
 * materials, prefab, audio and texture groups. The nested class names repeat the folder names in
 * the paths, so here both the class and the path segment read materials. Groups with several
 * entries carry an all array in declaration order for loading them in bulk, and the lone texture
 * does not. The audio summary of 19 is the sum of 11 sounds and 8 voices.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x77f3
{
    public static class z_0x77f3_seg
    {
        /// <summary>
        /// (2)
        /// </summary>
        public static class materials
        {
            public const string _xin_han_zi__xin_zi_jiao_xue__di16_ke_dao_ju__bao_shi_xiang_lian_mat = @"z_0x77f3.seg/materials/新汉字-新字教学-第16课道具-宝石项链.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di16_ke_dao_ju__bao_shi_xiang_lian_an_mat = @"z_0x77f3.seg/materials/新汉字-新字教学-第16课道具-宝石项链暗.mat";
            /// <summary>
            /// There are two materials: the plain bao_shi_xiang_lian one at index 0 and the _an one
            /// at index 1. readonly protects only the array reference, so a write into a slot would
            /// be seen by every reader, since all share one array.
            /// </summary>
            public static readonly string[] all = new string[]{_xin_han_zi__xin_zi_jiao_xue__di16_ke_dao_ju__bao_shi_xiang_lian_mat, _xin_han_zi__xin_zi_jiao_xue__di16_ke_dao_ju__bao_shi_xiang_lian_an_mat};
        }

        /// <summary>
        /// (2)
        /// </summary>
        public static class prefab
        {
            public const string interaction_0x77f3_prefab = @"z_0x77f3.seg/prefab/interaction_0x77f3.prefab";
            /// <summary>
            /// This is the step's second prefab, listed after the interaction prefab in all.
            /// </summary>
            public const string ui_wnd_thinking77f3_prefab = @"z_0x77f3.seg/prefab/ui_wnd_thinking77f3.prefab";
            public static readonly string[] all = new string[]{interaction_0x77f3_prefab, ui_wnd_thinking77f3_prefab};
        }

        /// <summary>
        /// (19)
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// (11)
            /// </summary>
            public static class sound
            {
                public const string sfxcgxzshi07601_ogg = @"z_0x77f3.seg/audio/sound/sfxcgxzshi07601.ogg";
                public const string sfxcgxzshi07602_ogg = @"z_0x77f3.seg/audio/sound/sfxcgxzshi07602.ogg";
                public const string sfxcgxzshi07603_ogg = @"z_0x77f3.seg/audio/sound/sfxcgxzshi07603.ogg";
                public const string sfxcgxzshi07604_ogg = @"z_0x77f3.seg/audio/sound/sfxcgxzshi07604.ogg";
                public const string sfxcgxzshi07605_ogg = @"z_0x77f3.seg/audio/sound/sfxcgxzshi07605.ogg";
                public const string sfxcgxzshi07606_ogg = @"z_0x77f3.seg/audio/sound/sfxcgxzshi07606.ogg";
                public const string sfxcgxzshi07607_ogg = @"z_0x77f3.seg/audio/sound/sfxcgxzshi07607.ogg";
                public const string sfxcgxzshi07608_ogg = @"z_0x77f3.seg/audio/sound/sfxcgxzshi07608.ogg";
                public const string sfxcgxzshi07609_ogg = @"z_0x77f3.seg/audio/sound/sfxcgxzshi07609.ogg";
                public const string sfxcgxzshi07610_ogg = @"z_0x77f3.seg/audio/sound/sfxcgxzshi07610.ogg";
                public const string sfxcgxzshi07611_ogg = @"z_0x77f3.seg/audio/sound/sfxcgxzshi07611.ogg";
                /// <summary>
                /// Eleven entries, all[0] to all[10]; the suffix runs 01 to 11, so
                /// sfxcgxzshi07610_ogg is all[9].
                /// </summary>
                public static readonly string[] all = new string[]{sfxcgxzshi07601_ogg, sfxcgxzshi07602_ogg, sfxcgxzshi07603_ogg, sfxcgxzshi07604_ogg, sfxcgxzshi07605_ogg, sfxcgxzshi07606_ogg, sfxcgxzshi07607_ogg, sfxcgxzshi07608_ogg, sfxcgxzshi07609_ogg, sfxcgxzshi07610_ogg, sfxcgxzshi07611_ogg};
            }

            /// <summary>
            /// (8)
            /// </summary>
            public static class voice
            {
                public const string vxzshi001_ogg = @"z_0x77f3.seg/audio/voice/vxzshi001.ogg";
                public const string vxzshi002_ogg = @"z_0x77f3.seg/audio/voice/vxzshi002.ogg";
                public const string vxzshi003_ogg = @"z_0x77f3.seg/audio/voice/vxzshi003.ogg";
                public const string vxzshi004_ogg = @"z_0x77f3.seg/audio/voice/vxzshi004.ogg";
                public const string vxzshi005_ogg = @"z_0x77f3.seg/audio/voice/vxzshi005.ogg";
                public const string vxzshi006_ogg = @"z_0x77f3.seg/audio/voice/vxzshi006.ogg";
                public const string vxzshi007_ogg = @"z_0x77f3.seg/audio/voice/vxzshi007.ogg";
                public const string vxzshi008_ogg = @"z_0x77f3.seg/audio/voice/vxzshi008.ogg";
                /// <summary>
                /// Eight voice paths with suffixes 001 to 008, so all[i] has suffix i + 1; for
                /// example, all[4] is vxzshi005_ogg.
                /// </summary>
                public static readonly string[] all = new string[]{vxzshi001_ogg, vxzshi002_ogg, vxzshi003_ogg, vxzshi004_ogg, vxzshi005_ogg, vxzshi006_ogg, vxzshi007_ogg, vxzshi008_ogg};
            }
        }

        /// <summary>
        /// (1)
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// There is a single texture entry, so no texture.all exists for this step.
            /// </summary>
            public const string bookpage_png = @"z_0x77f3.seg/texture/bookpage.png";
        }

    }

}
