namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x9ec4
{
    /// <summary>
    /// Paths for one story interaction, under "z_0x9ec4.seg", with 3 textures, 1 prefab and 14
    /// audio files (9 sounds and 5 voice lines). Two texture paths use Chinese file names. The path
    /// string must match the asset name exactly; the identifier is only a transliteration and does
    /// not take part in the lookup. The prefab class has no "all" array, so preloading uses
    /// texture.all, audio.sound.all, audio.voice.all and the prefab constant by name. bookpage.png
    /// is also listed in other interactions, but each lives under its own segment folder as a
    /// distinct asset.
    /// </summary>
    public static class z_0x9ec4_seg
    {
        /// <summary>
        /// 程序控制的资源<br/>
        /// [texture] &#160;共3个<br/>
        /// [prefab] &#160;&#160;共1个<br/>
        /// [audio] &#160;&#160;&#160;共14个
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// 程序控制的物体<br/>
            /// [texture] 1个
            /// </summary>
            public const string bookpage_png = "z_0x9ec4.seg/texture/bookpage.png";

            /// <summary>
            /// [texture] 1个
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di11_ke_jiao_se__xiao_ya__bai_jpg = "z_0x9ec4.seg/texture/新汉字-新字教学-第11课角色-小鸭-白.jpg";

            /// <summary>
            /// [texture] 1个
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di11_ke_jiao_se__xiao_ya__huang_jpg = "z_0x9ec4.seg/texture/新汉字-新字教学-第11课角色-小鸭-黄.jpg";
            
            /// <summary>
            /// 全部 [texture] 3个
            /// </summary>
            public static readonly string[] all = new string[] {
                bookpage_png,
                _xin_han_zi__xin_zi_jiao_xue__di11_ke_jiao_se__xiao_ya__bai_jpg,
                _xin_han_zi__xin_zi_jiao_xue__di11_ke_jiao_se__xiao_ya__huang_jpg,
            };
        }

        /// <summary>
        /// 程序控制的资源<br/>
        /// [texture] &#160;共3个<br/>
        /// [prefab] &#160;&#160;共1个<br/>
        /// [audio] &#160;&#160;&#160;共14个
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// 音效<br/>
            /// [audio] 9个
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzhuang16501_ogg = "z_0x9ec4.seg/audio/sound/sfxcgxzhuang16501.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzhuang16502_ogg = "z_0x9ec4.seg/audio/sound/sfxcgxzhuang16502.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzhuang16503_ogg = "z_0x9ec4.seg/audio/sound/sfxcgxzhuang16503.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzhuang16504_ogg = "z_0x9ec4.seg/audio/sound/sfxcgxzhuang16504.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzhuang16505_ogg = "z_0x9ec4.seg/audio/sound/sfxcgxzhuang16505.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzhuang16506_ogg = "z_0x9ec4.seg/audio/sound/sfxcgxzhuang16506.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzhuang16507_ogg = "z_0x9ec4.seg/audio/sound/sfxcgxzhuang16507.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzhuang16508_ogg = "z_0x9ec4.seg/audio/sound/sfxcgxzhuang16508.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzhuang16509_ogg = "z_0x9ec4.seg/audio/sound/sfxcgxzhuang16509.ogg";
                
                /// <summary>
                /// 全部 [audio] 9个
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxcgxzhuang16501_ogg,
                    sfxcgxzhuang16502_ogg,
                    sfxcgxzhuang16503_ogg,
                    sfxcgxzhuang16504_ogg,
                    sfxcgxzhuang16505_ogg,
                    sfxcgxzhuang16506_ogg,
                    sfxcgxzhuang16507_ogg,
                    sfxcgxzhuang16508_ogg,
                    sfxcgxzhuang16509_ogg,
                };
            }

            /// <summary>
            /// 语音<br/>
            /// [audio] 5个
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzhuang001_ogg = "z_0x9ec4.seg/audio/voice/vxzhuang001.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzhuang002_ogg = "z_0x9ec4.seg/audio/voice/vxzhuang002.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzhuang003_ogg = "z_0x9ec4.seg/audio/voice/vxzhuang003.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzhuang004_ogg = "z_0x9ec4.seg/audio/voice/vxzhuang004.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzhuang005_ogg = "z_0x9ec4.seg/audio/voice/vxzhuang005.ogg";
                
                /// <summary>
                /// 全部 [audio] 5个
                /// </summary>
                public static readonly string[] all = new string[] {
                    vxzhuang001_ogg,
                    vxzhuang002_ogg,
                    vxzhuang003_ogg,
                    vxzhuang004_ogg,
                    vxzhuang005_ogg,
                };
            }
        }
        /// <summary>
        /// prefab<br/>
        /// [prefab] 1个
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// 互动步骤预制体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string interaction_0x9ec4_prefab = "z_0x9ec4.seg/prefab/interaction_0x9ec4.prefab";
        }
    }
}
