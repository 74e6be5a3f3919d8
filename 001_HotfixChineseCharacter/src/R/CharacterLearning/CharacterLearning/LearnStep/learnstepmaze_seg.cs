namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep
{
    /// <summary>
    /// Paths for the maze step, under "learnstepmaze.seg". The 7 prefabs are the step prefab and
    /// map0 to map5, in that order in prefab.all. Any code that picks a map by index into that
    /// array must skip the first entry. The 10 audio files are 7 sounds and 3 voice lines. The
    /// sound numbers run 031 to 038 without 035, so the sound count and the numbering do not line
    /// up. Index into sound.all, not by file number.
    /// </summary>
    public static class learnstepmaze_seg
    {
        /// <summary>
        /// 程序控制的资源<br/>
        /// [prefab] &#160;&#160;共7个<br/>
        /// [audio] &#160;&#160;&#160;&#160;共10个
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string learnstepmaze_prefab = "learnstepmaze.seg/prefab/learnstepmaze.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string map0_prefab = "learnstepmaze.seg/prefab/map0.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string map1_prefab = "learnstepmaze.seg/prefab/map1.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string map2_prefab = "learnstepmaze.seg/prefab/map2.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string map3_prefab = "learnstepmaze.seg/prefab/map3.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string map4_prefab = "learnstepmaze.seg/prefab/map4.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string map5_prefab = "learnstepmaze.seg/prefab/map5.prefab";
            
            /// <summary>
            /// 全部 [prefab] 7个
            /// </summary>
            public static readonly string[] all = new string[] {
                learnstepmaze_prefab,
                map0_prefab,
                map1_prefab,
                map2_prefab,
                map3_prefab,
                map4_prefab,
                map5_prefab,
            };
        }

        /// <summary>
        /// 程序控制的资源<br/>
        /// [prefab] &#160;&#160;共7个<br/>
        /// [audio] &#160;&#160;&#160;&#160;共10个
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// 音效<br/>
            /// [audio] 7个
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue031_ogg = "learnstepmaze.seg/audio/sound/sfxxzxue031.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue032_ogg = "learnstepmaze.seg/audio/sound/sfxxzxue032.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue033_ogg = "learnstepmaze.seg/audio/sound/sfxxzxue033.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue034_ogg = "learnstepmaze.seg/audio/sound/sfxxzxue034.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue036_ogg = "learnstepmaze.seg/audio/sound/sfxxzxue036.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue037_ogg = "learnstepmaze.seg/audio/sound/sfxxzxue037.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue038_ogg = "learnstepmaze.seg/audio/sound/sfxxzxue038.ogg";
                
                /// <summary>
                /// 全部 [audio] 7个
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxxzxue031_ogg,
                    sfxxzxue032_ogg,
                    sfxxzxue033_ogg,
                    sfxxzxue034_ogg,
                    sfxxzxue036_ogg,
                    sfxxzxue037_ogg,
                    sfxxzxue038_ogg,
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
                public const string vxzty1401_ogg = "learnstepmaze.seg/audio/voice/vxzty1401.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzty1402_ogg = "learnstepmaze.seg/audio/voice/vxzty1402.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzty1403_ogg = "learnstepmaze.seg/audio/voice/vxzty1403.ogg";
                
                /// <summary>
                /// 全部 [audio] 3个
                /// </summary>
                public static readonly string[] all = new string[] {
                    vxzty1401_ogg,
                    vxzty1402_ogg,
                    vxzty1403_ogg,
                };
            }
        }
    }
}
