/*
 * Maps each asset file under the arcard.seg root to a string constant, so callers can name a
 * scene, model, prefab, sound or image without typing its path. Nested static classes follow the
 * folder tree below that root, and each value is a path relative to it with forward slashes. Most
 * folder classes also expose an all array that lists the same paths in declaration order, for code
 * that needs every file in a folder at once. Nothing here loads or checks a file, so a misspelt
 * path only shows up when some other code uses it.
 */
namespace Hotfix.ChineseCharacter.R.Main.ArCard
{
    /// <summary>
    /// Root of the table. Its one constant names the scene file that sits directly in arcard.seg,
    /// and each nested class adds one folder level to the paths it holds.
    /// </summary>
    public static class arcard_seg
    {
        /// <summary>
        /// As a const, this text is built into every place that uses it. Code in another assembly
        /// therefore sees an edit to the value only after that code is rebuilt.
        /// </summary>
        public const string arcard_unity = "arcard.seg/arcard.unity";

        public static class model
        {
            public const string best_onnx = "arcard.seg/model/best.onnx";
            /// <summary>
            /// The identifier is the file name with each dot turned into an underscore, so
            /// best_float32.tflite.bytes becomes best_float32_tflite_bytes. Follow that pattern for
            /// new entries so identifiers stay predictable from file names.
            /// </summary>
            public const string best_float32_tflite_bytes = "arcard.seg/model/best_float32.tflite.bytes";

            /// <summary>
            /// Holds both model paths as separate literals rather than as references to the two
            /// constants above, so renaming a file means editing the const and this entry alike.
            /// readonly fixes only the field: the static initializer creates one array, and every
            /// reader shares it.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "arcard.seg/model/best.onnx", 
                "arcard.seg/model/best_float32.tflite.bytes", 
            };
        }
        
        /// <summary>
        /// Twelve prefab paths in one flat folder. Window, frame and item prefabs sit side by side,
        /// with no further subfolders.
        /// </summary>
        public static class prefab
        {
            public const string effectword_prefab = "arcard.seg/prefab/effectword.prefab";
            public const string scanworditem_prefab = "arcard.seg/prefab/scanworditem.prefab";
            public const string settoggleitem_prefab = "arcard.seg/prefab/settoggleitem.prefab";
            public const string ui_frm_arcard_prefab = "arcard.seg/prefab/ui_frm_arcard.prefab";
            public const string ui_wnd_arcardbgm_prefab = "arcard.seg/prefab/ui_wnd_arcardbgm.prefab";
            public const string ui_wnd_arcardcamerachoice_prefab = "arcard.seg/prefab/ui_wnd_arcardcamerachoice.prefab";
            public const string ui_wnd_arcardcameraset_prefab = "arcard.seg/prefab/ui_wnd_arcardcameraset.prefab";
            public const string ui_wnd_arcardchoose_prefab = "arcard.seg/prefab/ui_wnd_arcardchoose.prefab";
            public const string ui_wnd_arcardopration_prefab = "arcard.seg/prefab/ui_wnd_arcardopration.prefab";
            public const string ui_wnd_arcardscan_prefab = "arcard.seg/prefab/ui_wnd_arcardscan.prefab";
            public const string ui_wnd_arcardshowing_prefab = "arcard.seg/prefab/ui_wnd_arcardshowing.prefab";
            public const string ui_wnd_arconfigpop_prefab = "arcard.seg/prefab/ui_wnd_arconfigpop.prefab";

