/*
 * Lists the asset paths of this interaction step as constants under z_0x7ad9.seg: two textures,
 * six sounds, three voices and one prefab. Code gets a path by naming its nested class and
 * constant, for example z_0x7ad9_seg.audio.voice.vxzzhan002_ogg. Where a group has an all array,
 * code can also load the whole group at once through it.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7ad9
{
    public static class z_0x7ad9_seg
    {
        /// <summary>
        /// (2)
        /// </summary>
        public static class texture
        {
            public const string baricon_png = @"z_0x7ad9.seg/texture/baricon.png";
            public const string bookpage_png = @"z_0x7ad9.seg/texture/bookpage.png";
            /// <summary>
            /// Here baricon_png comes first, so bookpage_png is all[1], not all[0] as it is in the
            /// other steps' texture.all arrays.
            /// </summary>
            public static readonly string[] all = new string[]{baricon_png, bookpage_png};
        }

        /// <summary>
        /// (9)
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// (6)
            /// </summary>
            public static class sound
            {
                public const string sfxcgxzzhan10601_ogg = @"z_0x7ad9.seg/audio/sound/sfxcgxzzhan10601.ogg";
                public const string sfxcgxzzhan10602_ogg = @"z_0x7ad9.seg/audio/sound/sfxcgxzzhan10602.ogg";
                public const string sfxcgxzzhan10603_ogg = @"z_0x7ad9.seg/audio/sound/sfxcgxzzhan10603.ogg";
                public const string sfxcgxzzhan10604_ogg = @"z_0x7ad9.seg/audio/sound/sfxcgxzzhan10604.ogg";
                public const string sfxcgxzzhan10605_ogg = @"z_0x7ad9.seg/audio/sound/sfxcgxzzhan10605.ogg";
                public const string sfxcgxzzhan10606_ogg = @"z_0x7ad9.seg/audio/sound/sfxcgxzzhan10606.ogg";
                /// <summary>
                /// Six sound paths in suffix order, all[0] to all[5].
                /// </summary>
                public static readonly string[] all = new string[]{sfxcgxzzhan10601_ogg, sfxcgxzzhan10602_ogg, sfxcgxzzhan10603_ogg, sfxcgxzzhan10604_ogg, sfxcgxzzhan10605_ogg, sfxcgxzzhan10606_ogg};
            }

            /// <summary>
            /// (3)
            /// </summary>
            public static class voice
            {
                public const string vxzzhan001_ogg = @"z_0x7ad9.seg/audio/voice/vxzzhan001.ogg";
                public const string vxzzhan002_ogg = @"z_0x7ad9.seg/audio/voice/vxzzhan002.ogg";
                public const string vxzzhan003_ogg = @"z_0x7ad9.seg/audio/voice/vxzzhan003.ogg";
                /// <summary>
                /// Three voice paths, which with the six sounds make audio's count of 9.
                /// </summary>
                public static readonly string[] all = new string[]{vxzzhan001_ogg, vxzzhan002_ogg, vxzzhan003_ogg};
            }
        }

        /// <summary>
        /// (1)
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// This is the lone prefab, so there is no prefab.all.
            /// </summary>
            public const string interaction_0x7ad9_prefab = @"z_0x7ad9.seg/prefab/interaction_0x7ad9.prefab";
        }

    }

}
