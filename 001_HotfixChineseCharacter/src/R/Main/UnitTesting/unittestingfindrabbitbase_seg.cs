/*
 * Maps asset files to compile-time string constants, grouped first by segment folder (the outer
 * classes, one per ".seg" folder) and then by asset subfolder (the nested classes). Each path is
 * relative and uses forward slashes: the segment folder, then the subfolder that the nested class
 * mirrors, then the file name with its extension. Most groups also expose an `all` array holding
 * every constant of that group in declaration order, so callers can loop over a whole group. There
 * are no methods or mutable fields here, so nothing depends on call order. Loading and caching
 * happen wherever these strings are passed, not here.
 */
namespace Hotfix.ChineseCharacter.R.Main.UnitTesting
{
    /// <summary>
    /// Holds paths under the "unittestingfindrabbitbase.seg" folder. Unlike the skewer and undersea
    /// classes, it has no top-level `.unity` scene constant.
    /// </summary>
    public static class unittestingfindrabbitbase_seg
    {
        /// <summary>
        /// Six prefab paths. Each identifier is the file name lowercased, with the dot before the
        /// extension turned into an underscore.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Because these are `const`, the compiler copies the literal into every assembly that
            /// references it. Editing a path therefore takes effect in a calling assembly only
            /// after that assembly is rebuilt too.
            /// </summary>
            public const string cake_prefab = "unittestingfindrabbitbase.seg/prefab/cake.prefab";
            public const string footmark_prefab = "unittestingfindrabbitbase.seg/prefab/footmark.prefab";
            public const string mask_prefab = "unittestingfindrabbitbase.seg/prefab/mask.prefab";
            public const string player_prefab = "unittestingfindrabbitbase.seg/prefab/player.prefab";
            public const string rabbithouse_prefab = "unittestingfindrabbitbase.seg/prefab/rabbithouse.prefab";
            public const string windmask_prefab = "unittestingfindrabbitbase.seg/prefab/windmask.prefab";
            /// <summary>
            /// Built once, when the nested class is first initialized, from the six constants above
            /// and in the same order. A constant added to this class is not part of the loop over
            /// `all` unless it is also appended here.
            /// </summary>
            public static readonly string[] all = new string[]{
                cake_prefab,
                footmark_prefab,
                mask_prefab,
                player_prefab,
                rabbithouse_prefab,
                windmask_prefab,
            };
        }

        /// <summary>
        /// Audio paths for this segment. The background track sits directly in this class, and its
        /// path has no extra folder level between "audio/" and the file name.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// This constant lives outside both nested `all` arrays, so a loop over `sound.all` or
            /// `voice.all` never includes it. Any preload of the whole audio group has to name it
            /// separately.
            /// </summary>
            public const string bgmcgcs017_ogg = "unittestingfindrabbitbase.seg/audio/bgmcgcs017.ogg";

            /// <summary>
            /// The nested class adds the "sound/" folder level to each path, matching the folder
            /// the files sit in.
            /// </summary>
            public static class sound
            {
                public const string sfxcgcs057_ogg = "unittestingfindrabbitbase.seg/audio/sound/sfxcgcs057.ogg";
                public const string sfxcgcs081_ogg = "unittestingfindrabbitbase.seg/audio/sound/sfxcgcs081.ogg";
                public const string sfxcgcs089_ogg = "unittestingfindrabbitbase.seg/audio/sound/sfxcgcs089.ogg";
                public const string sfxcgcs090_ogg = "unittestingfindrabbitbase.seg/audio/sound/sfxcgcs090.ogg";
                public const string sfxcgcs091_ogg = "unittestingfindrabbitbase.seg/audio/sound/sfxcgcs091.ogg";
                public const string sfxcgcs092_ogg = "unittestingfindrabbitbase.seg/audio/sound/sfxcgcs092.ogg";
                public const string sfxcgcs093_ogg = "unittestingfindrabbitbase.seg/audio/sound/sfxcgcs093.ogg";
                public const string sfxcgcs094_ogg = "unittestingfindrabbitbase.seg/audio/sound/sfxcgcs094.ogg";
                public const string sfxcgcs096_ogg = "unittestingfindrabbitbase.seg/audio/sound/sfxcgcs096.ogg";
                public const string sfxcgcs097_ogg = "unittestingfindrabbitbase.seg/audio/sound/sfxcgcs097.ogg";
                /// <summary>
                /// Ten entries, matching the ten constants above one for one. The numeric suffixes
                /// are not consecutive, and the array keeps exactly the files declared, with no
                /// padding for the gaps.
                /// </summary>
                public static readonly string[] all = new string[]{
                    sfxcgcs057_ogg,
                    sfxcgcs081_ogg,
                    sfxcgcs089_ogg,
                    sfxcgcs090_ogg,
                    sfxcgcs091_ogg,
                    sfxcgcs092_ogg,
                    sfxcgcs093_ogg,
                    sfxcgcs094_ogg,
                    sfxcgcs096_ogg,
                    sfxcgcs097_ogg,
                };
            }

