namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep
{
    /// <summary>
    /// Paths for the puzzle step, under "learnsteppuzzle.seg". The summaries give segment totals: 1
    /// prefab, 5 audio files (2 sounds and 3 voice lines) and 24 images. The single window prefab
    /// has no "all" array. ui.all lists four shapes (circle, cloud, house, square), each in three
    /// numbered fills followed by three numbered outlines, 6 per shape, 4 × 6 = 24. The order is
    /// alphabetical by name. Code that pairs a fill with its outline by array position depends on
    /// that order. For example, circle2 sits at index 1 and circleoutline2 at index 4, three apart
    /// within each shape block.
    /// </summary>
    public static class learnsteppuzzle_seg
    {
        /// <summary>
        /// 程序控制的资源<br/>
        /// [prefab] &#160;&#160;共1个<br/>
        /// [audio] &#160;&#160;&#160;&#160;共5个<br/>
        /// [ui] &#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;共24个
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string ui_wnd_learnsteppuzzle_prefab = "learnsteppuzzle.seg/prefab/ui_wnd_learnsteppuzzle.prefab";
        }

        /// <summary>
        /// 程序控制的资源<br/>
        /// [prefab] &#160;&#160;共1个<br/>
        /// [audio] &#160;&#160;&#160;&#160;共5个<br/>
        /// [ui] &#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;共24个
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// 音效<br/>
            /// [audio] 2个
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue006_ogg = "learnsteppuzzle.seg/audio/sound/sfxxzxue006.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string sfxxzxue007_ogg = "learnsteppuzzle.seg/audio/sound/sfxxzxue007.ogg";
                
                /// <summary>
                /// 全部 [audio] 2个
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxxzxue006_ogg,
                    sfxxzxue007_ogg,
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
                public const string vxzty1302_ogg = "learnsteppuzzle.seg/audio/voice/vxzty1302.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzty1303_ogg = "learnsteppuzzle.seg/audio/voice/vxzty1303.ogg";

                /// <summary>
                /// [audio] 1个
                /// </summary>
                public const string vxzty1304_ogg = "learnsteppuzzle.seg/audio/voice/vxzty1304.ogg";
                
                /// <summary>
                /// 全部 [audio] 3个
                /// </summary>
                public static readonly string[] all = new string[] {
                    vxzty1302_ogg,
                    vxzty1303_ogg,
                    vxzty1304_ogg,
                };
            }
        }
        /// <summary>
        /// ui<br/>
        /// [ui] 24个
        /// </summary>
        public static class ui
        {
            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string circle1_png = "learnsteppuzzle.seg/ui/circle1.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string circle2_png = "learnsteppuzzle.seg/ui/circle2.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string circle3_png = "learnsteppuzzle.seg/ui/circle3.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string circleoutline1_png = "learnsteppuzzle.seg/ui/circleoutline1.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string circleoutline2_png = "learnsteppuzzle.seg/ui/circleoutline2.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string circleoutline3_png = "learnsteppuzzle.seg/ui/circleoutline3.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string cloud1_png = "learnsteppuzzle.seg/ui/cloud1.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string cloud2_png = "learnsteppuzzle.seg/ui/cloud2.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string cloud3_png = "learnsteppuzzle.seg/ui/cloud3.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string cloudoutline1_png = "learnsteppuzzle.seg/ui/cloudoutline1.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string cloudoutline2_png = "learnsteppuzzle.seg/ui/cloudoutline2.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string cloudoutline3_png = "learnsteppuzzle.seg/ui/cloudoutline3.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string house1_png = "learnsteppuzzle.seg/ui/house1.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string house2_png = "learnsteppuzzle.seg/ui/house2.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string house3_png = "learnsteppuzzle.seg/ui/house3.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string houseoutline1_png = "learnsteppuzzle.seg/ui/houseoutline1.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string houseoutline2_png = "learnsteppuzzle.seg/ui/houseoutline2.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string houseoutline3_png = "learnsteppuzzle.seg/ui/houseoutline3.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string square1_png = "learnsteppuzzle.seg/ui/square1.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string square2_png = "learnsteppuzzle.seg/ui/square2.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string square3_png = "learnsteppuzzle.seg/ui/square3.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string squareoutline1_png = "learnsteppuzzle.seg/ui/squareoutline1.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string squareoutline2_png = "learnsteppuzzle.seg/ui/squareoutline2.png";

            /// <summary>
            /// [ui] 1个
            /// </summary>
            public const string squareoutline3_png = "learnsteppuzzle.seg/ui/squareoutline3.png";
            
            /// <summary>
            /// 全部 [ui] 24个
            /// </summary>
            public static readonly string[] all = new string[] {
                circle1_png,
                circle2_png,
                circle3_png,
                circleoutline1_png,
                circleoutline2_png,
                circleoutline3_png,
                cloud1_png,
                cloud2_png,
                cloud3_png,
                cloudoutline1_png,
                cloudoutline2_png,
                cloudoutline3_png,
                house1_png,
                house2_png,
                house3_png,
                houseoutline1_png,
                houseoutline2_png,
                houseoutline3_png,
                square1_png,
                square2_png,
                square3_png,
                squareoutline1_png,
                squareoutline2_png,
                squareoutline3_png,
            };
        }
    }
}
