/*
 * Maps asset paths under the _com folder to compile-time string constants, grouped into nested
 * static classes that follow the folder tree, so callers name a resource by member instead of
 * typing its path. Most classes pair their constants with a private __all array that repeats the
 * same literals in the same order, and a public all field that exposes that array to code that
 * walks a whole folder. No methods are present; the only runtime state is those arrays, built by
 * static field initializers before first use. Nested classes keep their own lists, so a parent's
 * all never includes a child folder's paths.
 */
namespace Hotfix.ChineseCharacter.R.Main
{
    /// <summary>
    /// Root of the path table. Every value in it starts with "_com/", and each nested class adds
    /// one folder segment, e.g. _com.font.fzkai_sdf_asset is "_com/font/fzkai sdf.asset". The
    /// members are const strings, which the compiler copies into calling code, so a changed value
    /// reaches other assemblies only after they are rebuilt.
    /// </summary>
    public static class _com 
    {
        // .complexdata.asset
        public const string complexdata_asset = "_com/complexdata.asset";

        // .keyboxinput.inputactions
        public const string keyboxinput_inputactions = "_com/keyboxinput.inputactions";

        // .playerinput.inputactions
        public const string playerinput_inputactions = "_com/playerinput.inputactions";

        /// <summary>
        /// Lists only the three top-level files, in the same order as the constants above. It
        /// repeats the literals instead of naming the constants, so renaming or moving a file means
        /// editing both the constant and this entry.
        /// </summary>
        static readonly string[] __all = new string[] {
            "_com/complexdata.asset",
            "_com/keyboxinput.inputactions",
            "_com/playerinput.inputactions",
        };

        /// <summary>
        /// Static field initializers run in textual order, so __all must stay declared above this
        /// line; placed after it, all would read __all while it was still null. Callers receive the
        /// same array object, not a copy.
        /// </summary>
        public static readonly string[] all = __all;

        /// <summary>
        /// Font asset paths. Two of the file names contain spaces, e.g. "fzkai sdf.asset", so these
        /// paths must be passed as whole strings and not split on whitespace.
        /// </summary>
        public static class font 
        {
            // .notosans-regular-sdf.asset
            public const string notosans_regular_sdf_asset = "$_com/font/notosans-regular-sdf.asset";

            // .fzkai sdf.asset
            public const string fzkai_sdf_asset = "_com/font/fzkai sdf.asset";

            // .pinyin sdf.asset
            public const string pinyin_sdf_asset = "_com/font/pinyin sdf.asset";

            /// <summary>
            /// The first entry keeps the leading "$" exactly as its constant does, so comparing
            /// notosans_regular_sdf_asset against this list finds it at index 0. Dropping the
            /// character in only one of the two places would break that match.
            /// </summary>
            static readonly string[] __all = new string[] {
                "$_com/font/notosans-regular-sdf.asset",
                "_com/font/fzkai sdf.asset",
                "_com/font/pinyin sdf.asset",
            };

            /// <summary>
            /// Exposes the three font paths. Readonly guards only the field, so assigning to all[0]
            /// would change the list that every caller sees.
            /// </summary>
            public static readonly string[] all = __all;
        }

        /// <summary>
        /// Animation clip paths with Chinese file names. Each member name spells every Chinese
        /// segment in Latin letters and turns each underscore in the file name into a double
        /// underscore, e.g. 多宝_通用_待机.anim becomes _duo_bao__tong_yong__dai_ji_anim.
        /// </summary>
        public static class animancer 
        {
            // 多宝_大地图_打招呼单手挥.anim
            public const string _duo_bao__da_di_tu__da_zhao_hu_dan_shou_hui_anim = "_com/animancer/多宝_大地图_打招呼单手挥.anim";

            // 多宝_大地图_打招呼双手挥.anim
            public const string _duo_bao__da_di_tu__da_zhao_hu_shuang_shou_hui_anim = "_com/animancer/多宝_大地图_打招呼双手挥.anim";

            // 多宝_大地图_打招呼向前探.anim
            public const string _duo_bao__da_di_tu__da_zhao_hu_xiang_qian_tan_anim = "_com/animancer/多宝_大地图_打招呼向前探.anim";

            // 多宝_通用_待机.anim
            public const string _duo_bao__tong_yong__dai_ji_anim = "_com/animancer/多宝_通用_待机.anim";

            // 多宝_通用_说话.anim
            public const string _duo_bao__tong_yong__shuo_hua_anim = "_com/animancer/多宝_通用_说话.anim";

            // 多宝_通用_跑步.anim
            public const string _duo_bao__tong_yong__pao_bu_anim = "_com/animancer/多宝_通用_跑步.anim";

            /// <summary>
            /// Six clip paths in character-code order, matching the constants. Because 大 (U+5927)
            /// is lower than 通 (U+901A), the three 大地图 clips fill indices 0 to 2 and the 通用 clips
            /// fill 3 to 5.
            /// </summary>
            static readonly string[] __all = new string[] {
                "_com/animancer/多宝_大地图_打招呼单手挥.anim",
                "_com/animancer/多宝_大地图_打招呼双手挥.anim",
                "_com/animancer/多宝_大地图_打招呼向前探.anim",
                "_com/animancer/多宝_通用_待机.anim",
                "_com/animancer/多宝_通用_说话.anim",
                "_com/animancer/多宝_通用_跑步.anim",
            };

            /// <summary>
            /// Shared reference to the six clip paths. Code that indexes this array by position
            /// depends on that order, so inserting a clip shifts the index of every later entry.
            /// </summary>
            public static readonly string[] all = __all;
        }

        /// <summary>
        /// One folder holding both ASCII-named and Chinese-named clips. Both kinds resolve the same
        /// way, as plain strings under "_com/animation/".
        /// </summary>
        public static class animation 
        {
            // .clickfinger.anim
            public const string clickfinger_anim = "_com/animation/clickfinger.anim";

            // .dragfinger.anim
            public const string dragfinger_anim = "_com/animation/dragfinger.anim";

            // 小嘀嗒_待机.anim
            public const string _xiao_di_da__dai_ji_anim = "_com/animation/小嘀嗒_待机.anim";

            // 小嘀嗒_打招呼.anim
            public const string _xiao_di_da__da_zhao_hu_anim = "_com/animation/小嘀嗒_打招呼.anim";

            /// <summary>
            /// Four entries. The two ASCII names come first because their character codes are
            /// lower, so "clickfinger" precedes "小嘀嗒_待机".
            /// </summary>
            static readonly string[] __all = new string[] {
                "_com/animation/clickfinger.anim",
                "_com/animation/dragfinger.anim",
                "_com/animation/小嘀嗒_待机.anim",
                "_com/animation/小嘀嗒_打招呼.anim",
            };

            /// <summary>
            /// The field is readonly but the array is not. The four entries are shared by every
            /// caller, so code that needs to reorder or filter them should work on a copy, e.g. one
            /// made with Clone.
            /// </summary>
            public static readonly string[] all = __all;
        }

