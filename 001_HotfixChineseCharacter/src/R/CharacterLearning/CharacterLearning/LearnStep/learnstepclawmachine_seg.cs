namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep
{
    public static class learnstepclawmachine_seg
    {
        /// <summary>
        /// 程序控制的资源<br/>
        /// [prefab] &#160;&#160;共10个<br/>
        /// [audio] &#160;&#160;&#160;&#160;共18个
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string learnstepclawmachine_asset = "learnstepclawmachine.seg/prefab/learnstepclawmachine.asset";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string learnstepclawmachine_prefab = "learnstepclawmachine.seg/prefab/learnstepclawmachine.prefab";
            
            /// <summary>
            /// 全部 [prefab] 2个
            /// </summary>
            public static readonly string[] all = new string[] {
                learnstepclawmachine_asset,
                learnstepclawmachine_prefab,
            };

            /// <summary>
            /// 气球<br/>
            /// [prefab] 4个
            /// </summary>
            public static class balloon
            {
                /// <summary>
                /// 蓝色气球<br/>
                /// [prefab] 1个
                /// </summary>
                public const string blueballoon_asset = "learnstepclawmachine.seg/prefab/balloon/blueballoon.asset";

                /// <summary>
                /// 蓝色气球<br/>
                /// [prefab] 1个
                /// </summary>
                public const string blueballoon_prefab = "learnstepclawmachine.seg/prefab/balloon/blueballoon.prefab";

                /// <summary>
                /// 绿色气球<br/>
                /// [prefab] 1个
                /// </summary>
                public const string greenballoon_asset = "learnstepclawmachine.seg/prefab/balloon/greenballoon.asset";

                /// <summary>
                /// 绿色气球<br/>
                /// [prefab] 1个
                /// </summary>
                public const string greenballoon_prefab = "learnstepclawmachine.seg/prefab/balloon/greenballoon.prefab";
                
                /// <summary>
                /// 全部 [prefab] 4个
                /// </summary>
                public static readonly string[] all = new string[] {
                    blueballoon_asset,
                    blueballoon_prefab,
                    greenballoon_asset,
                    greenballoon_prefab,
                };
            }

            /// <summary>
            /// 玩具<br/>
            /// [prefab] 4个
            /// </summary>
            public static class toy
            {
                /// <summary>
                /// 玩具小熊<br/>
                /// [prefab] 1个
                /// </summary>
                public const string bear_prefab = "learnstepclawmachine.seg/prefab/toy/bear.prefab";

                /// <summary>
                /// 玩具小恐龙<br/>
                /// [prefab] 1个
                /// </summary>
                public const string dinosaur_prefab = "learnstepclawmachine.seg/prefab/toy/dinosaur.prefab";

                /// <summary>
                /// 玩具小狐狸<br/>
                /// [prefab] 1个
                /// </summary>
                public const string fox_prefab = "learnstepclawmachine.seg/prefab/toy/fox.prefab";

                /// <summary>
                /// 玩具小兔子<br/>
                /// [prefab] 1个
                /// </summary>
                public const string rabbit_prefab = "learnstepclawmachine.seg/prefab/toy/rabbit.prefab";
                
                /// <summary>
                /// 全部 [prefab] 4个
                /// </summary>
                public static readonly string[] all = new string[] {
                    bear_prefab,
                    dinosaur_prefab,
                    fox_prefab,
                    rabbit_prefab,
                };
            }
        }

        /// <summary>
        /// 程序控制的资源<br/>
        /// [prefab] &#160;&#160;共10个<br/>
        /// [audio] &#160;&#160;&#160;&#160;共18个
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// 音效<br/>
            /// [audio] 12个
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue041_ogg = "learnstepclawmachine.seg/audio/sound/sfxxzxue041.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue042_ogg = "learnstepclawmachine.seg/audio/sound/sfxxzxue042.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue043_ogg = "learnstepclawmachine.seg/audio/sound/sfxxzxue043.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue044_ogg = "learnstepclawmachine.seg/audio/sound/sfxxzxue044.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue045_ogg = "learnstepclawmachine.seg/audio/sound/sfxxzxue045.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue046_ogg = "learnstepclawmachine.seg/audio/sound/sfxxzxue046.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue047_ogg = "learnstepclawmachine.seg/audio/sound/sfxxzxue047.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue048_ogg = "learnstepclawmachine.seg/audio/sound/sfxxzxue048.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue049_ogg = "learnstepclawmachine.seg/audio/sound/sfxxzxue049.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue050_ogg = "learnstepclawmachine.seg/audio/sound/sfxxzxue050.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue051_ogg = "learnstepclawmachine.seg/audio/sound/sfxxzxue051.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue052_ogg = "learnstepclawmachine.seg/audio/sound/sfxxzxue052.ogg";
                
                /// <summary>
                /// 全部 [audio] 12个
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxxzxue041_ogg,
                    sfxxzxue042_ogg,
                    sfxxzxue043_ogg,
                    sfxxzxue044_ogg,
                    sfxxzxue045_ogg,
                    sfxxzxue046_ogg,
                    sfxxzxue047_ogg,
                    sfxxzxue048_ogg,
                    sfxxzxue049_ogg,
                    sfxxzxue050_ogg,
                    sfxxzxue051_ogg,
                    sfxxzxue052_ogg,
                };
            }

            /// <summary>
            /// 语音<br/>
            /// [audio] 6个
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzty2101_ogg = "learnstepclawmachine.seg/audio/voice/vxzty2101.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzty2102_ogg = "learnstepclawmachine.seg/audio/voice/vxzty2102.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzty2103_ogg = "learnstepclawmachine.seg/audio/voice/vxzty2103.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzty2104_ogg = "learnstepclawmachine.seg/audio/voice/vxzty2104.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzty2105_ogg = "learnstepclawmachine.seg/audio/voice/vxzty2105.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzty2106_ogg = "learnstepclawmachine.seg/audio/voice/vxzty2106.ogg";
                
                /// <summary>
                /// 全部 [audio] 6个
                /// </summary>
                public static readonly string[] all = new string[] {
                    vxzty2101_ogg,
                    vxzty2102_ogg,
                    vxzty2103_ogg,
                    vxzty2104_ogg,
                    vxzty2105_ogg,
                    vxzty2106_ogg,
                };
            }
        }
    }
}
