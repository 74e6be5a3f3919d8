namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep
{
    /// <summary>
    /// Paths for the card dragging step, under the folder "learnstepdragcard.seg". The class
    /// summaries give segment totals: 8 prefabs and 5 sounds. These match prefab.all and
    /// audio.sound.all exactly, because neither group has nested classes. Sound numbers jump from
    /// 032 to 153 and 155; the lists hold only what is declared. The card prefabs share names with
    /// those in the freeze card step, but the paths differ by segment folder. They are separate
    /// assets and must not be swapped.
    /// </summary>
    public static class learnstepdragcard_seg
    {
        /// <summary>
        /// 程序控制的资源<br/>
        /// [prefab] &#160;&#160;共8个<br/>
        /// [audio] &#160;&#160;&#160;&#160;共5个
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string ball_prefab = "learnstepdragcard.seg/prefab/ball.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string dragcard_prefab = "learnstepdragcard.seg/prefab/dragcard.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string imagecard_prefab = "learnstepdragcard.seg/prefab/imagecard.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string ladybird_prefab = "learnstepdragcard.seg/prefab/ladybird.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string plane_prefab = "learnstepdragcard.seg/prefab/plane.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string sentencecard_prefab = "learnstepdragcard.seg/prefab/sentencecard.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string termcard_prefab = "learnstepdragcard.seg/prefab/termcard.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string wordcard_prefab = "learnstepdragcard.seg/prefab/wordcard.prefab";
            
            /// <summary>
            /// 全部 [prefab] 8个
            /// </summary>
            public static readonly string[] all = new string[] {
                ball_prefab,
                dragcard_prefab,
                imagecard_prefab,
                ladybird_prefab,
                plane_prefab,
                sentencecard_prefab,
                termcard_prefab,
                wordcard_prefab,
            };
        }

        /// <summary>
        /// 程序控制的资源<br/>
        /// [prefab] &#160;&#160;共8个<br/>
        /// [audio] &#160;&#160;&#160;&#160;共5个
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// 音效<br/>
            /// [audio] 5个
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzty030_ogg = "learnstepdragcard.seg/audio/sound/sfxcgxzty030.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzty031_ogg = "learnstepdragcard.seg/audio/sound/sfxcgxzty031.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzty032_ogg = "learnstepdragcard.seg/audio/sound/sfxcgxzty032.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzty153_ogg = "learnstepdragcard.seg/audio/sound/sfxcgxzty153.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzty155_ogg = "learnstepdragcard.seg/audio/sound/sfxcgxzty155.ogg";
                
                /// <summary>
                /// 全部 [audio] 5个
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxcgxzty030_ogg,
                    sfxcgxzty031_ogg,
                    sfxcgxzty032_ogg,
                    sfxcgxzty153_ogg,
                    sfxcgxzty155_ogg,
                };
            }
        }
    }
}