            /// <summary>
            /// Lists all twelve prefab constants in the same order. A new prefab needs a line both
            /// here and above, or code that walks this array will miss it.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "arcard.seg/prefab/effectword.prefab", 
                "arcard.seg/prefab/scanworditem.prefab", 
                "arcard.seg/prefab/settoggleitem.prefab", 
                "arcard.seg/prefab/ui_frm_arcard.prefab", 
                "arcard.seg/prefab/ui_wnd_arcardbgm.prefab", 
                "arcard.seg/prefab/ui_wnd_arcardcamerachoice.prefab",
                "arcard.seg/prefab/ui_wnd_arcardcameraset.prefab", 
                "arcard.seg/prefab/ui_wnd_arcardchoose.prefab", 
                "arcard.seg/prefab/ui_wnd_arcardopration.prefab", 
                "arcard.seg/prefab/ui_wnd_arcardscan.prefab", 
                "arcard.seg/prefab/ui_wnd_arcardshowing.prefab", 
                "arcard.seg/prefab/ui_wnd_arconfigpop.prefab", 
            };
        }

        /// <summary>
        /// Has no paths of its own, only three subfolder classes. No all array at this level
        /// gathers their entries.
        /// </summary>
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgfx01099_ogg = "arcard.seg/audio/sound/sfxcgfx01099.ogg";
                public const string sfxcgfx01100_ogg = "arcard.seg/audio/sound/sfxcgfx01100.ogg";
                public const string sfxcgfx01101_ogg = "arcard.seg/audio/sound/sfxcgfx01101.ogg";
                public const string sfxcgfx01102_ogg = "arcard.seg/audio/sound/sfxcgfx01102.ogg";

                /// <summary>
                /// Four entries that match the four constants one for one, in declaration order.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "arcard.seg/audio/sound/sfxcgfx01099.ogg", 
                    "arcard.seg/audio/sound/sfxcgfx01100.ogg", 
                    "arcard.seg/audio/sound/sfxcgfx01101.ogg", 
                    "arcard.seg/audio/sound/sfxcgfx01102.ogg", 
                };
            }

            public static class voice
            {
                public const string vfx14001_ogg = "arcard.seg/audio/voice/vfx14001.ogg";
                public const string vfx14002_ogg = "arcard.seg/audio/voice/vfx14002.ogg";
                public const string vfx14003_ogg = "arcard.seg/audio/voice/vfx14003.ogg";
                public const string vfx14004_ogg = "arcard.seg/audio/voice/vfx14004.ogg";
                public const string vfx14005_ogg = "arcard.seg/audio/voice/vfx14005.ogg";
                public const string vfx14006_ogg = "arcard.seg/audio/voice/vfx14006.ogg";
                public const string vfx14007_ogg = "arcard.seg/audio/voice/vfx14007.ogg";
                public const string vfx14008_ogg = "arcard.seg/audio/voice/vfx14008.ogg";
                public const string vfx14009_ogg = "arcard.seg/audio/voice/vfx14009.ogg";
                public const string vfx14010_ogg = "arcard.seg/audio/voice/vfx14010.ogg";
                public const string vjld01020_ogg = "arcard.seg/audio/voice/vjld01020.ogg";
                public const string vjld01024_ogg = "arcard.seg/audio/voice/vjld01024.ogg";
                public const string vjld01178_ogg = "arcard.seg/audio/voice/vjld01178.ogg";
                public const string vjld01228_ogg = "arcard.seg/audio/voice/vjld01228.ogg";
                public const string vjld01230_ogg = "arcard.seg/audio/voice/vjld01230.ogg";
                public const string vjld02002_ogg = "arcard.seg/audio/voice/vjld02002.ogg";

                /// <summary>
                /// Sixteen entries, with the ten vfx names first and the six vjld names after, in
                /// the same order as the constants above.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "arcard.seg/audio/voice/vfx14001.ogg", 
                    "arcard.seg/audio/voice/vfx14002.ogg", 
                    "arcard.seg/audio/voice/vfx14003.ogg", 
                    "arcard.seg/audio/voice/vfx14004.ogg", 
                    "arcard.seg/audio/voice/vfx14005.ogg", 
                    "arcard.seg/audio/voice/vfx14006.ogg", 
                    "arcard.seg/audio/voice/vfx14007.ogg", 
                    "arcard.seg/audio/voice/vfx14008.ogg", 
                    "arcard.seg/audio/voice/vfx14009.ogg", 
                    "arcard.seg/audio/voice/vfx14010.ogg", 
                    "arcard.seg/audio/voice/vjld01020.ogg", 
                    "arcard.seg/audio/voice/vjld01024.ogg", 
                    "arcard.seg/audio/voice/vjld01178.ogg", 
                    "arcard.seg/audio/voice/vjld01228.ogg", 
                    "arcard.seg/audio/voice/vjld01230.ogg", 
                    "arcard.seg/audio/voice/vjld02002.ogg", 
                };
            }
            
            /// <summary>
            /// The single music track has a const but no all array, unlike its sibling folders
            /// sound and voice. Code that gathers paths by walking all arrays gets nothing from
            /// this folder.
            /// </summary>
            public static class bgm
            {
                public const string bgmcgfx01098_ogg = "arcard.seg/audio/bgm/bgmcgfx01098.ogg";
            }
        }

        /// <summary>
        /// The background image constant sits at ui level and is not in chooseload.all, so a caller
        /// that enumerates chooseload does not get it.
        /// </summary>
        public static class ui
        {
            /// <summary>
            /// The file name here is non-ASCII, and the identifier is spelt in ASCII letters that
            /// differ from the path text. To find where a file is used, search for the string value
            /// rather than guessing the identifier.
            /// </summary>
            public const string _bei_jing_fu_yong_png = "arcard.seg/ui/背景复用.png";
        
            public static class chooseload
            {
                public const string _wo_shi__jia_ju__qi_qiu_ji__huan_pi_png = "arcard.seg/ui/chooseload/卧室_家具_气球机_换皮.png";
                public const string _ce_suo__jia_ju__ce_suo__huan_pi_png = "arcard.seg/ui/chooseload/厕所_家具_厕所_换皮.png";
                public const string _chu_fang__jia_ju__guo__huan_pi_png = "arcard.seg/ui/chooseload/厨房_家具_锅_换皮.png";
                public const string _tu_biao__qi_qiu_ji_png = "arcard.seg/ui/chooseload/图标_气球机.png";
                public const string _tu_biao__dian_shi_ji_png = "arcard.seg/ui/chooseload/图标_电视机.png";
                public const string _tu_biao__guo_png = "arcard.seg/ui/chooseload/图标_锅.png";
                public const string _tu_biao__yin_xiang_png = "arcard.seg/ui/chooseload/图标_音响.png";
                public const string _tu_biao__ma_tong_png = "arcard.seg/ui/chooseload/图标_马桶.png";
                public const string _ke_ting__fan_kui_dao_ju__yin_le_ji__huan_pi_png = "arcard.seg/ui/chooseload/客厅_反馈道具_音乐机_换皮.png";
                public const string _ke_ting__jia_ju__dian_shi_ji__huan_pi_png = "arcard.seg/ui/chooseload/客厅_家具_电视机_换皮.png";

                /// <summary>
                /// Ten entries in the order of the constants above. They are separate literals, so
                /// each must stay identical to its constant character for character, including the
                /// non-ASCII text and underscores.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "arcard.seg/ui/chooseload/卧室_家具_气球机_换皮.png", 
                    "arcard.seg/ui/chooseload/厕所_家具_厕所_换皮.png", 
                    "arcard.seg/ui/chooseload/厨房_家具_锅_换皮.png", 
                    "arcard.seg/ui/chooseload/图标_气球机.png", 
                    "arcard.seg/ui/chooseload/图标_电视机.png", 
                    "arcard.seg/ui/chooseload/图标_锅.png", 
                    "arcard.seg/ui/chooseload/图标_音响.png", 
                    "arcard.seg/ui/chooseload/图标_马桶.png", 
                    "arcard.seg/ui/chooseload/客厅_反馈道具_音乐机_换皮.png", 
                    "arcard.seg/ui/chooseload/客厅_家具_电视机_换皮.png", 
                };
            }
        
        }
    }
}
