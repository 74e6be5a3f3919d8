namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x9c7c
{
    /// <summary>
    /// Paths for one story interaction, under "z_0x9c7c.seg": 4 textures, 2 interface images, 1
    /// prefab and 6 audio files (3 sounds and 3 voice lines). The class order here differs from the
    /// other interactions, with ui before prefab and audio last. Code reaching the constants by
    /// name is unaffected. The prefab group has no "all" array and must be loaded by name.
    /// texture.all begins with bookpage.png followed by littlefish1 to littlefish3. Selecting a
    /// fish picture by array index needs an offset of one.
    /// </summary>
    public static class z_0x9c7c_seg
    {
        /// <summary>
        /// 程序控制的资源<br/>
        /// [texture] &#160;共4个<br/>
        /// [ui] &#160;&#160;&#160;&#160;&#160;共2个<br/>
        /// [prefab] &#160;&#160;共1个<br/>
        /// [audio] &#160;&#160;&#160;共6个
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// 程序控制的物体<br/>
            /// [texture] 1个
            /// </summary>
            public const string bookpage_png = "z_0x9c7c.seg/texture/bookpage.png";

            /// <summary>
            /// [texture] 1个
            /// </summary>
            public const string littlefish1_jpg = "z_0x9c7c.seg/texture/littlefish1.jpg";

            /// <summary>
            /// [texture] 1个
            /// </summary>
            public const string littlefish2_jpg = "z_0x9c7c.seg/texture/littlefish2.jpg";

            /// <summary>
            /// [texture] 1个
            /// </summary>
            public const string littlefish3_jpg = "z_0x9c7c.seg/texture/littlefish3.jpg";
            
            /// <summary>
            /// 全部 [texture] 4个
            /// </summary>
            public static readonly string[] all = new string[] {
                bookpage_png,
                littlefish1_jpg,
                littlefish2_jpg,
                littlefish3_jpg,
            };
        }

        /// <summary>
        /// 程序控制的资源<br/>
        /// [texture] &#160;共4个<br/>
        /// [ui] &#160;&#160;&#160;&#160;&#160;共2个<br/>
        /// [prefab] &#160;&#160;共1个<br/>
        /// [audio] &#160;&#160;&#160;共6个
        /// </summary>
        public static class ui
        {
            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string cursoricon_png = "z_0x9c7c.seg/ui/cursoricon.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string endicon_png = "z_0x9c7c.seg/ui/endicon.png";
            
            /// <summary>
            /// 全部 [ui] 2个
            /// </summary>
            public static readonly string[] all = new string[] {
                cursoricon_png,
                endicon_png,
            };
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
            public const string interaction_0x9c7c_prefab = "z_0x9c7c.seg/prefab/interaction_0x9c7c.prefab";
        }

        /// <summary>
        /// 程序控制的资源<br/>
        /// [texture] &#160;共4个<br/>
        /// [ui] &#160;&#160;&#160;&#160;&#160;共2个<br/>
        /// [prefab] &#160;&#160;共1个<br/>
        /// [audio] &#160;&#160;&#160;共6个
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// 音效<br/>
            /// [audio] 3个
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzyu02601_ogg = "z_0x9c7c.seg/audio/sound/sfxcgxzyu02601.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzyu02602_ogg = "z_0x9c7c.seg/audio/sound/sfxcgxzyu02602.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzyu02603_ogg = "z_0x9c7c.seg/audio/sound/sfxcgxzyu02603.ogg";
                
                /// <summary>
                /// 全部 [audio] 3个
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxcgxzyu02601_ogg,
                    sfxcgxzyu02602_ogg,
                    sfxcgxzyu02603_ogg,
                };
            }

            /// <summary>
            /// 语音<br/>
            /// [audio] 3个
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzyu001_ogg = "z_0x9c7c.seg/audio/voice/vxzyu001.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzyu002_ogg = "z_0x9c7c.seg/audio/voice/vxzyu002.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzyu003_ogg = "z_0x9c7c.seg/audio/voice/vxzyu003.ogg";
                
                /// <summary>
                /// 全部 [audio] 3个
                /// </summary>
                public static readonly string[] all = new string[] {
                    vxzyu001_ogg,
                    vxzyu002_ogg,
                    vxzyu003_ogg,
                };
            }
        }
    }
}