        /// <summary>
        /// Animator controller paths, each ending in ".controller". The constant names replace the
        /// dot before the extension with an underscore, e.g. button.controller becomes
        /// button_controller.
        /// </summary>
        public static class animator 
        {
            // .backcardinfoanim.controller
            public const string backcardinfoanim_controller = "_com/animator/backcardinfoanim.controller";

            // .button.controller
            public const string button_controller = "_com/animator/button.controller";

            // .clickfinger.controller
            public const string clickfinger_controller = "_com/animator/clickfinger.controller";

            // .emptyanimator.controller
            public const string emptyanimator_controller = "_com/animator/emptyanimator.controller";

            // .skipwarningfloweranim.controller
            public const string skipwarningfloweranim_controller = "_com/animator/skipwarningfloweranim.controller";

            // .sprite_default.controller
            public const string sprite_default_controller = "_com/animator/sprite_default.controller";

            /// <summary>
            /// Six controller paths in constant order. A new controller needs both a constant above
            /// and an entry here; otherwise it can be reached by name but is absent from all.
            /// </summary>
            static readonly string[] __all = new string[] {
                "_com/animator/backcardinfoanim.controller",
                "_com/animator/button.controller",
                "_com/animator/clickfinger.controller",
                "_com/animator/emptyanimator.controller",
                "_com/animator/skipwarningfloweranim.controller",
                "_com/animator/sprite_default.controller",
            };

            /// <summary>
            /// Same shared-instance exposure as the other all fields. Its Length is 6, one per
            /// constant above, which gives a quick check after edits.
            /// </summary>
            public static readonly string[] all = __all;
        }

        /// <summary>
        /// The largest group: prefab paths plus one ".asset" file in the same folder. That is why
        /// playerinfo_asset and playerinfo_prefab both exist and differ only in extension.
        /// </summary>
        public static class prefab 
        {
            // .arentrance.prefab
            public const string arentrance_prefab = "_com/prefab/arentrance.prefab";

            // .backbutton.prefab
            public const string backbutton_prefab = "_com/prefab/backbutton.prefab";

            // .connectcourse.prefab
            public const string connectcourse_prefab = "_com/prefab/connectcourse.prefab";

            // .cursorcanvas.prefab
            public const string cursorcanvas_prefab = "_com/prefab/cursorcanvas.prefab";

            // .dragguidefinger.prefab
            public const string dragguidefinger_prefab = "_com/prefab/dragguidefinger.prefab";

            // .guidemask.prefab
            public const string guidemask_prefab = "_com/prefab/guidemask.prefab";

            // .keybox.prefab
            public const string keybox_prefab = "_com/prefab/keybox.prefab";

            // .lessoninfotitle.prefab
            public const string lessoninfotitle_prefab = "_com/prefab/lessoninfotitle.prefab";

            // .membercenterentrance.prefab
            public const string membercenterentrance_prefab = "_com/prefab/membercenterentrance.prefab";

            // .playerinfo.asset
            public const string playerinfo_asset = "_com/prefab/playerinfo.asset";

            // .playerinfo.prefab
            public const string playerinfo_prefab = "_com/prefab/playerinfo.prefab";

            // .playerinput.prefab
            public const string playerinput_prefab = "_com/prefab/playerinput.prefab";

            // .sharebutton.prefab
            public const string sharebutton_prefab = "_com/prefab/sharebutton.prefab";

            // .ui_frm_back.prefab
            public const string ui_frm_back_prefab = "_com/prefab/ui_frm_back.prefab";

            // .ui_frm_mask.prefab
            public const string ui_frm_mask_prefab = "_com/prefab/ui_frm_mask.prefab";

            // .ui_frm_screenmask.prefab
            public const string ui_frm_screenmask_prefab = "_com/prefab/ui_frm_screenmask.prefab";

            // .ui_frm_skip.prefab
            public const string ui_frm_skip_prefab = "_com/prefab/ui_frm_skip.prefab";

            // .ui_root.prefab
            public const string ui_root_prefab = "_com/prefab/ui_root.prefab";

            // .ui_wnd_changebindphone.prefab
            public const string ui_wnd_changebindphone_prefab = "_com/prefab/ui_wnd_changebindphone.prefab";

            // .ui_wnd_choosebaby.prefab
            public const string ui_wnd_choosebaby_prefab = "_com/prefab/ui_wnd_choosebaby.prefab";

            // .ui_wnd_downloadtip.prefab
            public const string ui_wnd_downloadtip_prefab = "_com/prefab/ui_wnd_downloadtip.prefab";

            // .ui_wnd_downloadvc.prefab
            public const string ui_wnd_downloadvc_prefab = "_com/prefab/ui_wnd_downloadvc.prefab";

            // .ui_wnd_downloadview.prefab
            public const string ui_wnd_downloadview_prefab = "_com/prefab/ui_wnd_downloadview.prefab";

            // .ui_wnd_getbabyinfo.prefab
            public const string ui_wnd_getbabyinfo_prefab = "_com/prefab/ui_wnd_getbabyinfo.prefab";

            // .ui_wnd_guide.prefab
            public const string ui_wnd_guide_prefab = "_com/prefab/ui_wnd_guide.prefab";

            // .ui_wnd_lessoninfotitle.prefab
            public const string ui_wnd_lessoninfotitle_prefab = "_com/prefab/ui_wnd_lessoninfotitle.prefab";

            // .ui_wnd_login.prefab
            public const string ui_wnd_login_prefab = "_com/prefab/ui_wnd_login.prefab";

            // .ui_wnd_messagetip.prefab
            public const string ui_wnd_messagetip_prefab = "_com/prefab/ui_wnd_messagetip.prefab";

            // .ui_wnd_messagetipmultichoicetype.prefab
            public const string ui_wnd_messagetipmultichoicetype_prefab = "_com/prefab/ui_wnd_messagetipmultichoicetype.prefab";

            // .ui_wnd_msgdoublechoice.prefab
            public const string ui_wnd_msgdoublechoice_prefab = "_com/prefab/ui_wnd_msgdoublechoice.prefab";

            // .ui_wnd_nativewaiting.prefab
            public const string ui_wnd_nativewaiting_prefab = "_com/prefab/ui_wnd_nativewaiting.prefab";

            // .ui_wnd_offlinetip.prefab
            public const string ui_wnd_offlinetip_prefab = "_com/prefab/ui_wnd_offlinetip.prefab";

            // .ui_wnd_parenttip.prefab
            public const string ui_wnd_parenttip_prefab = "_com/prefab/ui_wnd_parenttip.prefab";

            // .ui_wnd_playerinfo.prefab
            public const string ui_wnd_playerinfo_prefab = "_com/prefab/ui_wnd_playerinfo.prefab";

            // .ui_wnd_playerinput.prefab
            public const string ui_wnd_playerinput_prefab = "_com/prefab/ui_wnd_playerinput.prefab";

            // .ui_wnd_settingview.prefab
            public const string ui_wnd_settingview_prefab = "_com/prefab/ui_wnd_settingview.prefab";

            // .ui_wnd_simpletip.prefab
            public const string ui_wnd_simpletip_prefab = "_com/prefab/ui_wnd_simpletip.prefab";

