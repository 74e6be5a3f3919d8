namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// 步骤语素学习榨汁机 的资源引用关系。
    /// </summary>
    public static class readstepmakejuice_seg
    {
        #region material

        /// <summary>
        /// 类别：Material
        /// </summary>
        public static class material
        {
            /// <summary>
            /// juicemat02
            /// </summary>
            public const string juicemat02_mat = "readstepmakejuice.seg/material/juicemat02.mat";
            /// <summary>
            /// juicemat03
            /// </summary>
            public const string juicemat03_mat = "readstepmakejuice.seg/material/juicemat03.mat";
            /// <summary>
            /// juicemat04
            /// </summary>
            public const string juicemat04_mat = "readstepmakejuice.seg/material/juicemat04.mat";
            /// <summary>
            /// 全部 material 资源的相对路径列表
            /// </summary>
            public static readonly string[] all = new string[]
            {
                readstepmakejuice_seg.material.juicemat02_mat,
                readstepmakejuice_seg.material.juicemat03_mat,
                readstepmakejuice_seg.material.juicemat04_mat,
            };
        }
        #endregion

        #region prefab

        /// <summary>
        /// 类别：GameObject
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// juicer
            /// </summary>
            public const string juicer_prefab = "readstepmakejuice.seg/prefab/juicer.prefab";
            /// <summary>
            /// makejuice
            /// </summary>
            public const string makejuice_prefab = "readstepmakejuice.seg/prefab/makejuice.prefab";
            /// <summary>
            /// 全部 prefab 资源的相对路径列表
            /// </summary>
            public static readonly string[] all = new string[]
            {
                readstepmakejuice_seg.prefab.juicer_prefab,
                readstepmakejuice_seg.prefab.makejuice_prefab,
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
                /// sfxcgxzty108
                /// </summary>
                public const string sfxcgxzty108_ogg = "readstepmakejuice.seg/audio/sound/sfxcgxzty108.ogg";
                /// <summary>
                /// sfxcgxzty109
                /// </summary>
                public const string sfxcgxzty109_ogg = "readstepmakejuice.seg/audio/sound/sfxcgxzty109.ogg";
                /// <summary>
                /// sfxcgxzty110
                /// </summary>
                public const string sfxcgxzty110_ogg = "readstepmakejuice.seg/audio/sound/sfxcgxzty110.ogg";
                /// <summary>
                /// sfxcgxzty111
                /// </summary>
                public const string sfxcgxzty111_ogg = "readstepmakejuice.seg/audio/sound/sfxcgxzty111.ogg";
                /// <summary>
                /// sfxcgxzty112
                /// </summary>
                public const string sfxcgxzty112_ogg = "readstepmakejuice.seg/audio/sound/sfxcgxzty112.ogg";
                /// <summary>
                /// sfxcgxzty154
                /// </summary>
                public const string sfxcgxzty154_ogg = "readstepmakejuice.seg/audio/sound/sfxcgxzty154.ogg";
                /// <summary>
                /// sfxcgxzty155
                /// </summary>
                public const string sfxcgxzty155_ogg = "readstepmakejuice.seg/audio/sound/sfxcgxzty155.ogg";
                /// <summary>
                /// 全部 sound 资源的相对路径列表
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    readstepmakejuice_seg.audio.sound.sfxcgxzty108_ogg,
                    readstepmakejuice_seg.audio.sound.sfxcgxzty109_ogg,
                    readstepmakejuice_seg.audio.sound.sfxcgxzty110_ogg,
                    readstepmakejuice_seg.audio.sound.sfxcgxzty111_ogg,
                    readstepmakejuice_seg.audio.sound.sfxcgxzty112_ogg,
                    readstepmakejuice_seg.audio.sound.sfxcgxzty154_ogg,
                    readstepmakejuice_seg.audio.sound.sfxcgxzty155_ogg,
                };
            }
            /// <summary>
            /// 类别：AudioClip
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// vxzty0901
                /// </summary>
                public const string vxzty0901_ogg = "readstepmakejuice.seg/audio/voice/vxzty0901.ogg";
            }
        }
        #endregion
    }
}
