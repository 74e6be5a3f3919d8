namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// 步骤语素学习开花 的资源引用关系。
    /// </summary>
    public static class readstepopenflower_seg
    {
        #region texture

        /// <summary>
        /// 类别：Texture2D
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// flowertex01
            /// </summary>
            public const string flowertex01_png = "readstepopenflower.seg/texture/flowertex01.png";
            /// <summary>
            /// flowertex02
            /// </summary>
            public const string flowertex02_png = "readstepopenflower.seg/texture/flowertex02.png";
            /// <summary>
            /// flowertex03
            /// </summary>
            public const string flowertex03_png = "readstepopenflower.seg/texture/flowertex03.png";
            /// <summary>
            /// flowertex04
            /// </summary>
            public const string flowertex04_png = "readstepopenflower.seg/texture/flowertex04.png";
            /// <summary>
            /// flowertex05
            /// </summary>
            public const string flowertex05_png = "readstepopenflower.seg/texture/flowertex05.png";
            /// <summary>
            /// 全部 texture 资源的相对路径列表
            /// </summary>
            public static readonly string[] all = new string[]
            {
                readstepopenflower_seg.texture.flowertex01_png,
                readstepopenflower_seg.texture.flowertex02_png,
                readstepopenflower_seg.texture.flowertex03_png,
                readstepopenflower_seg.texture.flowertex04_png,
                readstepopenflower_seg.texture.flowertex05_png,
            };
        }
        #endregion

        #region audio

        /// <summary>
        /// 类别：audio
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// 类别：AudioClip
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// sfxcgxzty124
                /// </summary>
                public const string sfxcgxzty124_ogg = "readstepopenflower.seg/audio/sound/sfxcgxzty124.ogg";
                /// <summary>
                /// sfxcgxzty125
                /// </summary>
                public const string sfxcgxzty125_ogg = "readstepopenflower.seg/audio/sound/sfxcgxzty125.ogg";
                /// <summary>
                /// sfxcgxzty126
                /// </summary>
                public const string sfxcgxzty126_ogg = "readstepopenflower.seg/audio/sound/sfxcgxzty126.ogg";
                /// <summary>
                /// sfxcgxzty127
                /// </summary>
                public const string sfxcgxzty127_ogg = "readstepopenflower.seg/audio/sound/sfxcgxzty127.ogg";
                /// <summary>
                /// sfxcgxzty128
                /// </summary>
                public const string sfxcgxzty128_ogg = "readstepopenflower.seg/audio/sound/sfxcgxzty128.ogg";
                /// <summary>
                /// sfxcgxzty129
                /// </summary>
                public const string sfxcgxzty129_ogg = "readstepopenflower.seg/audio/sound/sfxcgxzty129.ogg";
                /// <summary>
                /// sfxcgxzty130
                /// </summary>
                public const string sfxcgxzty130_ogg = "readstepopenflower.seg/audio/sound/sfxcgxzty130.ogg";
                /// <summary>
                /// sfxcgxzty131
                /// </summary>
                public const string sfxcgxzty131_ogg = "readstepopenflower.seg/audio/sound/sfxcgxzty131.ogg";
                /// <summary>
                /// sfxcgxzty132
                /// </summary>
                public const string sfxcgxzty132_ogg = "readstepopenflower.seg/audio/sound/sfxcgxzty132.ogg";
                /// <summary>
                /// sfxcgxzty133
                /// </summary>
                public const string sfxcgxzty133_ogg = "readstepopenflower.seg/audio/sound/sfxcgxzty133.ogg";
                /// <summary>
                /// sfxcgxzty134
                /// </summary>
                public const string sfxcgxzty134_ogg = "readstepopenflower.seg/audio/sound/sfxcgxzty134.ogg";
                /// <summary>
                /// sfxcgxzty135
                /// </summary>
                public const string sfxcgxzty135_ogg = "readstepopenflower.seg/audio/sound/sfxcgxzty135.ogg";
                /// <summary>
                /// sfxcgxzty136
                /// </summary>
                public const string sfxcgxzty136_ogg = "readstepopenflower.seg/audio/sound/sfxcgxzty136.ogg";
                /// <summary>
                /// sfxcgxzty137
                /// </summary>
                public const string sfxcgxzty137_ogg = "readstepopenflower.seg/audio/sound/sfxcgxzty137.ogg";
                /// <summary>
                /// 全部 sound 资源的相对路径列表
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    readstepopenflower_seg.audio.sound.sfxcgxzty124_ogg,
                    readstepopenflower_seg.audio.sound.sfxcgxzty125_ogg,
                    readstepopenflower_seg.audio.sound.sfxcgxzty126_ogg,
                    readstepopenflower_seg.audio.sound.sfxcgxzty127_ogg,
                    readstepopenflower_seg.audio.sound.sfxcgxzty128_ogg,
                    readstepopenflower_seg.audio.sound.sfxcgxzty129_ogg,
                    readstepopenflower_seg.audio.sound.sfxcgxzty130_ogg,
                    readstepopenflower_seg.audio.sound.sfxcgxzty131_ogg,
                    readstepopenflower_seg.audio.sound.sfxcgxzty132_ogg,
                    readstepopenflower_seg.audio.sound.sfxcgxzty133_ogg,
                    readstepopenflower_seg.audio.sound.sfxcgxzty134_ogg,
                    readstepopenflower_seg.audio.sound.sfxcgxzty135_ogg,
                    readstepopenflower_seg.audio.sound.sfxcgxzty136_ogg,
                    readstepopenflower_seg.audio.sound.sfxcgxzty137_ogg,
                };
            }
            /// <summary>
            /// 类别：AudioClip
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// vxzty1001
                /// </summary>
                public const string vxzty1001_ogg = "readstepopenflower.seg/audio/voice/vxzty1001.ogg";
                /// <summary>
                /// vxzty1002
                /// </summary>
                public const string vxzty1002_ogg = "readstepopenflower.seg/audio/voice/vxzty1002.ogg";
                /// <summary>
                /// 全部 voice 资源的相对路径列表
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    readstepopenflower_seg.audio.voice.vxzty1001_ogg,
                    readstepopenflower_seg.audio.voice.vxzty1002_ogg,
                };
            }
        }
        #endregion

        #region prefab

        /// <summary>
        /// 类别：GameObject
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// openflower
            /// </summary>
            public const string openflower_prefab = "readstepopenflower.seg/prefab/openflower.prefab";
        }
        #endregion
    }
}