            // .ui_wnd_simpletoast.prefab
            public const string ui_wnd_simpletoast_prefab = "_com/prefab/ui_wnd_simpletoast.prefab";

            // .ui_wnd_skipwarning.prefab
            public const string ui_wnd_skipwarning_prefab = "_com/prefab/ui_wnd_skipwarning.prefab";

            // .ui_wnd_togglechoiceview.prefab
            public const string ui_wnd_togglechoiceview_prefab = "_com/prefab/ui_wnd_togglechoiceview.prefab";

            // .ui_wnd_tvcursor.prefab
            public const string ui_wnd_tvcursor_prefab = "_com/prefab/ui_wnd_tvcursor.prefab";

            // .ui_wnd_tvqrcodeview.prefab
            public const string ui_wnd_tvqrcodeview_prefab = "_com/prefab/ui_wnd_tvqrcodeview.prefab";

            // .ui_wnd_verification.prefab
            public const string ui_wnd_verification_prefab = "_com/prefab/ui_wnd_verification.prefab";

            // .verification.prefab
            public const string verification_prefab = "_com/prefab/verification.prefab";

            // .videobutton.prefab
            public const string videobutton_prefab = "_com/prefab/videobutton.prefab";

            // .videopop.prefab
            public const string videopop_prefab = "_com/prefab/videopop.prefab";

            /// <summary>
            /// Forty-six entries, one per constant above, in character-code order. So
            /// "playerinfo.asset" precedes "playerinfo.prefab", and every "ui_frm_" entry comes
            /// before "ui_root" and the "ui_wnd_" run. Paths from the nested global and character
            /// folders are not listed here.
            /// </summary>
            static readonly string[] __all = new string[] {
                "_com/prefab/arentrance.prefab",
                "_com/prefab/backbutton.prefab",
                "_com/prefab/connectcourse.prefab",
                "_com/prefab/cursorcanvas.prefab",
                "_com/prefab/dragguidefinger.prefab",
                "_com/prefab/guidemask.prefab",
                "_com/prefab/keybox.prefab",
                "_com/prefab/lessoninfotitle.prefab",
                "_com/prefab/membercenterentrance.prefab",
                "_com/prefab/playerinfo.asset",
                "_com/prefab/playerinfo.prefab",
                "_com/prefab/playerinput.prefab",
                "_com/prefab/sharebutton.prefab",
                "_com/prefab/ui_frm_back.prefab",
                "_com/prefab/ui_frm_mask.prefab",
                "_com/prefab/ui_frm_screenmask.prefab",
                "_com/prefab/ui_frm_skip.prefab",
                "_com/prefab/ui_root.prefab",
                "_com/prefab/ui_wnd_changebindphone.prefab",
                "_com/prefab/ui_wnd_choosebaby.prefab",
                "_com/prefab/ui_wnd_downloadtip.prefab",
                "_com/prefab/ui_wnd_downloadvc.prefab",
                "_com/prefab/ui_wnd_downloadview.prefab",
                "_com/prefab/ui_wnd_getbabyinfo.prefab",
                "_com/prefab/ui_wnd_guide.prefab",
                "_com/prefab/ui_wnd_lessoninfotitle.prefab",
                "_com/prefab/ui_wnd_login.prefab",
                "_com/prefab/ui_wnd_messagetip.prefab",
                "_com/prefab/ui_wnd_messagetipmultichoicetype.prefab",
                "_com/prefab/ui_wnd_msgdoublechoice.prefab",
                "_com/prefab/ui_wnd_nativewaiting.prefab",
                "_com/prefab/ui_wnd_offlinetip.prefab",
                "_com/prefab/ui_wnd_parenttip.prefab",
                "_com/prefab/ui_wnd_playerinfo.prefab",
                "_com/prefab/ui_wnd_playerinput.prefab",
                "_com/prefab/ui_wnd_settingview.prefab",
                "_com/prefab/ui_wnd_simpletip.prefab",
                "_com/prefab/ui_wnd_simpletoast.prefab",
                "_com/prefab/ui_wnd_skipwarning.prefab",
                "_com/prefab/ui_wnd_togglechoiceview.prefab",
                "_com/prefab/ui_wnd_tvcursor.prefab",
                "_com/prefab/ui_wnd_tvqrcodeview.prefab",
                "_com/prefab/ui_wnd_verification.prefab",
                "_com/prefab/verification.prefab",
                "_com/prefab/videobutton.prefab",
                "_com/prefab/videopop.prefab",
            };

            /// <summary>
            /// All forty-six top-level prefab paths. The nested _global class keeps its own list,
            /// so a caller that wants every prefab path must join the two arrays and add the
            /// character constant separately.
            /// </summary>
            public static readonly string[] all = __all;
                /// <summary>
                /// Nested inside prefab, so it is reached as _com.prefab._global. Its values use
                /// the folder segment "global" exactly as written, and the member name's leading
                /// underscore does not appear in the strings.
                /// </summary>
                public static class _global 
            {
                            // .avatarinfo.prefab
                            public const string avatarinfo_prefab = "_com/prefab/global/avatarinfo.prefab";

                            // .chooseaddbaby.prefab
                            public const string chooseaddbaby_prefab = "_com/prefab/global/chooseaddbaby.prefab";

                            // .choosebabyinfo.prefab
                            public const string choosebabyinfo_prefab = "_com/prefab/global/choosebabyinfo.prefab";

                            /// <summary>
                            /// Three entries matching the three constants. Like every list here, it
                            /// is filled once by its static initializer and is not rebuilt if files
                            /// change on disk.
                            /// </summary>
                            static readonly string[] __all = new string[] {
                                "_com/prefab/global/avatarinfo.prefab",
                                "_com/prefab/global/chooseaddbaby.prefab",
                                "_com/prefab/global/choosebabyinfo.prefab",
                            };


                            /// <summary>
                            /// As in the other classes, this initializer reads __all, so it must
                            /// stay below that declaration or it would capture null.
                            /// </summary>
                            public static readonly string[] all = __all;
                        }
                            /// <summary>
                            /// Also nested in prefab. It holds a single constant and, unlike its
                            /// siblings, has no __all or all field, so its one path is reachable
                            /// only through newprotagonist_prefab.
                            /// </summary>
                            public static class character 
            {
                            // .newprotagonist.prefab
                            public const string newprotagonist_prefab = "_com/prefab/character/newprotagonist.prefab";
                        }
            }

        /// <summary>
        /// Timeline assets in two signal-and-playable pairs, one uiclose and one uishow. Each pair
        /// is two separate constants; nothing in this code links them.
        /// </summary>
        public static class timeline 
        {
            // .uiclosesignal.signal
            public const string uiclosesignal_signal = "_com/timeline/uiclosesignal.signal";

            // .uiclosetimeline.playable
            public const string uiclosetimeline_playable = "_com/timeline/uiclosetimeline.playable";

            // .uishowsignal.signal
            public const string uishowsignal_signal = "_com/timeline/uishowsignal.signal";

            // .uishowtimeline.playable
            public const string uishowtimeline_playable = "_com/timeline/uishowtimeline.playable";

