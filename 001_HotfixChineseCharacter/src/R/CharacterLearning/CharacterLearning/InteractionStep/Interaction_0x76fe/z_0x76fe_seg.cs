/*
 * Maps the assets of this interaction step to constant paths under z_0x76fe.seg: four textures,
 * four sound effects, three voice lines and one prefab. Because the values are const, C# copies
 * them into any calling assembly at compile time, so a changed path takes effect there only after
 * that caller is rebuilt. The all arrays are static readonly fields and are read at run time
 * instead.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x76fe
{
    public static class z_0x76fe_seg
    {
        /// <summary>
        /// (4)
        /// </summary>
        public static class texture
        {
            public const string bookpage_png = @"z_0x76fe.seg/texture/bookpage.png";
            /// <summary>
            /// Unlike the png entries, these three textures are jpg files, and the extension is
            /// carried in the string itself.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di7_ke_dao_ju__shui_qiu01_jpg = @"z_0x76fe.seg/texture/新汉字-新字教学-第7课道具-水球01.jpg";
            public const string _xin_han_zi__xin_zi_jiao_xue__di7_ke_dao_ju__shui_qiu02_jpg = @"z_0x76fe.seg/texture/新汉字-新字教学-第7课道具-水球02.jpg";
            public const string _xin_han_zi__xin_zi_jiao_xue__di7_ke_dao_ju__shui_qiu03_jpg = @"z_0x76fe.seg/texture/新汉字-新字教学-第7课道具-水球03.jpg";
            public static readonly string[] all = new string[]{bookpage_png, _xin_han_zi__xin_zi_jiao_xue__di7_ke_dao_ju__shui_qiu01_jpg, _xin_han_zi__xin_zi_jiao_xue__di7_ke_dao_ju__shui_qiu02_jpg, _xin_han_zi__xin_zi_jiao_xue__di7_ke_dao_ju__shui_qiu03_jpg};
        }

        /// <summary>
        /// (7)
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// (4)
            /// </summary>
            public static class sound
            {
                public const string sfxcgxzdun10901_ogg = @"z_0x76fe.seg/audio/sound/sfxcgxzdun10901.ogg";
                public const string sfxcgxzdun10902_ogg = @"z_0x76fe.seg/audio/sound/sfxcgxzdun10902.ogg";
                public const string sfxcgxzdun10903_ogg = @"z_0x76fe.seg/audio/sound/sfxcgxzdun10903.ogg";
                public const string sfxcgxzdun10904_ogg = @"z_0x76fe.seg/audio/sound/sfxcgxzdun10904.ogg";
                /// <summary>
                /// Order follows the 01 to 04 suffixes, so all.Length is 4, matching the (4)
                /// summary.
                /// </summary>
                public static readonly string[] all = new string[]{sfxcgxzdun10901_ogg, sfxcgxzdun10902_ogg, sfxcgxzdun10903_ogg, sfxcgxzdun10904_ogg};
            }

            /// <summary>
            /// (3)
            /// </summary>
            public static class voice
            {
                public const string vxzdun001_ogg = @"z_0x76fe.seg/audio/voice/vxzdun001.ogg";
                public const string vxzdun002_ogg = @"z_0x76fe.seg/audio/voice/vxzdun002.ogg";
                public const string vxzdun003_ogg = @"z_0x76fe.seg/audio/voice/vxzdun003.ogg";
                /// <summary>
                /// Three voice paths; with the four sounds they make up audio's count of 7.
                /// </summary>
                public static readonly string[] all = new string[]{vxzdun001_ogg, vxzdun002_ogg, vxzdun003_ogg};
            }
        }

        /// <summary>
        /// (1)
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// There is only one prefab, so no all array is declared for this group.
            /// </summary>
            public const string interaction_0x76fe_prefab = @"z_0x76fe.seg/prefab/interaction_0x76fe.prefab";
        }

    }

}
