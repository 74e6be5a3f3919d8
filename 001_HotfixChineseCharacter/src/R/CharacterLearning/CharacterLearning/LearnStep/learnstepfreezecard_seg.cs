namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep
{
    /// <summary>
    /// Paths for the card freezing step, under "learnstepfreezecard.seg". prefab.all holds the 4
    /// card prefabs. The single sound has no "all" array, so a loop over group arrays for
    /// preloading must add it by name.
    /// </summary>
    public static class learnstepfreezecard_seg
    {
        /// <summary>
        /// 程序控制的资源<br/>
        /// [prefab] &#160;&#160;共4个<br/>
        /// [audio] &#160;&#160;&#160;&#160;共1个
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string imagecard_prefab = "learnstepfreezecard.seg/prefab/imagecard.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string sentencecard_prefab = "learnstepfreezecard.seg/prefab/sentencecard.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string termcard_prefab = "learnstepfreezecard.seg/prefab/termcard.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string wordcard_prefab = "learnstepfreezecard.seg/prefab/wordcard.prefab";
            
            /// <summary>
            /// 全部 [prefab] 4个
            /// </summary>
            public static readonly string[] all = new string[] {
                imagecard_prefab,
                sentencecard_prefab,
                termcard_prefab,
                wordcard_prefab,
            };
        }

        /// <summary>
        /// 程序控制的资源<br/>
        /// [prefab] &#160;&#160;共4个<br/>
        /// [audio] &#160;&#160;&#160;&#160;共1个
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// 音效<br/>
            /// [audio] 1个
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxcgxzty033_ogg = "learnstepfreezecard.seg/audio/sound/sfxcgxzty033.ogg";
            }
        }
    }
}