            /// <summary>
            /// Four entries in character-code order. The two uiclose files precede the two uishow
            /// files, and within each pair ".signal" comes before "timeline.playable" because 's'
            /// precedes 't'.
            /// </summary>
            static readonly string[] __all = new string[] {
                "_com/timeline/uiclosesignal.signal",
                "_com/timeline/uiclosetimeline.playable",
                "_com/timeline/uishowsignal.signal",
                "_com/timeline/uishowtimeline.playable",
            };

            /// <summary>
            /// Shares the four-element array. Indices 0 and 1 are the close pair and 2 and 3 the
            /// show pair, a layout that shifts if a file is added between them.
            /// </summary>
            public static readonly string[] all = __all;
        }

        /// <summary>
        /// Video file paths. Only the strings are defined here; nothing in this class loads or
        /// plays them.
        /// </summary>
        public static class video 
        {
            // .svip.mp4
            public const string svip_mp4 = "_com/video/svip.mp4";

            // .svip2.mp4
            public const string svip2_mp4 = "_com/video/svip2.mp4";

            /// <summary>
            /// Two entries. "svip.mp4" sorts before "svip2.mp4" because '.' (0x2E) has a lower
            /// character code than '2' (0x32).
            /// </summary>
            static readonly string[] __all = new string[] {
                "_com/video/svip.mp4",
                "_com/video/svip2.mp4",
            };

            /// <summary>
            /// Length 2. A loop over it visits svip first, then svip2.
            /// </summary>
            public static readonly string[] all = __all;
        }

        /// <summary>
        /// Holds no constants or list of its own. Its sound and voice subclasses each carry a
        /// separate array, so no single array holds every audio path.
        /// </summary>
        public static class audio 
        {
            /// <summary>
            /// Sound effect paths whose numbers are not consecutive, e.g. 01016 and 01022 to 01023
            /// have no constant. A file name therefore cannot be derived from an array index by
            /// arithmetic.
            /// </summary>
            public static class sound 
            {
                // sfxcgty01001.ogg
                public const string sfxcgty01001_ogg = "_com/audio/sound/sfxcgty01001.ogg";

                // sfxcgty01002.ogg
                public const string sfxcgty01002_ogg = "_com/audio/sound/sfxcgty01002.ogg";

                // sfxcgty01003.ogg
                public const string sfxcgty01003_ogg = "_com/audio/sound/sfxcgty01003.ogg";

                // sfxcgty01004.ogg
                public const string sfxcgty01004_ogg = "_com/audio/sound/sfxcgty01004.ogg";

                // sfxcgty01005.ogg
                public const string sfxcgty01005_ogg = "_com/audio/sound/sfxcgty01005.ogg";

                // sfxcgty01006.ogg
                public const string sfxcgty01006_ogg = "_com/audio/sound/sfxcgty01006.ogg";

                // sfxcgty01007.ogg
                public const string sfxcgty01007_ogg = "_com/audio/sound/sfxcgty01007.ogg";

                // sfxcgty01008.ogg
                public const string sfxcgty01008_ogg = "_com/audio/sound/sfxcgty01008.ogg";

                // sfxcgty01009.ogg
                public const string sfxcgty01009_ogg = "_com/audio/sound/sfxcgty01009.ogg";

                // sfxcgty01010.ogg
                public const string sfxcgty01010_ogg = "_com/audio/sound/sfxcgty01010.ogg";

                // sfxcgty01011.ogg
                public const string sfxcgty01011_ogg = "_com/audio/sound/sfxcgty01011.ogg";

                // sfxcgty01012.ogg
                public const string sfxcgty01012_ogg = "_com/audio/sound/sfxcgty01012.ogg";

                // sfxcgty01013.ogg
                public const string sfxcgty01013_ogg = "_com/audio/sound/sfxcgty01013.ogg";

                // sfxcgty01014.ogg
                public const string sfxcgty01014_ogg = "_com/audio/sound/sfxcgty01014.ogg";

                // sfxcgty01015.ogg
                public const string sfxcgty01015_ogg = "_com/audio/sound/sfxcgty01015.ogg";

                // sfxcgty01017.ogg
                public const string sfxcgty01017_ogg = "_com/audio/sound/sfxcgty01017.ogg";

                // sfxcgty01018.ogg
                public const string sfxcgty01018_ogg = "_com/audio/sound/sfxcgty01018.ogg";

                // sfxcgty01019.ogg
                public const string sfxcgty01019_ogg = "_com/audio/sound/sfxcgty01019.ogg";

                // sfxcgty01020.ogg
                public const string sfxcgty01020_ogg = "_com/audio/sound/sfxcgty01020.ogg";

                // sfxcgty01021.ogg
                public const string sfxcgty01021_ogg = "_com/audio/sound/sfxcgty01021.ogg";

                // sfxcgty01024.ogg
                public const string sfxcgty01024_ogg = "_com/audio/sound/sfxcgty01024.ogg";

                // sfxcgty01025.ogg
                public const string sfxcgty01025_ogg = "_com/audio/sound/sfxcgty01025.ogg";

                // sfxcgty01027.ogg
                public const string sfxcgty01027_ogg = "_com/audio/sound/sfxcgty01027.ogg";

                // sfxcgty01039.ogg
                public const string sfxcgty01039_ogg = "_com/audio/sound/sfxcgty01039.ogg";

                // sfxcgty01040.ogg
                public const string sfxcgty01040_ogg = "_com/audio/sound/sfxcgty01040.ogg";

                // sfxcgty01045.ogg
                public const string sfxcgty01045_ogg = "_com/audio/sound/sfxcgty01045.ogg";

                /// <summary>
                /// Twenty-six entries. Because of the gaps, position and number part ways after the
                /// first fifteen: index 14 is sfxcgty01015, index 15 is sfxcgty01017, and the last,
                /// index 25, is sfxcgty01045.
                /// </summary>
                static readonly string[] __all = new string[] {
                    "_com/audio/sound/sfxcgty01001.ogg",
                    "_com/audio/sound/sfxcgty01002.ogg",
                    "_com/audio/sound/sfxcgty01003.ogg",
                    "_com/audio/sound/sfxcgty01004.ogg",
                    "_com/audio/sound/sfxcgty01005.ogg",
                    "_com/audio/sound/sfxcgty01006.ogg",
                    "_com/audio/sound/sfxcgty01007.ogg",
                    "_com/audio/sound/sfxcgty01008.ogg",
                    "_com/audio/sound/sfxcgty01009.ogg",
                    "_com/audio/sound/sfxcgty01010.ogg",
                    "_com/audio/sound/sfxcgty01011.ogg",
                    "_com/audio/sound/sfxcgty01012.ogg",
                    "_com/audio/sound/sfxcgty01013.ogg",
                    "_com/audio/sound/sfxcgty01014.ogg",
                    "_com/audio/sound/sfxcgty01015.ogg",
                    "_com/audio/sound/sfxcgty01017.ogg",
                    "_com/audio/sound/sfxcgty01018.ogg",
                    "_com/audio/sound/sfxcgty01019.ogg",
                    "_com/audio/sound/sfxcgty01020.ogg",
                    "_com/audio/sound/sfxcgty01021.ogg",
                    "_com/audio/sound/sfxcgty01024.ogg",
                    "_com/audio/sound/sfxcgty01025.ogg",
                    "_com/audio/sound/sfxcgty01027.ogg",
                    "_com/audio/sound/sfxcgty01039.ogg",
                    "_com/audio/sound/sfxcgty01040.ogg",
                    "_com/audio/sound/sfxcgty01045.ogg",
                };

