// WARNING: Do not modify! Generated file.

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep
{
    /// <summary>
    /// Each nested class stands for one subfolder under writestep_assamblytoy.seg/ and holds string
    /// constants with the relative path of each file in it; most also have an all array with the
    /// same paths. Every path begins with the segment folder. A file name that also appears under
    /// another segment class in this namespace (end.png, start.png, bookpage.png, sfxcgxzty090.ogg)
    /// is therefore a different asset, so choose the class by segment, not by file name.
    /// </summary>
    public static class writestep_assamblytoy_seg
    {
        /// <summary>
        /// Paths of the prefabs under prefab/. These are const, so the compiler copies each value
        /// into every place that uses it, and a changed path reaches those callers only once they
        /// are rebuilt.
        /// </summary>
        public static class prefab
        {
            /// writestep_assamblytoy.seg/prefab/s_mangzhong.prefab
            public const string s_mangzhong_prefab = "writestep_assamblytoy.seg/prefab/s_mangzhong.prefab";
            /// writestep_assamblytoy.seg/prefab/ui_wnd_assamblytoy.prefab
            public const string ui_wnd_assamblytoy_prefab = "writestep_assamblytoy.seg/prefab/ui_wnd_assamblytoy.prefab";
            /// writestep_assamblytoy.seg/prefab/w_assamblytoy.prefab
            public const string w_assamblytoy_prefab = "writestep_assamblytoy.seg/prefab/w_assamblytoy.prefab";
            /// <summary>
            /// The three prefab paths again, in the same order, written as literals rather than as
            /// references to the constants above. An entry and its constant agree only while both
            /// literals stay identical. readonly fixes which array the field refers to, but not
            /// what is stored in the array's slots.
            /// </summary>
            public static readonly string[] all = {
                    "writestep_assamblytoy.seg/prefab/s_mangzhong.prefab",
                    "writestep_assamblytoy.seg/prefab/ui_wnd_assamblytoy.prefab",
                    "writestep_assamblytoy.seg/prefab/w_assamblytoy.prefab"};
        }

        /// <summary>
        /// Image paths under ui/. Five images come as a plain file plus a _black file: airplane,
        /// bear, jean, policecar and robot. The last two files have non-ASCII names, so their
        /// constants use separate identifiers that begin with an underscore, and searching for the
        /// file name won't find code that uses them.
        /// </summary>
        public static class ui
        {
            /// writestep_assamblytoy.seg/ui/airplane.png
            public const string airplane_png = "writestep_assamblytoy.seg/ui/airplane.png";
            /// writestep_assamblytoy.seg/ui/airplane_black.png
            public const string airplane_black_png = "writestep_assamblytoy.seg/ui/airplane_black.png";
            /// writestep_assamblytoy.seg/ui/bear.png
            public const string bear_png = "writestep_assamblytoy.seg/ui/bear.png";
            /// writestep_assamblytoy.seg/ui/bear_black.png
            public const string bear_black_png = "writestep_assamblytoy.seg/ui/bear_black.png";
            /// writestep_assamblytoy.seg/ui/end.png
            public const string end_png = "writestep_assamblytoy.seg/ui/end.png";
            /// writestep_assamblytoy.seg/ui/jean.png
            public const string jean_png = "writestep_assamblytoy.seg/ui/jean.png";
            /// writestep_assamblytoy.seg/ui/jean_black.png
            public const string jean_black_png = "writestep_assamblytoy.seg/ui/jean_black.png";
            /// writestep_assamblytoy.seg/ui/policecar.png
            public const string policecar_png = "writestep_assamblytoy.seg/ui/policecar.png";
            /// writestep_assamblytoy.seg/ui/policecar_black.png
            public const string policecar_black_png = "writestep_assamblytoy.seg/ui/policecar_black.png";
            /// writestep_assamblytoy.seg/ui/robot.png
            public const string robot_png = "writestep_assamblytoy.seg/ui/robot.png";
            /// writestep_assamblytoy.seg/ui/robot_black.png
            public const string robot_black_png = "writestep_assamblytoy.seg/ui/robot_black.png";
            /// writestep_assamblytoy.seg/ui/start.png
            public const string start_png = "writestep_assamblytoy.seg/ui/start.png";
            /// writestep_assamblytoy.seg/ui/大底板.png
            public const string _da_di_ban_png = "writestep_assamblytoy.seg/ui/大底板.png";
            /// writestep_assamblytoy.seg/ui/小底板.png
            public const string _xiao_di_ban_png = "writestep_assamblytoy.seg/ui/小底板.png";
            /// <summary>
            /// Fourteen paths in ordinal order of the string, which is why the two non-ASCII names
            /// come last. The plain and _black images do not sit at a fixed stride. Airplane is at
            /// 0 and 1 and bear at 2 and 3, but end.png at 4 pushes jean to 5 and 6, so pairs must
            /// be matched by name, not by index arithmetic.
            /// </summary>
            public static readonly string[] all = {
                    "writestep_assamblytoy.seg/ui/airplane.png",
                    "writestep_assamblytoy.seg/ui/airplane_black.png",
                    "writestep_assamblytoy.seg/ui/bear.png",
                    "writestep_assamblytoy.seg/ui/bear_black.png",
                    "writestep_assamblytoy.seg/ui/end.png",
                    "writestep_assamblytoy.seg/ui/jean.png",
                    "writestep_assamblytoy.seg/ui/jean_black.png",
                    "writestep_assamblytoy.seg/ui/policecar.png",
                    "writestep_assamblytoy.seg/ui/policecar_black.png",
                    "writestep_assamblytoy.seg/ui/robot.png",
                    "writestep_assamblytoy.seg/ui/robot_black.png",
                    "writestep_assamblytoy.seg/ui/start.png",
                    "writestep_assamblytoy.seg/ui/大底板.png",
                    "writestep_assamblytoy.seg/ui/小底板.png"};
        }

        /// <summary>
        /// Audio paths, split into sound and voice classes that mirror the audio/sound/ and
        /// audio/voice/ folders in the paths.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Sound effect paths. The numbers jump from 091 to 099, so a file number can't be
            /// turned into an index or constant by subtraction.
            /// </summary>
            public static class sound
            {
                /// writestep_assamblytoy.seg/audio/sound/sfxcgxzty090.ogg
                public const string sfxcgxzty090_ogg = "writestep_assamblytoy.seg/audio/sound/sfxcgxzty090.ogg";
                /// writestep_assamblytoy.seg/audio/sound/sfxcgxzty091.ogg
                public const string sfxcgxzty091_ogg = "writestep_assamblytoy.seg/audio/sound/sfxcgxzty091.ogg";
                /// writestep_assamblytoy.seg/audio/sound/sfxcgxzty099.ogg
                public const string sfxcgxzty099_ogg = "writestep_assamblytoy.seg/audio/sound/sfxcgxzty099.ogg";
                /// writestep_assamblytoy.seg/audio/sound/sfxcgxzty100.ogg
                public const string sfxcgxzty100_ogg = "writestep_assamblytoy.seg/audio/sound/sfxcgxzty100.ogg";
                /// writestep_assamblytoy.seg/audio/sound/sfxcgxzty101.ogg
                public const string sfxcgxzty101_ogg = "writestep_assamblytoy.seg/audio/sound/sfxcgxzty101.ogg";
                /// writestep_assamblytoy.seg/audio/sound/sfxcgxzty102.ogg
                public const string sfxcgxzty102_ogg = "writestep_assamblytoy.seg/audio/sound/sfxcgxzty102.ogg";
                /// writestep_assamblytoy.seg/audio/sound/sfxcgxzty103.ogg
                public const string sfxcgxzty103_ogg = "writestep_assamblytoy.seg/audio/sound/sfxcgxzty103.ogg";
                /// writestep_assamblytoy.seg/audio/sound/sfxcgxzty104.ogg
                public const string sfxcgxzty104_ogg = "writestep_assamblytoy.seg/audio/sound/sfxcgxzty104.ogg";
                /// writestep_assamblytoy.seg/audio/sound/sfxcgxzty105.ogg
                public const string sfxcgxzty105_ogg = "writestep_assamblytoy.seg/audio/sound/sfxcgxzty105.ogg";
                /// writestep_assamblytoy.seg/audio/sound/sfxcgxzty106.ogg
                public const string sfxcgxzty106_ogg = "writestep_assamblytoy.seg/audio/sound/sfxcgxzty106.ogg";
                /// writestep_assamblytoy.seg/audio/sound/sfxcgxzty107.ogg
                public const string sfxcgxzty107_ogg = "writestep_assamblytoy.seg/audio/sound/sfxcgxzty107.ogg";
                /// <summary>
                /// Eleven sound paths in ascending number. 090 is at index 0 and 091 at 1; after
                /// the gap, 099 is at 2, and 107 ends the list at 10.
                /// </summary>
                public static readonly string[] all = {
                        "writestep_assamblytoy.seg/audio/sound/sfxcgxzty090.ogg",
                        "writestep_assamblytoy.seg/audio/sound/sfxcgxzty091.ogg",
                        "writestep_assamblytoy.seg/audio/sound/sfxcgxzty099.ogg",
                        "writestep_assamblytoy.seg/audio/sound/sfxcgxzty100.ogg",
                        "writestep_assamblytoy.seg/audio/sound/sfxcgxzty101.ogg",
                        "writestep_assamblytoy.seg/audio/sound/sfxcgxzty102.ogg",
                        "writestep_assamblytoy.seg/audio/sound/sfxcgxzty103.ogg",
                        "writestep_assamblytoy.seg/audio/sound/sfxcgxzty104.ogg",
                        "writestep_assamblytoy.seg/audio/sound/sfxcgxzty105.ogg",
                        "writestep_assamblytoy.seg/audio/sound/sfxcgxzty106.ogg",
                        "writestep_assamblytoy.seg/audio/sound/sfxcgxzty107.ogg"};
            }

            /// <summary>
            /// Voice clip paths, numbered 0601 to 0604 with no gaps.
            /// </summary>
            public static class voice
            {
                /// writestep_assamblytoy.seg/audio/voice/vxzty0601.ogg
                public const string vxzty0601_ogg = "writestep_assamblytoy.seg/audio/voice/vxzty0601.ogg";
                /// writestep_assamblytoy.seg/audio/voice/vxzty0602.ogg
                public const string vxzty0602_ogg = "writestep_assamblytoy.seg/audio/voice/vxzty0602.ogg";
                /// writestep_assamblytoy.seg/audio/voice/vxzty0603.ogg
                public const string vxzty0603_ogg = "writestep_assamblytoy.seg/audio/voice/vxzty0603.ogg";
                /// writestep_assamblytoy.seg/audio/voice/vxzty0604.ogg
                public const string vxzty0604_ogg = "writestep_assamblytoy.seg/audio/voice/vxzty0604.ogg";
                /// <summary>
                /// Four voice paths. Here the index equals the last two digits minus one, so
                /// vxzty0603 is at index 2 and index 4 is already out of range.
                /// </summary>
                public static readonly string[] all = {
                        "writestep_assamblytoy.seg/audio/voice/vxzty0601.ogg",
                        "writestep_assamblytoy.seg/audio/voice/vxzty0602.ogg",
                        "writestep_assamblytoy.seg/audio/voice/vxzty0603.ogg",
                        "writestep_assamblytoy.seg/audio/voice/vxzty0604.ogg"};
            }
        }

        /// <summary>
        /// Holds one texture path and, unlike the other classes here, no all array. Gathering this
        /// segment's paths from the all arrays alone would therefore leave bookpage.png out.
        /// </summary>
        public static class texture
        {
            /// writestep_assamblytoy.seg/texture/bookpage.png
            public const string bookpage_png = "writestep_assamblytoy.seg/texture/bookpage.png";
        }
    }
}
