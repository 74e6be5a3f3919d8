/*
 * Holds path constants for assets under _segment#writing, one nested class per subfolder, and an
 * all array for each subfolder with more than one file, listed in the same order as its constants.
 */
namespace Hotfix.ChineseCharacter.R.Main
{
    public static class _segment_writing
    {
        public static class audio
        {
            /// <summary>
            /// This folder mixes .ogg and .mp3 files; the extension is part of each path string and
            /// of each constant name.
            /// </summary>
            public const string sfxhzjq05090_ogg = "_segment#writing/audio/sfxhzjq05090.ogg";
            public const string sfxhzjq05090_1_ogg = "_segment#writing/audio/sfxhzjq05090_1.ogg";
            public const string vxzty016_mp3 = "_segment#writing/audio/vxzty016.mp3";

            public static readonly string[] all = { "_segment#writing/audio/sfxhzjq05090.ogg", "_segment#writing/audio/sfxhzjq05090_1.ogg", "_segment#writing/audio/vxzty016.mp3" };
        }

        public static class material
        {
            public const string _xie_zi_pai_zhao_mat = "_segment#writing/material/写字拍照.mat";
            /// <summary>
            /// The space in the file name becomes an underscore only in the constant name; the path
            /// string keeps the space.
            /// </summary>
            public const string _xie_zi_hua_bu_1_mat = "_segment#writing/material/写字画布 1.mat";

            public static readonly string[] all = { "_segment#writing/material/写字拍照.mat", "_segment#writing/material/写字画布 1.mat" };
        }

        public static class prefab
        {
            public const string writingcombine_prefab = "_segment#writing/prefab/writingcombine.prefab";
            public const string writingfree_prefab = "_segment#writing/prefab/writingfree.prefab";
            public const string writinggeneral_prefab = "_segment#writing/prefab/writinggeneral.prefab";

            public static readonly string[] all = { "_segment#writing/prefab/writingcombine.prefab", "_segment#writing/prefab/writingfree.prefab", "_segment#writing/prefab/writinggeneral.prefab" };
        }

        public static class ui
        {
            /// <summary>
            /// A single file, so no all array follows.
            /// </summary>
            public const string _xiao_yuan_png = "_segment#writing/ui/小圆.png";
        }
    }
}