                /// <summary>
                /// Twenty-six sound paths shared by reference. A new number has to be added both to
                /// this list and to the constants, at the position where its number sorts.
                /// </summary>
                public static readonly string[] all = __all;
            }

            /// <summary>
            /// Voice clip paths. The first eighteen use ASCII code names and the other thirty use
            /// Chinese file names, all under "_com/audio/voice/".
            /// </summary>
            public static class voice 
            {
                // vcs11003.ogg
                public const string vcs11003_ogg = "_com/audio/voice/vcs11003.ogg";

                // vdt00033.ogg
                public const string vdt00033_ogg = "_com/audio/voice/vdt00033.ogg";

                // vhzty00001.ogg
                public const string vhzty00001_ogg = "_com/audio/voice/vhzty00001.ogg";

                // vhzty00002.ogg
                public const string vhzty00002_ogg = "_com/audio/voice/vhzty00002.ogg";

                // vhzty00003.ogg
                public const string vhzty00003_ogg = "_com/audio/voice/vhzty00003.ogg";

                // vhzty00004.ogg
                public const string vhzty00004_ogg = "_com/audio/voice/vhzty00004.ogg";

                // vhzty00005.ogg
                public const string vhzty00005_ogg = "_com/audio/voice/vhzty00005.ogg";

                // vhzty00006.ogg
                public const string vhzty00006_ogg = "_com/audio/voice/vhzty00006.ogg";

                // vhzty00007.ogg
                public const string vhzty00007_ogg = "_com/audio/voice/vhzty00007.ogg";

                // vhzty00008.ogg
                public const string vhzty00008_ogg = "_com/audio/voice/vhzty00008.ogg";

                // vhzty00009.ogg
                public const string vhzty00009_ogg = "_com/audio/voice/vhzty00009.ogg";

                // vhzty00010.ogg
                public const string vhzty00010_ogg = "_com/audio/voice/vhzty00010.ogg";

                // vhzty00011.ogg
                public const string vhzty00011_ogg = "_com/audio/voice/vhzty00011.ogg";

                // vhzty00012.ogg
                public const string vhzty00012_ogg = "_com/audio/voice/vhzty00012.ogg";

                // vhzty00013.ogg
                public const string vhzty00013_ogg = "_com/audio/voice/vhzty00013.ogg";

                // vhzty00014.ogg
                public const string vhzty00014_ogg = "_com/audio/voice/vhzty00014.ogg";

                // vhzty00015.ogg
                public const string vhzty00015_ogg = "_com/audio/voice/vhzty00015.ogg";

                // vjld08062.ogg
                public const string vjld08062_ogg = "_com/audio/voice/vjld08062.ogg";

                // 卧钩.ogg
                public const string _wo_gou_ogg = "_com/audio/voice/卧钩.ogg";

                // 弯钩.ogg
                public const string _wan_gou_ogg = "_com/audio/voice/弯钩.ogg";

                // 捺.ogg
                public const string _na_ogg = "_com/audio/voice/捺.ogg";

                // 提.ogg
                public const string _ti_ogg = "_com/audio/voice/提.ogg";

                // 撇.ogg
                public const string _pie_ogg = "_com/audio/voice/撇.ogg";

                // 撇折.ogg
                public const string _pie_zhe_ogg = "_com/audio/voice/撇折.ogg";

                // 撇点.ogg
                public const string _pie_dian_ogg = "_com/audio/voice/撇点.ogg";

                // 斜钩.ogg
                public const string _xie_gou_ogg = "_com/audio/voice/斜钩.ogg";

                // 横.ogg
                public const string _heng_ogg = "_com/audio/voice/横.ogg";

                // 横折.ogg
                public const string _heng_zhe_ogg = "_com/audio/voice/横折.ogg";

                // 横折弯.ogg
                public const string _heng_zhe_wan_ogg = "_com/audio/voice/横折弯.ogg";

                // 横折弯钩.ogg
                public const string _heng_zhe_wan_gou_ogg = "_com/audio/voice/横折弯钩.ogg";

                // 横折折.ogg
                public const string _heng_zhe_zhe_ogg = "_com/audio/voice/横折折.ogg";

                // 横折折折钩.ogg
                public const string _heng_zhe_zhe_zhe_gou_ogg = "_com/audio/voice/横折折折钩.ogg";

                // 横折折撇.ogg
                public const string _heng_zhe_zhe_pie_ogg = "_com/audio/voice/横折折撇.ogg";

                // 横折提.ogg
                public const string _heng_zhe_ti_ogg = "_com/audio/voice/横折提.ogg";

                // 横折钩.ogg
                public const string _heng_zhe_gou_ogg = "_com/audio/voice/横折钩.ogg";

                // 横撇.ogg
                public const string _heng_pie_ogg = "_com/audio/voice/横撇.ogg";

                // 横撇弯钩.ogg
                public const string _heng_pie_wan_gou_ogg = "_com/audio/voice/横撇弯钩.ogg";

                // 横斜钩.ogg
                public const string _heng_xie_gou_ogg = "_com/audio/voice/横斜钩.ogg";

                // 横钩.ogg
                public const string _heng_gou_ogg = "_com/audio/voice/横钩.ogg";

                // 点.ogg
                public const string _dian_ogg = "_com/audio/voice/点.ogg";

                // 竖.ogg
                public const string _shu_ogg = "_com/audio/voice/竖.ogg";

                // 竖弯.ogg
                public const string _shu_wan_ogg = "_com/audio/voice/竖弯.ogg";

                // 竖弯钩.ogg
                public const string _shu_wan_gou_ogg = "_com/audio/voice/竖弯钩.ogg";

                // 竖折.ogg
                public const string _shu_zhe_ogg = "_com/audio/voice/竖折.ogg";

                // 竖折折钩.ogg
                public const string _shu_zhe_zhe_gou_ogg = "_com/audio/voice/竖折折钩.ogg";

                // 竖折撇.ogg
                public const string _shu_zhe_pie_ogg = "_com/audio/voice/竖折撇.ogg";

                // 竖提.ogg
                public const string _shu_ti_ogg = "_com/audio/voice/竖提.ogg";

                // 竖钩.ogg
                public const string _shu_gou_ogg = "_com/audio/voice/竖钩.ogg";

