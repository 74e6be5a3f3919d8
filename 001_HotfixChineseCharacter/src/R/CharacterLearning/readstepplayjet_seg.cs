namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// 步骤语素学习玩喷气机 的资源引用关系。
    /// </summary>
    public static class readstepplayjet_seg
    {
        #region texture

        /// <summary>
        /// 类别：Texture2D
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// batteryemptyelectricitytex
            /// </summary>
            public const string batteryemptyelectricitytex_png = "readstepplayjet.seg/texture/batteryemptyelectricitytex.png";
            /// <summary>
            /// batteryfullelectricitytex
            /// </summary>
            public const string batteryfullelectricitytex_png = "readstepplayjet.seg/texture/batteryfullelectricitytex.png";
            /// <summary>
            /// 全部 texture 资源的相对路径列表
            /// </summary>
            public static readonly string[] all = new string[]
            {
                readstepplayjet_seg.texture.batteryemptyelectricitytex_png,
                readstepplayjet_seg.texture.batteryfullelectricitytex_png,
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
                /// sfxcgxzty113
                /// </summary>
                public const string sfxcgxzty113_ogg = "readstepplayjet.seg/audio/sound/sfxcgxzty113.ogg";
                /// <summary>
                /// sfxcgxzty114
                /// </summary>
                public const string sfxcgxzty114_ogg = "readstepplayjet.seg/audio/sound/sfxcgxzty114.ogg";
                /// <summary>
                /// sfxcgxzty115
                /// </summary>
                public const string sfxcgxzty115_ogg = "readstepplayjet.seg/audio/sound/sfxcgxzty115.ogg";
                /// <summary>
                /// sfxcgxzty116
                /// </summary>
                public const string sfxcgxzty116_ogg = "readstepplayjet.seg/audio/sound/sfxcgxzty116.ogg";
                /// <summary>
                /// sfxcgxzty117
                /// </summary>
                public const string sfxcgxzty117_ogg = "readstepplayjet.seg/audio/sound/sfxcgxzty117.ogg";
                /// <summary>
                /// sfxcgxzty118
                /// </summary>
                public const string sfxcgxzty118_ogg = "readstepplayjet.seg/audio/sound/sfxcgxzty118.ogg";
                /// <summary>
                /// sfxcgxzty119
                /// </summary>
                public const string sfxcgxzty119_ogg = "readstepplayjet.seg/audio/sound/sfxcgxzty119.ogg";
                /// <summary>
                /// sfxcgxzty120
                /// </summary>
                public const string sfxcgxzty120_ogg = "readstepplayjet.seg/audio/sound/sfxcgxzty120.ogg";
                /// <summary>
                /// sfxcgxzty121
                /// </summary>
                public const string sfxcgxzty121_ogg = "readstepplayjet.seg/audio/sound/sfxcgxzty121.ogg";
                /// <summary>
                /// sfxcgxzty122
                /// </summary>
                public const string sfxcgxzty122_ogg = "readstepplayjet.seg/audio/sound/sfxcgxzty122.ogg";
                /// <summary>
                /// sfxcgxzty123
                /// </summary>
                public const string sfxcgxzty123_ogg = "readstepplayjet.seg/audio/sound/sfxcgxzty123.ogg";
                /// <summary>
                /// sfxcgxzty150
                /// </summary>
                public const string sfxcgxzty150_ogg = "readstepplayjet.seg/audio/sound/sfxcgxzty150.ogg";
                /// <summary>
                /// sfxcgxzty153
                /// </summary>
                public const string sfxcgxzty153_ogg = "readstepplayjet.seg/audio/sound/sfxcgxzty153.ogg";
                /// <summary>
                /// 全部 sound 资源的相对路径列表
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    readstepplayjet_seg.audio.sound.sfxcgxzty113_ogg,
                    readstepplayjet_seg.audio.sound.sfxcgxzty114_ogg,
                    readstepplayjet_seg.audio.sound.sfxcgxzty115_ogg,
                    readstepplayjet_seg.audio.sound.sfxcgxzty116_ogg,
                    readstepplayjet_seg.audio.sound.sfxcgxzty117_ogg,
                    readstepplayjet_seg.audio.sound.sfxcgxzty118_ogg,
                    readstepplayjet_seg.audio.sound.sfxcgxzty119_ogg,
                    readstepplayjet_seg.audio.sound.sfxcgxzty120_ogg,
                    readstepplayjet_seg.audio.sound.sfxcgxzty121_ogg,
                    readstepplayjet_seg.audio.sound.sfxcgxzty122_ogg,
                    readstepplayjet_seg.audio.sound.sfxcgxzty123_ogg,
                    readstepplayjet_seg.audio.sound.sfxcgxzty150_ogg,
                    readstepplayjet_seg.audio.sound.sfxcgxzty153_ogg,
                };
            }
            /// <summary>
            /// 类别：AudioClip
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// vxzty0801
                /// </summary>
                public const string vxzty0801_ogg = "readstepplayjet.seg/audio/voice/vxzty0801.ogg";
                /// <summary>
                /// vxzty0802
                /// </summary>
                public const string vxzty0802_ogg = "readstepplayjet.seg/audio/voice/vxzty0802.ogg";
                /// <summary>
                /// 全部 voice 资源的相对路径列表
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    readstepplayjet_seg.audio.voice.vxzty0801_ogg,
                    readstepplayjet_seg.audio.voice.vxzty0802_ogg,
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
            /// playjet
            /// </summary>
            public const string playjet_prefab = "readstepplayjet.seg/prefab/playjet.prefab";
        }
        #endregion
    }
}
