/*
 * Gives one character segment's asset paths as constants, with nesting that mirrors the folders
 * under the segment root: normal/ui, write/audio, write/prefab, read/audio and read/prefab. Only
 * the ui and write audio groups, which have two entries each, also provide an all array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x7acb_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _li_zheng_png = "z_0x7acb_addition.seg/normal/ui/立正.png";
                public const string _zhan_li_png = "z_0x7acb_addition.seg/normal/ui/站立.png";
                public static readonly string[] all = new string[] { _li_zheng_png, _zhan_li_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _xiao_peng_you_zhan_li_zai_cao_ping_shang_ogg = "z_0x7acb_addition.seg/write/audio/小朋友站立在草坪上.ogg";
                public const string _zhan_li_ogg = "z_0x7acb_addition.seg/write/audio/站立.ogg";
                /// <summary>
                /// The sentence clip is element 0 and the short clip element 1, following
                /// declaration order. Code that indexes this array relies on that order staying the
                /// same.
                /// </summary>
                public static readonly string[] all = new string[] { _xiao_peng_you_zhan_li_zai_cao_ping_shang_ogg, _zhan_li_ogg };
            }
            public static class prefab
            {
                public const string assemblytoy_modify_model_prefab = "z_0x7acb_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _dao_li_ogg = "z_0x7acb_addition.seg/read/audio/倒立.ogg";
            }
            public static class prefab
            {
                public const string camera_model_prefab = "z_0x7acb_addition.seg/read/prefab/camera_model.prefab";
            }
        }
    }
}