                /// <summary>
                /// Forty-eight entries in character-code order. That puts every ASCII name ahead of
                /// the Chinese ones and groups names by first character, e.g. 横 (U+6A2A) before 点
                /// (U+70B9) before 竖 (U+7AD6). So 点.ogg sits at index 39, right after the thirteen
                /// names starting with 横 at indices 26 to 38.
                /// </summary>
                static readonly string[] __all = new string[] {
                    "_com/audio/voice/vcs11003.ogg",
                    "_com/audio/voice/vdt00033.ogg",
                    "_com/audio/voice/vhzty00001.ogg",
                    "_com/audio/voice/vhzty00002.ogg",
                    "_com/audio/voice/vhzty00003.ogg",
                    "_com/audio/voice/vhzty00004.ogg",
                    "_com/audio/voice/vhzty00005.ogg",
                    "_com/audio/voice/vhzty00006.ogg",
                    "_com/audio/voice/vhzty00007.ogg",
                    "_com/audio/voice/vhzty00008.ogg",
                    "_com/audio/voice/vhzty00009.ogg",
                    "_com/audio/voice/vhzty00010.ogg",
                    "_com/audio/voice/vhzty00011.ogg",
                    "_com/audio/voice/vhzty00012.ogg",
                    "_com/audio/voice/vhzty00013.ogg",
                    "_com/audio/voice/vhzty00014.ogg",
                    "_com/audio/voice/vhzty00015.ogg",
                    "_com/audio/voice/vjld08062.ogg",
                    "_com/audio/voice/卧钩.ogg",
                    "_com/audio/voice/弯钩.ogg",
                    "_com/audio/voice/捺.ogg",
                    "_com/audio/voice/提.ogg",
                    "_com/audio/voice/撇.ogg",
                    "_com/audio/voice/撇折.ogg",
                    "_com/audio/voice/撇点.ogg",
                    "_com/audio/voice/斜钩.ogg",
                    "_com/audio/voice/横.ogg",
                    "_com/audio/voice/横折.ogg",
                    "_com/audio/voice/横折弯.ogg",
                    "_com/audio/voice/横折弯钩.ogg",
                    "_com/audio/voice/横折折.ogg",
                    "_com/audio/voice/横折折折钩.ogg",
                    "_com/audio/voice/横折折撇.ogg",
                    "_com/audio/voice/横折提.ogg",
                    "_com/audio/voice/横折钩.ogg",
                    "_com/audio/voice/横撇.ogg",
                    "_com/audio/voice/横撇弯钩.ogg",
                    "_com/audio/voice/横斜钩.ogg",
                    "_com/audio/voice/横钩.ogg",
                    "_com/audio/voice/点.ogg",
                    "_com/audio/voice/竖.ogg",
                    "_com/audio/voice/竖弯.ogg",
                    "_com/audio/voice/竖弯钩.ogg",
                    "_com/audio/voice/竖折.ogg",
                    "_com/audio/voice/竖折折钩.ogg",
                    "_com/audio/voice/竖折撇.ogg",
                    "_com/audio/voice/竖提.ogg",
                    "_com/audio/voice/竖钩.ogg",
                };

                /// <summary>
                /// Forty-eight voice paths in one shared array. Looking up a path by name goes
                /// through the constants or a search of this list, since no dictionary is built
                /// here.
                /// </summary>
                public static readonly string[] all = __all;
            }
        }

        /// <summary>
        /// Material paths. screenmask_mat sits directly in this class, which has no __all or all,
        /// so that path appears in no array and is reached through its constant alone.
        /// </summary>
        public static class material 
        {
            // .screenmask.mat
            public const string screenmask_mat = "_com/material/screenmask.mat";

            /// <summary>
            /// Two brush materials, default and shadow. Both are plain string constants, so
            /// choosing one means passing the right field.
            /// </summary>
            public static class brush 
            {
                // .default.mat
                public const string default_mat = "_com/material/brush/default.mat";

                // .shadow.mat
                public const string shadow_mat = "_com/material/brush/shadow.mat";

                /// <summary>
                /// Two entries in constant order: default.mat at index 0 and shadow.mat at index 1.
                /// </summary>
                static readonly string[] __all = new string[] {
                    "_com/material/brush/default.mat",
                    "_com/material/brush/shadow.mat",
                };

                /// <summary>
                /// Exposes the two brush paths. As elsewhere, readonly stops the field from being
                /// reassigned but leaves its elements writable.
                /// </summary>
                public static readonly string[] all = __all;
            }

            /// <summary>
            /// Three materials. Two Chinese names differ only by a space and the digit 1 before the
            /// extension; the member names keep that difference as _1.
            /// </summary>
            public static class writingmat 
            {
                // .strokemat.mat
                public const string strokemat_mat = "_com/material/writingmat/strokemat.mat";

                // 写字笔刷 1.mat
                public const string _xie_zi_bi_shua_1_mat = "_com/material/writingmat/写字笔刷 1.mat";

                // 写字笔刷.mat
                public const string _xie_zi_bi_shua_mat = "_com/material/writingmat/写字笔刷.mat";

                /// <summary>
                /// Three entries. strokemat.mat leads because ASCII sorts first, and "写字笔刷 1.mat"
                /// precedes "写字笔刷.mat" because a space (0x20) has a lower code than a dot (0x2E).
                /// </summary>
                static readonly string[] __all = new string[] {
                    "_com/material/writingmat/strokemat.mat",
                    "_com/material/writingmat/写字笔刷 1.mat",
                    "_com/material/writingmat/写字笔刷.mat",
                };

                /// <summary>
                /// Three writing-material paths in the order listed above, shared with every
                /// caller.
                /// </summary>
                public static readonly string[] all = __all;
            }
        }

        /// <summary>
        /// Image paths grouped by subfolder. This class has no list of its own, so each subfolder's
        /// all must be read separately.
        /// </summary>
        public static class ui 
        {
            /// <summary>
            /// Seven PNG paths from one folder: four with ASCII names and three with Chinese names.
            /// </summary>
            public static class dynamicload 
            {
                // back.png
                public const string back_png = "_com/ui/dynamicload/back.png";

                // flower.png
                public const string flower_png = "_com/ui/dynamicload/flower.png";

                // pause.png
                public const string pause_png = "_com/ui/dynamicload/pause.png";

                // svip.png
                public const string svip_png = "_com/ui/dynamicload/svip.png";

                // 勾选.png
                public const string _gou_xuan_png = "_com/ui/dynamicload/勾选.png";

                // 小红花裂开效果.png
                public const string _xiao_hong_hua_lie_kai_xiao_guo_png = "_com/ui/dynamicload/小红花裂开效果.png";

                // 绿点.png
                public const string _lu_dian_png = "_com/ui/dynamicload/绿点.png";

                /// <summary>
                /// Seven entries. The ASCII names back, flower, pause and svip fill indices 0 to 3
                /// in alphabetical order, then the three Chinese names follow.
                /// </summary>
                static readonly string[] __all = new string[] {
                    "_com/ui/dynamicload/back.png",
                    "_com/ui/dynamicload/flower.png",
                    "_com/ui/dynamicload/pause.png",
                    "_com/ui/dynamicload/svip.png",
                    "_com/ui/dynamicload/勾选.png",
                    "_com/ui/dynamicload/小红花裂开效果.png",
                    "_com/ui/dynamicload/绿点.png",
                };

                /// <summary>
                /// Shares the seven image paths. A loop over it reaches the Chinese-named files
                /// last.
                /// </summary>
                public static readonly string[] all = __all;
            }

