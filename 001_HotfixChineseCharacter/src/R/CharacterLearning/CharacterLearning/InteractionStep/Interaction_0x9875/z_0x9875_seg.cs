namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x9875
{
    /// <summary>
    /// Paths for one story interaction, under "z_0x9875.seg": 2 textures, 1 prefab and 12 audio
    /// files (3 sounds and 9 voice lines, 001 to 009). The second texture has a Chinese file name
    /// that must match the asset exactly. The identifier only transliterates it. The prefab has no
    /// "all" array and is loaded by its constant.
    /// </summary>
    public static class z_0x9875_seg
    {
        /// <summary>
        /// 程序控制的资源<br/>
        /// [texture] &#160;共2个<br/>
        /// [prefab] &#160;&#160;共1个<br/>
        /// [audio] &#160;&#160;&#160;共12个
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// 程序控制的物体<br/>
            /// [texture] 1个
            /// </summary>
            public const string bookpage_png = "z_0x9875.seg/texture/bookpage.png";

            /// <summary>
            /// [texture] 1个
            /// </summary>
            public const string _han_zi_ye_png = "z_0x9875.seg/texture/汉字页.png";
            
            /// <summary>
            /// 全部 [texture] 2个
            /// </summary>
            public static readonly string[] all = new string[] {
                bookpage_png,
                _han_zi_ye_png,
            };
        }

        /// <summary>
        /// 程序控制的资源<br/>
        /// [texture] &#160;共2个<br/>
        /// [prefab] &#160;&#160;共1个<br/>
        /// [audio] &#160;&#160;&#160;共12个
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
                public const string sfxcgxzye11601_ogg = "z_0x9875.seg/audio/sound/sfxcgxzye11601.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzye11602_ogg = "z_0x9875.seg/audio/sound/sfxcgxzye11602.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzye11603_ogg = "z_0x9875.seg/audio/sound/sfxcgxzye11603.ogg";
                
                /// <summary>
                /// 全部 [audio] 3个
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxcgxzye11601_ogg,
                    sfxcgxzye11602_ogg,
                    sfxcgxzye11603_ogg,
                };
            }

            /// <summary>
            /// 语音<br/>
            /// [audio] 9个
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzye001_ogg = "z_0x9875.seg/audio/voice/vxzye001.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzye002_ogg = "z_0x9875.seg/audio/voice/vxzye002.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzye003_ogg = "z_0x9875.seg/audio/voice/vxzye003.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzye004_ogg = "z_0x9875.seg/audio/voice/vxzye004.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzye005_ogg = "z_0x9875.seg/audio/voice/vxzye005.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzye006_ogg = "z_0x9875.seg/audio/voice/vxzye006.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzye007_ogg = "z_0x9875.seg/audio/voice/vxzye007.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzye008_ogg = "z_0x9875.seg/audio/voice/vxzye008.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzye009_ogg = "z_0x9875.seg/audio/voice/vxzye009.ogg";
                
                /// <summary>
                /// 全部 [audio] 9个
                /// </summary>
                public static readonly string[] all = new string[] {
                    vxzye001_ogg,
                    vxzye002_ogg,
                    vxzye003_ogg,
                    vxzye004_ogg,
                    vxzye005_ogg,
                    vxzye006_ogg,
                    vxzye007_ogg,
                    vxzye008_ogg,
                    vxzye009_ogg,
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
            public const string interaction_0x9875_prefab = "z_0x9875.seg/prefab/interaction_0x9875.prefab";
        }
    }
}
