/*
 * Maps each asset of the writestep_makecake segment to its path string, grouped in nested static
 * classes that follow the folder layout: prefab, texture, ui, and audio with sound and voice under
 * it. Each leaf category gives one const per file, for picking a single asset by name, and an all
 * array listing the same paths in the same order, for code that walks a whole category. Nothing
 * here opens or checks files, so each string is only as correct as the folder it names.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep
{
    /// <summary>
    /// The class name turns the folder's '.' into '_' because a dot cannot appear inside a C#
    /// identifier, while every path below begins with the folder name as written,
    /// "writestep_makecake.seg/".
    /// </summary>
    public static class writestep_makecake_seg
    {
        public static class prefab
        {
            /// <summary>
            /// Const values are copied into every calling assembly at compile time, so a changed
            /// path reaches a caller only after that caller is rebuilt.
            /// </summary>
            public const string makecakemgr_prefab = "writestep_makecake.seg/prefab/makecakemgr.prefab";
            public const string s_feifei_prefab = "writestep_makecake.seg/prefab/s_feifei.prefab";
            public const string s_taiyi_prefab = "writestep_makecake.seg/prefab/s_taiyi.prefab";
            public const string ui_wnd_cakedotline_prefab = "writestep_makecake.seg/prefab/ui_wnd_cakedotline.prefab";
            public const string w_makecake_prefab = "writestep_makecake.seg/prefab/w_makecake.prefab";
            /// <summary>
            /// all repeats the literals instead of referencing the constants above, so adding,
            /// renaming or removing a file means editing both the constant and this list; it holds
            /// 5 paths in declaration order, and readonly fixes only the reference, so every caller
            /// shares this one array and its elements.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "writestep_makecake.seg/prefab/makecakemgr.prefab",
                "writestep_makecake.seg/prefab/s_feifei.prefab",
                "writestep_makecake.seg/prefab/s_taiyi.prefab",
                "writestep_makecake.seg/prefab/ui_wnd_cakedotline.prefab",
                "writestep_makecake.seg/prefab/w_makecake.prefab",
            };
        }

        /// <summary>
        /// Six texture paths; the first five share the prefix 3eff_lizi58 and differ only in the
        /// suffix after the hyphen.
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// Each identifier follows the file name with '-' and '.' turned into '_', plus a
            /// leading '_' when the name starts with a digit, which a C# identifier cannot do:
            /// "3eff_lizi58-y1.png" gives _3eff_lizi58_y1_png.
            /// </summary>
            public const string _3eff_lizi58_y_png = "writestep_makecake.seg/texture/3eff_lizi58-y.png";
            public const string _3eff_lizi58_y1_png = "writestep_makecake.seg/texture/3eff_lizi58-y1.png";
            public const string _3eff_lizi58_y3_png = "writestep_makecake.seg/texture/3eff_lizi58-y3.png";
            public const string _3eff_lizi58_y4_png = "writestep_makecake.seg/texture/3eff_lizi58-y4.png";
            public const string _3eff_lizi58_y5_png = "writestep_makecake.seg/texture/3eff_lizi58-y5.png";
            public const string bookpage_png = "writestep_makecake.seg/texture/bookpage.png";
            /// <summary>
            /// 6 entries in constant order: the five 3eff_lizi58 files first, bookpage.png last.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "writestep_makecake.seg/texture/3eff_lizi58-y.png",
                "writestep_makecake.seg/texture/3eff_lizi58-y1.png",
                "writestep_makecake.seg/texture/3eff_lizi58-y3.png",
                "writestep_makecake.seg/texture/3eff_lizi58-y4.png",
                "writestep_makecake.seg/texture/3eff_lizi58-y5.png",
                "writestep_makecake.seg/texture/bookpage.png",
            };
        }

        /// <summary>
        /// Five UI image paths: start.png, end.png and three linefloor images numbered 1 to 3.
        /// </summary>
        public static class ui
        {
            public const string end_png = "writestep_makecake.seg/ui/end.png";
            public const string linefloor1_png = "writestep_makecake.seg/ui/linefloor1.png";
            public const string linefloor2_png = "writestep_makecake.seg/ui/linefloor2.png";
            public const string linefloor3_png = "writestep_makecake.seg/ui/linefloor3.png";
            public const string start_png = "writestep_makecake.seg/ui/start.png";
            /// <summary>
            /// The array is in alphabetical order, so end.png is index 0 and start.png is index 4;
            /// code should match entries by value rather than assume start comes first.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "writestep_makecake.seg/ui/end.png",
                "writestep_makecake.seg/ui/linefloor1.png",
                "writestep_makecake.seg/ui/linefloor2.png",
                "writestep_makecake.seg/ui/linefloor3.png",
                "writestep_makecake.seg/ui/start.png",
            };
        }

        /// <summary>
        /// audio has no paths of its own and no all array; its files live in the nested sound and
        /// voice classes, so code covering all audio must read both arrays.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// 18 sound-effect paths whose numbers are not contiguous; constants and all both
            /// follow ascending number order.
            /// </summary>
            public static class sound
            {
                public const string sfxcgxzty037_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty037.ogg";
                public const string sfxcgxzty038_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty038.ogg";
                public const string sfxcgxzty090_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty090.ogg";
                public const string sfxcgxzty091_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty091.ogg";
                public const string sfxcgxzty092_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty092.ogg";
                public const string sfxcgxzty093_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty093.ogg";
                public const string sfxcgxzty094_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty094.ogg";
                public const string sfxcgxzty095_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty095.ogg";
                public const string sfxcgxzty096_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty096.ogg";
                public const string sfxcgxzty097_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty097.ogg";
                public const string sfxcgxzty098_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty098.ogg";
                public const string sfxcgxzty108_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty108.ogg";
                public const string sfxcgxzty109_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty109.ogg";
                public const string sfxcgxzty110_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty110.ogg";
                public const string sfxcgxzty111_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty111.ogg";
                public const string sfxcgxzty112_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty112.ogg";
                public const string sfxcgxzty113_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty113.ogg";
                public const string sfxcgxzty114_ogg = "writestep_makecake.seg/audio/sound/sfxcgxzty114.ogg";
                /// <summary>
                /// Index 0 is the 037 file and index 17 the 114 file; a caller that indexes by
                /// position depends on this exact order.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "writestep_makecake.seg/audio/sound/sfxcgxzty037.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty038.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty090.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty091.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty092.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty093.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty094.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty095.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty096.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty097.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty098.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty108.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty109.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty110.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty111.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty112.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty113.ogg",
                    "writestep_makecake.seg/audio/sound/sfxcgxzty114.ogg",
                };
            }

            /// <summary>
            /// Eight voice clips numbered 0401 to 0408 with no gaps, so clip n (1-based) is vxzty04
            /// followed by n as two digits: n = 3 gives vxzty0403.
            /// </summary>
            public static class voice
            {
                public const string vxzty0401_ogg = "writestep_makecake.seg/audio/voice/vxzty0401.ogg";
                public const string vxzty0402_ogg = "writestep_makecake.seg/audio/voice/vxzty0402.ogg";
                public const string vxzty0403_ogg = "writestep_makecake.seg/audio/voice/vxzty0403.ogg";
                public const string vxzty0404_ogg = "writestep_makecake.seg/audio/voice/vxzty0404.ogg";
                public const string vxzty0405_ogg = "writestep_makecake.seg/audio/voice/vxzty0405.ogg";
                public const string vxzty0406_ogg = "writestep_makecake.seg/audio/voice/vxzty0406.ogg";
                public const string vxzty0407_ogg = "writestep_makecake.seg/audio/voice/vxzty0407.ogg";
                public const string vxzty0408_ogg = "writestep_makecake.seg/audio/voice/vxzty0408.ogg";
                /// <summary>
                /// all[i] is clip 040(i+1): all[0] is vxzty0401.ogg and all[7] is vxzty0408.ogg.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "writestep_makecake.seg/audio/voice/vxzty0401.ogg",
                    "writestep_makecake.seg/audio/voice/vxzty0402.ogg",
                    "writestep_makecake.seg/audio/voice/vxzty0403.ogg",
                    "writestep_makecake.seg/audio/voice/vxzty0404.ogg",
                    "writestep_makecake.seg/audio/voice/vxzty0405.ogg",
                    "writestep_makecake.seg/audio/voice/vxzty0406.ogg",
                    "writestep_makecake.seg/audio/voice/vxzty0407.ogg",
                    "writestep_makecake.seg/audio/voice/vxzty0408.ogg",
                };
            }
        }
    }
}