            /// <summary>
            /// Fifteen numbered PNGs whose two-digit suffix runs from 01 to 15 with no gaps. So
            /// each file's suffix is one more than its index in the list.
            /// </summary>
            public static class headicon 
            {
                // 头像01.png
                public const string _tou_xiang01_png = "_com/ui/headicon/头像01.png";

                // 头像02.png
                public const string _tou_xiang02_png = "_com/ui/headicon/头像02.png";

                // 头像03.png
                public const string _tou_xiang03_png = "_com/ui/headicon/头像03.png";

                // 头像04.png
                public const string _tou_xiang04_png = "_com/ui/headicon/头像04.png";

                // 头像05.png
                public const string _tou_xiang05_png = "_com/ui/headicon/头像05.png";

                // 头像06.png
                public const string _tou_xiang06_png = "_com/ui/headicon/头像06.png";

                // 头像07.png
                public const string _tou_xiang07_png = "_com/ui/headicon/头像07.png";

                // 头像08.png
                public const string _tou_xiang08_png = "_com/ui/headicon/头像08.png";

                // 头像09.png
                public const string _tou_xiang09_png = "_com/ui/headicon/头像09.png";

                // 头像10.png
                public const string _tou_xiang10_png = "_com/ui/headicon/头像10.png";

                // 头像11.png
                public const string _tou_xiang11_png = "_com/ui/headicon/头像11.png";

                // 头像12.png
                public const string _tou_xiang12_png = "_com/ui/headicon/头像12.png";

                // 头像13.png
                public const string _tou_xiang13_png = "_com/ui/headicon/头像13.png";

                // 头像14.png
                public const string _tou_xiang14_png = "_com/ui/headicon/头像14.png";

                // 头像15.png
                public const string _tou_xiang15_png = "_com/ui/headicon/头像15.png";

                /// <summary>
                /// Fifteen entries in numeric order. For a one-based number n, the path is all[n -
                /// 1]; n = 5 gives index 4 and 头像05.png. The zero padding keeps text order and
                /// numeric order the same.
                /// </summary>
                static readonly string[] __all = new string[] {
                    "_com/ui/headicon/头像01.png",
                    "_com/ui/headicon/头像02.png",
                    "_com/ui/headicon/头像03.png",
                    "_com/ui/headicon/头像04.png",
                    "_com/ui/headicon/头像05.png",
                    "_com/ui/headicon/头像06.png",
                    "_com/ui/headicon/头像07.png",
                    "_com/ui/headicon/头像08.png",
                    "_com/ui/headicon/头像09.png",
                    "_com/ui/headicon/头像10.png",
                    "_com/ui/headicon/头像11.png",
                    "_com/ui/headicon/头像12.png",
                    "_com/ui/headicon/头像13.png",
                    "_com/ui/headicon/头像14.png",
                    "_com/ui/headicon/头像15.png",
                };

                /// <summary>
                /// Only indices 0 through 14 exist, so reading all[15] throws
                /// IndexOutOfRangeException.
                /// </summary>
                public static readonly string[] all = __all;
            }

            /// <summary>
            /// Seven images. One is the standalone 笔刷 image; the other six form three pairs whose
            /// names share a prefix before the hyphen and end in 终点 or 起点.
            /// </summary>
            public static class writingui 
            {
                // 橙子-终点.png
                public const string _cheng_zi__zhong_dian_png = "_com/ui/writingui/橙子-终点.png";

                // 橙子-起点.png
                public const string _cheng_zi__qi_dian_png = "_com/ui/writingui/橙子-起点.png";

                // 笔刷.png
                public const string _bi_shua_png = "_com/ui/writingui/笔刷.png";

                // 草莓-终点.png
                public const string _cao_mei__zhong_dian_png = "_com/ui/writingui/草莓-终点.png";

                // 草莓-起点.png
                public const string _cao_mei__qi_dian_png = "_com/ui/writingui/草莓-起点.png";

                // 葡萄-终点.png
                public const string _pu_tao__zhong_dian_png = "_com/ui/writingui/葡萄-终点.png";

                // 葡萄-起点.png
                public const string _pu_tao__qi_dian_png = "_com/ui/writingui/葡萄-起点.png";

                /// <summary>
                /// Seven entries in character-code order. In each pair 终点 (U+7EC8) sorts before 起点
                /// (U+8D77), so the 终点 image takes the lower index.
                /// </summary>
                static readonly string[] __all = new string[] {
                    "_com/ui/writingui/橙子-终点.png",
                    "_com/ui/writingui/橙子-起点.png",
                    "_com/ui/writingui/笔刷.png",
                    "_com/ui/writingui/草莓-终点.png",
                    "_com/ui/writingui/草莓-起点.png",
                    "_com/ui/writingui/葡萄-终点.png",
                    "_com/ui/writingui/葡萄-起点.png",
                };

                /// <summary>
                /// Shares the seven writing-UI paths. Pair members sit at adjacent indices, e.g. 0
                /// and 1 for the 橙子 pair.
                /// </summary>
                public static readonly string[] all = __all;
            }

            /// <summary>
            /// Holds three subfolder classes and nothing else. There is no combined list, so
            /// gathering every path under "_com/ui/通用/" means joining the three all arrays.
            /// </summary>
            public static class _tong_yong 
            {
                /// <summary>
                /// Seven images, every value sharing the prefix "_com/ui/通用/下载/".
                /// </summary>
                public static class _xia_zai 
                {
                    // 下载.png
                    public const string _xia_zai_png = "_com/ui/通用/下载/下载.png";

                    // 下载中.png
                    public const string _xia_zai_zhong_png = "_com/ui/通用/下载/下载中.png";

                    // 下载进度条.png
                    public const string _xia_zai_jin_du_tiao_png = "_com/ui/通用/下载/下载进度条.png";

                    // 未下载.png
                    public const string _wei_xia_zai_png = "_com/ui/通用/下载/未下载.png";

                    // 沙漏.png
                    public const string _sha_lou_png = "_com/ui/通用/下载/沙漏.png";

                    // 进度圈.png
                    public const string _jin_du_quan_png = "_com/ui/通用/下载/进度圈.png";

                    // 进度圈底.png
                    public const string _jin_du_quan_di_png = "_com/ui/通用/下载/进度圈底.png";

                    /// <summary>
                    /// Seven entries in character-code order. The three names starting with 下载 come
                    /// first, and 进度圈 precedes 进度圈底 because a name sorts ahead of any longer name
                    /// that starts with it.
                    /// </summary>
                    static readonly string[] __all = new string[] {
                        "_com/ui/通用/下载/下载.png",
                        "_com/ui/通用/下载/下载中.png",
                        "_com/ui/通用/下载/下载进度条.png",
                        "_com/ui/通用/下载/未下载.png",
                        "_com/ui/通用/下载/沙漏.png",
                        "_com/ui/通用/下载/进度圈.png",
                        "_com/ui/通用/下载/进度圈底.png",
                    };

                    /// <summary>
                    /// Shares the seven download-folder images by reference.
                    /// </summary>
                    public static readonly string[] all = __all;
                }