            /// <summary>
            /// Voice clips live under "audio/voice/". The five names run without gaps from 02007 to
            /// 02011.
            /// </summary>
            public static class voice
            {
                public const string vcs02007_ogg = "unittestingfindrabbitbase.seg/audio/voice/vcs02007.ogg";
                public const string vcs02008_ogg = "unittestingfindrabbitbase.seg/audio/voice/vcs02008.ogg";
                public const string vcs02009_ogg = "unittestingfindrabbitbase.seg/audio/voice/vcs02009.ogg";
                public const string vcs02010_ogg = "unittestingfindrabbitbase.seg/audio/voice/vcs02010.ogg";
                public const string vcs02011_ogg = "unittestingfindrabbitbase.seg/audio/voice/vcs02011.ogg";
                /// <summary>
                /// Five entries in declaration order. Code that picks a clip by its index in this
                /// array would get a different file if the order were changed.
                /// </summary>
                public static readonly string[] all = new string[]{
                    vcs02007_ogg,
                    vcs02008_ogg,
                    vcs02009_ogg,
                    vcs02010_ogg,
                    vcs02011_ogg,
                };
            }
        }

        /// <summary>
        /// This group has only one constant and no `all` array, so a caller that walks every `all`
        /// array never reaches this file.
        /// </summary>
        public static class ui
        {
            /// <summary>
            /// The identifier begins with an underscore because the file name is not ASCII. The
            /// extension still shows up as the "_png" suffix.
            /// </summary>
            public const string _xiao_la_dian_png = "unittestingfindrabbitbase.seg/ui/小蓝点.png";
        }
    }

    /// <summary>
    /// Holds paths under "unittestingmagicpotionbase.seg". It is laid out like the class above, but
    /// adds texture and ui groups that do have `all` arrays. Like that class, it has no scene
    /// constant.
    /// </summary>
    public static class unittestingmagicpotionbase_seg
    {
        /// <summary>
        /// Five prefab paths. The "ui_wnd_" prefix is part of the file name and is kept in the
        /// identifier unchanged.
        /// </summary>
        public static class prefab
        {
            public const string battery_prefab = "unittestingmagicpotionbase.seg/prefab/battery.prefab";
            public const string dessertmonsterhouse_prefab = "unittestingmagicpotionbase.seg/prefab/dessertmonsterhouse.prefab";
            public const string grassmonsterhouse_prefab = "unittestingmagicpotionbase.seg/prefab/grassmonsterhouse.prefab";
            public const string monsterhouse_prefab = "unittestingmagicpotionbase.seg/prefab/monsterhouse.prefab";
            public const string ui_wnd_hpbar_prefab = "unittestingmagicpotionbase.seg/prefab/ui_wnd_hpbar.prefab";
            /// <summary>
            /// Five entries, listed alphabetically by file name, just as the constants are
            /// declared.
            /// </summary>
            public static readonly string[] all = new string[]{
                battery_prefab,
                dessertmonsterhouse_prefab,
                grassmonsterhouse_prefab,
                monsterhouse_prefab,
                ui_wnd_hpbar_prefab,
            };
        }

        /// <summary>
        /// Texture paths sit under a "texture/" folder, kept apart from the "ui/" folder below even
        /// though both hold `.png` files.
        /// </summary>
        public static class texture
        {
            public const string _da_zhun_xin_png = "unittestingmagicpotionbase.seg/texture/大准心.png";
            public const string _xiao_zhun_xin_png = "unittestingmagicpotionbase.seg/texture/小准心.png";
            /// <summary>
            /// Two entries. Both file names are non-ASCII, so both identifiers start with an
            /// underscore.
            /// </summary>
            public static readonly string[] all = new string[]{
                _da_zhun_xin_png,
                _xiao_zhun_xin_png,
            };
        }

        /// <summary>
        /// Three `.png` paths under "ui/". Unlike the find-rabbit ui group, this one has an `all`
        /// array.
        /// </summary>
        public static class ui
        {
            public const string _xue_liang_tiao__xin_png = "unittestingmagicpotionbase.seg/ui/血量条-心.png";
            public const string _xue_liang_tiao_png = "unittestingmagicpotionbase.seg/ui/血量条.png";
            public const string _xue_liang_jin_du_tiao_png = "unittestingmagicpotionbase.seg/ui/血量进度条.png";
            /// <summary>
            /// The array order follows the declarations: the two shorter file names first, then the
            /// longer one.
            /// </summary>
            public static readonly string[] all = new string[]{
                _xue_liang_tiao__xin_png,
                _xue_liang_tiao_png,
                _xue_liang_jin_du_tiao_png,
            };
        }


        /// <summary>
        /// This audio layout matches the find-rabbit segment: one background track directly under
        /// "audio/", plus nested sound and voice groups.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// The background track is not listed in either nested `all` array.
            /// </summary>
            public const string bgmcgcs026_ogg = "unittestingmagicpotionbase.seg/audio/bgmcgcs026.ogg";

            /// <summary>
            /// Eight sound-effect paths. Their number range does not overlap the sound numbers of
            /// the other segments in this namespace.
            /// </summary>
            public static class sound
            {
                public const string sfxcgcs027_ogg = "unittestingmagicpotionbase.seg/audio/sound/sfxcgcs027.ogg";
                public const string sfxcgcs030_ogg = "unittestingmagicpotionbase.seg/audio/sound/sfxcgcs030.ogg";
                public const string sfxcgcs039_ogg = "unittestingmagicpotionbase.seg/audio/sound/sfxcgcs039.ogg";
                public const string sfxcgcs049_ogg = "unittestingmagicpotionbase.seg/audio/sound/sfxcgcs049.ogg";
                public const string sfxcgcs050_ogg = "unittestingmagicpotionbase.seg/audio/sound/sfxcgcs050.ogg";
                public const string sfxcgcs051_ogg = "unittestingmagicpotionbase.seg/audio/sound/sfxcgcs051.ogg";
                public const string sfxcgcs054_ogg = "unittestingmagicpotionbase.seg/audio/sound/sfxcgcs054.ogg";
                public const string sfxcgcs055_ogg = "unittestingmagicpotionbase.seg/audio/sound/sfxcgcs055.ogg";
                /// <summary>
                /// Eight entries, one for each constant above, in ascending numeric order.
                /// </summary>
                public static readonly string[] all = new string[]{
                    sfxcgcs027_ogg,
                    sfxcgcs030_ogg,
                    sfxcgcs039_ogg,
                    sfxcgcs049_ogg,
                    sfxcgcs050_ogg,
                    sfxcgcs051_ogg,
                    sfxcgcs054_ogg,
                    sfxcgcs055_ogg,
                };
            }

            /// <summary>
            /// Five voice clips, numbered 01001 to 01005 with no gaps.
            /// </summary>
            public static class voice
            {
                public const string vcs01001_ogg = "unittestingmagicpotionbase.seg/audio/voice/vcs01001.ogg";
                public const string vcs01002_ogg = "unittestingmagicpotionbase.seg/audio/voice/vcs01002.ogg";
                public const string vcs01003_ogg = "unittestingmagicpotionbase.seg/audio/voice/vcs01003.ogg";
                public const string vcs01004_ogg = "unittestingmagicpotionbase.seg/audio/voice/vcs01004.ogg";
                public const string vcs01005_ogg = "unittestingmagicpotionbase.seg/audio/voice/vcs01005.ogg";
                /// <summary>
                /// Five entries in declaration order.
                /// </summary>
                public static readonly string[] all = new string[]{
                    vcs01001_ogg,
                    vcs01002_ogg,
                    vcs01003_ogg,
                    vcs01004_ogg,
                    vcs01005_ogg,
                };
            }
        }

    }

    /// <summary>
    /// Holds paths under "unittestingskewer.seg". It is the first outer class here with a scene
    /// file sitting directly in the segment folder.
    /// </summary>
    public static class unittestingskewer_seg
    {
        /// <summary>
        /// A `.unity` scene path with no subfolder. Since it is declared in the outer class, no
        /// `all` array lists it.
        /// </summary>
        public const string unittestingskewer_unity = "unittestingskewer.seg/unittestingskewer.unity";

        /// <summary>
        /// Two window prefabs. Both names carry the "ui_wnd_" prefix.
        /// </summary>
        public static class prefab
        {
            public const string ui_wnd_finisheffect_prefab = "unittestingskewer.seg/prefab/ui_wnd_finisheffect.prefab";
            public const string ui_wnd_skewerimaginebox_prefab = "unittestingskewer.seg/prefab/ui_wnd_skewerimaginebox.prefab";
            /// <summary>
            /// Two entries in declaration order.
            /// </summary>
            public static readonly string[] all = new string[]{
                ui_wnd_finisheffect_prefab,
                ui_wnd_skewerimaginebox_prefab,
            };
        }

        /// <summary>
        /// Same three-part audio layout as the two segments above.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// The background track, kept out of both nested `all` arrays like the others.
            /// </summary>
            public const string bgmcgcs002_ogg = "unittestingskewer.seg/audio/bgmcgcs002.ogg";

            /// <summary>
            /// Sixteen sound-effect paths. Number 004 is absent, and 012 has an extra "_1" variant.
            /// </summary>
            public static class sound
            {
                public const string sfxcgcs001_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs001.ogg";
                public const string sfxcgcs002_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs002.ogg";
                public const string sfxcgcs003_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs003.ogg";
                public const string sfxcgcs005_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs005.ogg";
                public const string sfxcgcs006_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs006.ogg";
                public const string sfxcgcs007_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs007.ogg";
                public const string sfxcgcs008_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs008.ogg";
                public const string sfxcgcs009_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs009.ogg";
                public const string sfxcgcs010_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs010.ogg";
                public const string sfxcgcs011_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs011.ogg";
                public const string sfxcgcs012_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs012.ogg";
                /// <summary>
                /// The "_1" is part of the file name, so the identifier keeps it ahead of the
                /// "_ogg" suffix. It sorts right after its base name both here and in `all`.
                /// </summary>
                public const string sfxcgcs012_1_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs012_1.ogg";
                public const string sfxcgcs013_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs013.ogg";
                public const string sfxcgcs014_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs014.ogg";
                public const string sfxcgcs015_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs015.ogg";
                public const string sfxcgcs016_ogg = "unittestingskewer.seg/audio/sound/sfxcgcs016.ogg";
                /// <summary>
                /// Sixteen entries, matching the constants one for one and including the "_1"
                /// variant in its declared position.
                /// </summary>
                public static readonly string[] all = new string[]{
                    sfxcgcs001_ogg,
                    sfxcgcs002_ogg,
                    sfxcgcs003_ogg,
                    sfxcgcs005_ogg,
                    sfxcgcs006_ogg,
                    sfxcgcs007_ogg,
                    sfxcgcs008_ogg,
                    sfxcgcs009_ogg,
                    sfxcgcs010_ogg,
                    sfxcgcs011_ogg,
                    sfxcgcs012_ogg,
                    sfxcgcs012_1_ogg,
                    sfxcgcs013_ogg,
                    sfxcgcs014_ogg,
                    sfxcgcs015_ogg,
                    sfxcgcs016_ogg,
                };
            }
            /// <summary>
            /// Five voice paths, numbered 04001 to 04005.
            /// </summary>
            public static class voice
            {
                public const string vcs04001_ogg = "unittestingskewer.seg/audio/voice/vcs04001.ogg";
                public const string vcs04002_ogg = "unittestingskewer.seg/audio/voice/vcs04002.ogg";
                public const string vcs04003_ogg = "unittestingskewer.seg/audio/voice/vcs04003.ogg";
                public const string vcs04004_ogg = "unittestingskewer.seg/audio/voice/vcs04004.ogg";
                public const string vcs04005_ogg = "unittestingskewer.seg/audio/voice/vcs04005.ogg";
                /// <summary>
                /// Five entries in declaration order.
                /// </summary>
                public static readonly string[] all = new string[]{
                    vcs04001_ogg,
                    vcs04002_ogg,
                    vcs04003_ogg,
                    vcs04004_ogg,
                    vcs04005_ogg,
                };
            }
        }

        /// <summary>
        /// This group has one render-texture constant and no `all` array. It is declared after the
        /// audio class, and that order has no effect on the values.
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// The extension is ".rendertexture", and it appears as the "_rendertexture" suffix in
            /// the identifier. The non-ASCII file name gives the leading underscore.
            /// </summary>
            public const string _dao_ju_tou_ying_rendertexture = "unittestingskewer.seg/texture/道具投影.rendertexture";
        }

    }

    /// <summary>
    /// Holds paths under "unittestingunderseafishing.seg". It has the most groups of any segment
    /// here: animator controllers, materials, prefabs, a three-way audio split, and a folder named
    /// after the segment itself.
    /// </summary>
    public static class unittestingunderseafishing_seg
    {
        /// <summary>
        /// A scene path sitting directly in the segment folder, just like the skewer scene
        /// constant, and likewise not listed in any `all` array.
        /// </summary>
        public const string unittestingunderseafishing_unity = "unittestingunderseafishing.seg/unittestingunderseafishing.unity";

        /// <summary>
        /// Twelve ".controller" paths under "animator/". Most names are non-ASCII, so most
        /// identifiers start with an underscore.
        /// </summary>
        public static class animator
        {
            /// <summary>
            /// This file name mixes non-ASCII text with "@" and "_noani_0". The identifier keeps
            /// "noani_0" as it stands and ends in "_controller".
            /// </summary>
            public const string _han_zi__dian_yao_noani_0_controller = "unittestingunderseafishing.seg/animator/汉字@电鳐_noani_0.controller";
            public const string _hai_di_wu_zei_controller = "unittestingunderseafishing.seg/animator/海底乌贼.controller";
            public const string _hai_di_jian_yu_controller = "unittestingunderseafishing.seg/animator/海底剑鱼.controller";
            public const string _hai_di_duo_bao_controller = "unittestingunderseafishing.seg/animator/海底多宝.controller";
            public const string _hai_di_tian_shi_yu_controller = "unittestingunderseafishing.seg/animator/海底天使鱼.controller";
            public const string _hai_di_tai_yi_controller = "unittestingunderseafishing.seg/animator/海底太一.controller";
            public const string _hai_di_xiao_chou_yu_controller = "unittestingunderseafishing.seg/animator/海底小丑鱼.controller";
            public const string _hai_di_he_tun_controller = "unittestingunderseafishing.seg/animator/海底河豚.controller";
            public const string _hai_di_hai_gui_controller = "unittestingunderseafishing.seg/animator/海底海龟.controller";
            public const string _hai_di_yu_wang_controller = "unittestingunderseafishing.seg/animator/海底渔网.controller";
            public const string _hai_di_yu_tong_controller = "unittestingunderseafishing.seg/animator/海底鱼桶.controller";
            public const string _deng_long_yu_controller = "unittestingunderseafishing.seg/animator/灯笼鱼.controller";
            
            /// <summary>
            /// Twelve entries in declaration order.
            /// </summary>
            public static readonly string[] all = new string[]{
                _han_zi__dian_yao_noani_0_controller,
                _hai_di_wu_zei_controller,
                _hai_di_jian_yu_controller,
                _hai_di_duo_bao_controller,
                _hai_di_tian_shi_yu_controller,
                _hai_di_tai_yi_controller,
                _hai_di_xiao_chou_yu_controller,
                _hai_di_he_tun_controller,
                _hai_di_hai_gui_controller,
                _hai_di_yu_wang_controller,
                _hai_di_yu_tong_controller,
                _deng_long_yu_controller,
            };
        }

        /// <summary>
        /// Two ".mat" paths. One name is ASCII and keeps its plain lowercase form; the other is
        /// non-ASCII and starts with an underscore.
        /// </summary>
        public static class material
        {
            public const string underseadrawmask_mat = "unittestingunderseafishing.seg/material/underseadrawmask.mat";
            public const string _diao_yu_xian_mat = "unittestingunderseafishing.seg/material/钓鱼线.mat";
            
            /// <summary>
            /// Two entries, with the ASCII-named material listed first, as declared.
            /// </summary>
            public static readonly string[] all = new string[]{
                underseadrawmask_mat,
                _diao_yu_xian_mat,
            };
        }
        
        /// <summary>
        /// Nine prefab paths: one window prefab and eight prefabs with non-ASCII names.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// The literal is split onto the next line only for layout. The constant is still one
            /// compile-time string, and the window prefab comes first in `all` below.
            /// </summary>
            public const string ui_wnd_underseafishingimaginebox_prefab = 
                "unittestingunderseafishing.seg/prefab/ui_wnd_underseafishingimaginebox.prefab";
            public const string _wu_zei_prefab = "unittestingunderseafishing.seg/prefab/乌贼.prefab";
            public const string _jian_yu_prefab = "unittestingunderseafishing.seg/prefab/剑鱼.prefab";
            public const string _tian_shi_yu_prefab = "unittestingunderseafishing.seg/prefab/天使鱼.prefab";
            public const string _xiao_chou_yu_prefab = "unittestingunderseafishing.seg/prefab/小丑鱼.prefab";
            public const string _he_tun_prefab = "unittestingunderseafishing.seg/prefab/河豚.prefab";
            public const string _hai_gui_prefab = "unittestingunderseafishing.seg/prefab/海龟.prefab";
            public const string _deng_long_yu_prefab = "unittestingunderseafishing.seg/prefab/灯笼鱼.prefab";
            public const string _dian_yao_prefab = "unittestingunderseafishing.seg/prefab/电鳐.prefab";
            /// <summary>
            /// Nine entries, starting with the window prefab and then following the declarations.
            /// </summary>
            public static readonly string[] all = new string[]{
                ui_wnd_underseafishingimaginebox_prefab,
                _wu_zei_prefab,
                _jian_yu_prefab,
                _tian_shi_yu_prefab,
                _xiao_chou_yu_prefab,
                _he_tun_prefab,
                _hai_gui_prefab,
                _deng_long_yu_prefab,
                _dian_yao_prefab,
            };
        }


        /// <summary>
        /// Unlike the other three segments, this audio class declares no background track at its
        /// own level. The track sits in a nested `bgm` class whose path adds a "bgm/" folder.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Twenty-two sound-effect paths, in two number runs: 098 to 107 and 150 to 160.
            /// </summary>
            public static class sound
            {
                public const string sfxcgcs098_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs098.ogg";
                public const string sfxcgcs099_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs099.ogg";
                public const string sfxcgcs100_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs100.ogg";
                public const string sfxcgcs101_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs101.ogg";
                /// <summary>
                /// Number 101 has two extra variants, "_1" and "_2", both kept in the identifiers
                /// and in `all`, right after the base file.
                /// </summary>
                public const string sfxcgcs101_1_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs101_1.ogg";
                public const string sfxcgcs101_2_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs101_2.ogg";
                public const string sfxcgcs103_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs103.ogg";
                public const string sfxcgcs104_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs104.ogg";
                public const string sfxcgcs105_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs105.ogg";
                public const string sfxcgcs106_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs106.ogg";
                public const string sfxcgcs107_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs107.ogg";
                public const string sfxcgcs150_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs150.ogg";
                public const string sfxcgcs151_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs151.ogg";
                public const string sfxcgcs152_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs152.ogg";
                public const string sfxcgcs153_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs153.ogg";
                public const string sfxcgcs154_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs154.ogg";
                public const string sfxcgcs155_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs155.ogg";
                public const string sfxcgcs156_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs156.ogg";
                public const string sfxcgcs157_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs157.ogg";
                public const string sfxcgcs158_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs158.ogg";
                public const string sfxcgcs159_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs159.ogg";
                public const string sfxcgcs160_ogg = "unittestingunderseafishing.seg/audio/sound/sfxcgcs160.ogg";
                /// <summary>
                /// Twenty-two entries, matching the declarations one for one, so a loop over this
                /// array covers both number runs.
                /// </summary>
                public static readonly string[] all = new string[]{
                    sfxcgcs098_ogg,
                    sfxcgcs099_ogg,
                    sfxcgcs100_ogg,
                    sfxcgcs101_ogg,
                    sfxcgcs101_1_ogg,
                    sfxcgcs101_2_ogg,
                    sfxcgcs103_ogg,
                    sfxcgcs104_ogg,
                    sfxcgcs105_ogg,
                    sfxcgcs106_ogg,
                    sfxcgcs107_ogg,
                    sfxcgcs150_ogg,
                    sfxcgcs151_ogg,
                    sfxcgcs152_ogg,
                    sfxcgcs153_ogg,
                    sfxcgcs154_ogg,
                    sfxcgcs155_ogg,
                    sfxcgcs156_ogg,
                    sfxcgcs157_ogg,
                    sfxcgcs158_ogg,
                    sfxcgcs159_ogg,
                    sfxcgcs160_ogg,
                };
            }
            /// <summary>
            /// Ten voice paths from two number series, 05xxx and 08xxx, all in the same
            /// "audio/voice/" folder.
            /// </summary>
            public static class voice
            {
                public const string vcs05001_ogg = "unittestingunderseafishing.seg/audio/voice/vcs05001.ogg";
                public const string vcs05002_ogg = "unittestingunderseafishing.seg/audio/voice/vcs05002.ogg";
                public const string vcs05003_ogg = "unittestingunderseafishing.seg/audio/voice/vcs05003.ogg";
                public const string vcs05004_ogg = "unittestingunderseafishing.seg/audio/voice/vcs05004.ogg";
                public const string vcs05005_ogg = "unittestingunderseafishing.seg/audio/voice/vcs05005.ogg";
                public const string vcs05006_ogg = "unittestingunderseafishing.seg/audio/voice/vcs05006.ogg";
                /// <summary>
                /// The 08xxx series starts here. It still belongs to this segment and is listed in
                /// the same `all` array as the 05xxx clips.
                /// </summary>
                public const string vcs08001_ogg = "unittestingunderseafishing.seg/audio/voice/vcs08001.ogg";
                public const string vcs08002_ogg = "unittestingunderseafishing.seg/audio/voice/vcs08002.ogg";
                public const string vcs08003_ogg = "unittestingunderseafishing.seg/audio/voice/vcs08003.ogg";
                public const string vcs08004_ogg = "unittestingunderseafishing.seg/audio/voice/vcs08004.ogg";
                
                /// <summary>
                /// Ten entries: six from the first series followed by four from the second.
                /// </summary>
                public static readonly string[] all = new string[]{
                    vcs05001_ogg,
                    vcs05002_ogg,
                    vcs05003_ogg,
                    vcs05004_ogg,
                    vcs05005_ogg,
                    vcs05006_ogg,
                    vcs08001_ogg,
                    vcs08002_ogg,
                    vcs08003_ogg,
                    vcs08004_ogg,
                };
            }
            /// <summary>
            /// A single-constant group with no `all` array. Loops over `sound.all` or `voice.all`
            /// never return this track.
            /// </summary>
            public static class bgm
            {
                /// <summary>
                /// The path includes "audio/bgm/", while the other segments keep their background
                /// tracks directly under "audio/".
                /// </summary>
                public const string bgmcgcs099_ogg = "unittestingunderseafishing.seg/audio/bgm/bgmcgcs099.ogg";
                
            }
        }

        /// <summary>
        /// The nested class takes its name from the segment folder because the file sits in a
        /// subfolder of that same name.
        /// </summary>
        public static class unittestingunderseafishing
        {
            /// <summary>
            /// The hyphen in "navmesh-plane" cannot appear in a C# identifier, so it becomes an
            /// underscore in the constant name. The path string keeps the hyphen.
            /// </summary>
            public const string navmesh_plane_asset = "unittestingunderseafishing.seg/unittestingunderseafishing/navmesh-plane.asset";
        }
    }
}
