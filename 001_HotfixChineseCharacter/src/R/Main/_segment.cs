/*
 * Maps asset files under the _segment folder to path strings, with one nested static class per
 * subfolder, so callers can name an asset by constant instead of typing its path. Each constant
 * holds the path relative to the asset root, with folder names in the same order as the class
 * nesting. Most folders also expose an all array that repeats the same literals in declaration
 * order, for code that needs every asset in a folder at once. Folders with a single asset have no
 * such array.
 */
namespace Hotfix.ChineseCharacter.R.Main
{
    public static class _segment
    {
        public static class prefab
        {
            /// <summary>
            /// Grouping follows the folder rather than the file type, so this prefab group also
            /// holds an animator controller and an animation clip.
            /// </summary>
            public const string ui_wnd_continuouslikes_controller = "_segment/prefab/ui_wnd_continuouslikes.controller";
            public const string ui_wnd_continuouslikes_prefab = "_segment/prefab/ui_wnd_continuouslikes.prefab";
            public const string ui_wnd_continuouslikesanimation_anim = "_segment/prefab/ui_wnd_continuouslikesanimation.anim";
            public const string ui_wnd_pictogram_prefab = "_segment/prefab/ui_wnd_pictogram.prefab";

            /// <summary>
            /// These literals are written out again rather than taken from the constants above, so
            /// renaming or moving an asset means editing both places; the four entries keep the
            /// declaration order. Readonly fixes only the array reference, so any caller can still
            /// overwrite an element and change what later readers see.
            /// </summary>
            public static readonly string[] all = { "_segment/prefab/ui_wnd_continuouslikes.controller", "_segment/prefab/ui_wnd_continuouslikes.prefab", "_segment/prefab/ui_wnd_continuouslikesanimation.anim", "_segment/prefab/ui_wnd_pictogram.prefab" };
        }

        public static class ui
        {
            public const string ar_da_ti__ti_shi_tu_kuang_png = "_segment/ui/ar答题_提示图框.png";
            public const string _zheng_chang_xuan_xiang_png = "_segment/ui/正常选项.png";
            public const string _zheng_que_ge_zi_png = "_segment/ui/正确格子.png";
            public const string _cuo_wu_ge_zi_png = "_segment/ui/错误格子.png";

            /// <summary>
            /// Lists only the four files directly in the ui folder; assets of the nested folders
            /// below appear only in their own all arrays.
            /// </summary>
            public static readonly string[] all = { "_segment/ui/ar答题_提示图框.png", "_segment/ui/正常选项.png", "_segment/ui/正确格子.png", "_segment/ui/错误格子.png" };

            public static class continuouslikes
            {
                /// <summary>
                /// Const values are compiled into the code that reads them, so a changed path
                /// reaches callers only once they are rebuilt, while the all arrays are read at run
                /// time.
                /// </summary>
                public const string number3_png = "_segment/ui/continuouslikes/number3.png";
                public const string number6_png = "_segment/ui/continuouslikes/number6.png";
                public const string sign3_png = "_segment/ui/continuouslikes/sign3.png";
                public const string sign6_png = "_segment/ui/continuouslikes/sign6.png";
                public const string signx3_png = "_segment/ui/continuouslikes/signx3.png";
                public const string signx6_png = "_segment/ui/continuouslikes/signx6.png";

                /// <summary>
                /// Six entries, in the same order as the constants above.
                /// </summary>
                public static readonly string[] all = { "_segment/ui/continuouslikes/number3.png", "_segment/ui/continuouslikes/number6.png", "_segment/ui/continuouslikes/sign3.png", "_segment/ui/continuouslikes/sign6.png", "_segment/ui/continuouslikes/signx3.png", "_segment/ui/continuouslikes/signx6.png" };
            }

            public static class _zi_biao
            {
                public const string _yi_xue_xi_di_ban_png = "_segment/ui/字表/已学习底板.png";
                public const string _tiao_guo_di_ban_png = "_segment/ui/字表/跳过底板.png";
                public const string _cuo_zi_di_ban_png = "_segment/ui/字表/错字底板.png";

                public static readonly string[] all = { "_segment/ui/字表/已学习底板.png", "_segment/ui/字表/跳过底板.png", "_segment/ui/字表/错字底板.png" };
            }

            public static class _da_ti
            {
                public const string _zheng_chang_di_ban_cai_jian_png = "_segment/ui/答题/正常底板裁剪.png";
                public const string _zheng_que_di_ban_cai_jian_png = "_segment/ui/答题/正确底板裁剪.png";
                public const string _cuo_wu_di_ban_cai_jian_png = "_segment/ui/答题/错误底板裁剪.png";

                public static readonly string[] all = { "_segment/ui/答题/正常底板裁剪.png", "_segment/ui/答题/正确底板裁剪.png", "_segment/ui/答题/错误底板裁剪.png" };
            }
        }

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgfx01010_ogg = "_segment/audio/sound/sfxcgfx01010.ogg";
                public const string sfxcgszb01003_ogg = "_segment/audio/sound/sfxcgszb01003.ogg";
                public const string sfxcgty01047_ogg = "_segment/audio/sound/sfxcgty01047.ogg";
                public const string sfxcgty01048_ogg = "_segment/audio/sound/sfxcgty01048.ogg";

                public static readonly string[] all = { "_segment/audio/sound/sfxcgfx01010.ogg", "_segment/audio/sound/sfxcgszb01003.ogg", "_segment/audio/sound/sfxcgty01047.ogg", "_segment/audio/sound/sfxcgty01048.ogg" };
            }

            public static class voice
            {
                public const string vhzty00031_ogg = "_segment/audio/voice/vhzty00031.ogg";
                public const string vhzty00032_ogg = "_segment/audio/voice/vhzty00032.ogg";

                public static readonly string[] all = { "_segment/audio/voice/vhzty00031.ogg", "_segment/audio/voice/vhzty00032.ogg" };
            }

            /// <summary>
            /// With a single file there is no all array here, so code that gathers assets through
            /// the all arrays will not reach this clip.
            /// </summary>
            public static class defaultlearningbgm
            {
                public const string bgmxz_ogg = "_segment/audio/defaultlearningbgm/bgmxz.ogg";
            }
        }
    }
}