                /// <summary>
                /// Fourteen images. A C# identifier cannot start with a digit, so digit-led names
                /// become members that begin with an underscore, e.g. 2号底板.png becomes
                /// _2_hao_di_ban_png. An ASCII letter in a name is joined without an underscore, as
                /// the r in _bang_ding_shou_ji_bei_jingr_png.
                /// </summary>
                public static class _di_ban 
                {
                    // 2号底板.png
                    public const string _2_hao_di_ban_png = "_com/ui/通用/底板/2号底板.png";

                    // 2号底板装饰1.png
                    public const string _2_hao_di_ban_zhuang_shi1_png = "_com/ui/通用/底板/2号底板装饰1.png";

                    // 2号底板装饰2.png
                    public const string _2_hao_di_ban_zhuang_shi2_png = "_com/ui/通用/底板/2号底板装饰2.png";

                    // 6号弹窗底板-2.png
                    public const string _6_hao_dan_chuang_di_ban_2_png = "_com/ui/通用/底板/6号弹窗底板-2.png";

                    // 6号弹窗底板-3.png
                    public const string _6_hao_dan_chuang_di_ban_3_png = "_com/ui/通用/底板/6号弹窗底板-3.png";

                    // 二维码底板.png
                    public const string _e_wei_ma_di_ban_png = "_com/ui/通用/底板/二维码底板.png";

                    // 底板.png
                    public const string _di_ban_png = "_com/ui/通用/底板/底板.png";

                    // 时间.png
                    public const string _shi_jian_png = "_com/ui/通用/底板/时间.png";

                    // 更换绑定手机.png
                    public const string _geng_huan_bang_ding_shou_ji_png = "_com/ui/通用/底板/更换绑定手机.png";

                    // 标题底板.png
                    public const string _biao_ti_di_ban_png = "_com/ui/通用/底板/标题底板.png";

                    // 汉字应用宝.png
                    public const string _han_zi_ying_yong_bao_png = "_com/ui/通用/底板/汉字应用宝.png";

                    // 电话.png
                    public const string _dian_hua_png = "_com/ui/通用/底板/电话.png";

                    // 绑定手机背景.png
                    public const string _bang_ding_shou_ji_bei_jing_png = "_com/ui/通用/底板/绑定手机背景.png";

                    // 绑定手机背景r.png
                    public const string _bang_ding_shou_ji_bei_jingr_png = "_com/ui/通用/底板/绑定手机背景r.png";

                    /// <summary>
                    /// Fourteen entries. The digit-led names sort first because digits have lower
                    /// codes than CJK characters, and 绑定手机背景.png precedes 绑定手机背景r.png because '.'
                    /// is lower than 'r'.
                    /// </summary>
                    static readonly string[] __all = new string[] {
                        "_com/ui/通用/底板/2号底板.png",
                        "_com/ui/通用/底板/2号底板装饰1.png",
                        "_com/ui/通用/底板/2号底板装饰2.png",
                        "_com/ui/通用/底板/6号弹窗底板-2.png",
                        "_com/ui/通用/底板/6号弹窗底板-3.png",
                        "_com/ui/通用/底板/二维码底板.png",
                        "_com/ui/通用/底板/底板.png",
                        "_com/ui/通用/底板/时间.png",
                        "_com/ui/通用/底板/更换绑定手机.png",
                        "_com/ui/通用/底板/标题底板.png",
                        "_com/ui/通用/底板/汉字应用宝.png",
                        "_com/ui/通用/底板/电话.png",
                        "_com/ui/通用/底板/绑定手机背景.png",
                        "_com/ui/通用/底板/绑定手机背景r.png",
                    };

                    /// <summary>
                    /// Shares those fourteen paths; index 0 is 2号底板.png.
                    /// </summary>
                    public static readonly string[] all = __all;
                }

                /// <summary>
                /// Thirteen button images. The first path holds the escaped character U+007F right
                /// after "按钮/", which the comment above it does not show, so retyping the name from
                /// that comment would give a different string; use the constant instead.
                /// </summary>
                public static class _an_niu 
                {
                    // 切换按钮.png
                    public const string __qie_huan_an_niu_png = "_com/ui/通用/按钮/\u007F切换按钮.png";

                    // 三角按钮.png
                    public const string _san_jiao_an_niu_png = "_com/ui/通用/按钮/三角按钮.png";

                    // 下载图标圆底.png
                    public const string _xia_zai_tu_biao_yuan_di_png = "_com/ui/通用/按钮/下载图标圆底.png";

                    // 会员中心.png
                    public const string _hui_yuan_zhong_xin_png = "_com/ui/通用/按钮/会员中心.png";

                    // 关闭.png
                    public const string _guan_bi_png = "_com/ui/通用/按钮/关闭.png";

                    // 关闭3.png
                    public const string _guan_bi3_png = "_com/ui/通用/按钮/关闭3.png";

                    // 分享icon.png
                    public const string _fen_xiangicon_png = "_com/ui/通用/按钮/分享icon.png";

                    // 圆角菱形icon下标底.png
                    public const string _yuan_jiao_ling_xingicon_xia_biao_di_png = "_com/ui/通用/按钮/圆角菱形icon下标底.png";

                    // 圆角菱形icon底.png
                    public const string _yuan_jiao_ling_xingicon_di_png = "_com/ui/通用/按钮/圆角菱形icon底.png";

                    // 白色按钮.png
                    public const string _bai_se_an_niu_png = "_com/ui/通用/按钮/白色按钮.png";

                    // 确定按钮.png
                    public const string _que_ding_an_niu_png = "_com/ui/通用/按钮/确定按钮.png";

                    // 通用白色确认按钮.png
                    public const string _tong_yong_bai_se_que_ren_an_niu_png = "_com/ui/通用/按钮/通用白色确认按钮.png";

                    // 黄色按钮.png
                    public const string _huang_se_an_niu_png = "_com/ui/通用/按钮/黄色按钮.png";

                    /// <summary>
                    /// Thirteen entries. The U+007F entry sorts first because that code is lower
                    /// than any CJK character, and it carries the same escape as its constant, so
                    /// equality checks between the two still hold.
                    /// </summary>
                    static readonly string[] __all = new string[] {
                        "_com/ui/通用/按钮/\u007F切换按钮.png",
                        "_com/ui/通用/按钮/三角按钮.png",
                        "_com/ui/通用/按钮/下载图标圆底.png",
                        "_com/ui/通用/按钮/会员中心.png",
                        "_com/ui/通用/按钮/关闭.png",
                        "_com/ui/通用/按钮/关闭3.png",
                        "_com/ui/通用/按钮/分享icon.png",
                        "_com/ui/通用/按钮/圆角菱形icon下标底.png",
                        "_com/ui/通用/按钮/圆角菱形icon底.png",
                        "_com/ui/通用/按钮/白色按钮.png",
                        "_com/ui/通用/按钮/确定按钮.png",
                        "_com/ui/通用/按钮/通用白色确认按钮.png",
                        "_com/ui/通用/按钮/黄色按钮.png",
                    };

                    /// <summary>
                    /// Shares the thirteen button paths. all[0] is the path that contains U+007F,
                    /// and every other entry is plain text.
                    /// </summary>
                    public static readonly string[] all = __all;
                }
            }
        }
    }
}
