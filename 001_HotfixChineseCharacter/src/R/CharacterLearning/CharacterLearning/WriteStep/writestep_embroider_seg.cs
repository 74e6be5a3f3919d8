/*
 * Holds the relative paths of the asset files in four segment folders as compile-time string
 * constants, with one static class per folder and nested static classes that mirror each
 * subfolder, such as prefab, ui, audio/sound, audio/voice, texture, animation and material. Each
 * path is the segment folder name, then the subfolder chain, then the file name with its
 * extension. Each constant name is that file name with the dot before the extension turned into an
 * underscore, except for files with non-ASCII names, whose constants use a different ASCII
 * spelling. Most subfolder classes also expose an all array of their own constants, so a caller
 * can iterate a whole group without naming each entry. These values are the only state here, and
 * nothing in this code checks that the files exist.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep {
    /// <summary>
    /// Paths under writestep_embroider.seg. Its ui group has a third entry, start_free_png, that
    /// the fishing and icecream segments lack, and its texture group has a single constant and no
    /// all array.
    /// </summary>
    public static class writestep_embroider_seg {
        /// <summary>
        /// Fourteen prefab paths: two with ASCII names and twelve whose file names share one
        /// non-ASCII prefix. For those twelve the identifier is an ASCII spelling with a leading
        /// underscore and doubled underscores, not the file name itself, so search by the path
        /// string when tracing where one of these prefabs is used.
        /// </summary>
        public static class prefab {
            /// <summary>writestep_embroider.seg/prefab/taiyi.prefab</summary>
            public const string taiyi_prefab = "writestep_embroider.seg/prefab/taiyi.prefab";

            /// <summary>writestep_embroider.seg/prefab/w_embroider.prefab</summary>
            public const string w_embroider_prefab = "writestep_embroider.seg/prefab/w_embroider.prefab";

            /// <summary>writestep_embroider.seg/prefab/固定反馈物_公主裙.prefab</summary>
            public const string _gu_ding_fan_kui_wu__gong_zhu_qun_prefab = "writestep_embroider.seg/prefab/固定反馈物_公主裙.prefab";

            /// <summary>writestep_embroider.seg/prefab/固定反馈物_坐月亮的兔子.prefab</summary>
            public const string _gu_ding_fan_kui_wu__zuo_yue_liang_de_tu_zi_prefab = "writestep_embroider.seg/prefab/固定反馈物_坐月亮的兔子.prefab";

            /// <summary>writestep_embroider.seg/prefab/固定反馈物_宇航员.prefab</summary>
            public const string _gu_ding_fan_kui_wu__yu_hang_yuan_prefab = "writestep_embroider.seg/prefab/固定反馈物_宇航员.prefab";

            /// <summary>writestep_embroider.seg/prefab/固定反馈物_小动物野餐.prefab</summary>
            public const string _gu_ding_fan_kui_wu__xiao_dong_wu_ye_can_prefab = "writestep_embroider.seg/prefab/固定反馈物_小动物野餐.prefab";

            /// <summary>writestep_embroider.seg/prefab/固定反馈物_小火箭.prefab</summary>
            public const string _gu_ding_fan_kui_wu__xiao_huo_jian_prefab = "writestep_embroider.seg/prefab/固定反馈物_小火箭.prefab";

            /// <summary>writestep_embroider.seg/prefab/固定反馈物_小精灵花园.prefab</summary>
            public const string _gu_ding_fan_kui_wu__xiao_jing_ling_hua_yuan_prefab = "writestep_embroider.seg/prefab/固定反馈物_小精灵花园.prefab";

            /// <summary>writestep_embroider.seg/prefab/固定反馈物_抱着爱心的小熊.prefab</summary>
            public const string _gu_ding_fan_kui_wu__bao_zhe_ai_xin_de_xiao_xiong_prefab = "writestep_embroider.seg/prefab/固定反馈物_抱着爱心的小熊.prefab";

            /// <summary>writestep_embroider.seg/prefab/固定反馈物_机器人.prefab</summary>
            public const string _gu_ding_fan_kui_wu__ji_qi_ren_prefab = "writestep_embroider.seg/prefab/固定反馈物_机器人.prefab";

            /// <summary>writestep_embroider.seg/prefab/固定反馈物_游乐园.prefab</summary>
            public const string _gu_ding_fan_kui_wu__you_le_yuan_prefab = "writestep_embroider.seg/prefab/固定反馈物_游乐园.prefab";

            /// <summary>writestep_embroider.seg/prefab/固定反馈物_玩具车.prefab</summary>
            public const string _gu_ding_fan_kui_wu__wan_ju_che_prefab = "writestep_embroider.seg/prefab/固定反馈物_玩具车.prefab";

            /// <summary>writestep_embroider.seg/prefab/固定反馈物_甜甜圈.prefab</summary>
            public const string _gu_ding_fan_kui_wu__tian_tian_quan_prefab = "writestep_embroider.seg/prefab/固定反馈物_甜甜圈.prefab";

            /// <summary>writestep_embroider.seg/prefab/固定反馈物_笑脸太阳.prefab</summary>
            public const string _gu_ding_fan_kui_wu__xiao_lian_tai_yang_prefab = "writestep_embroider.seg/prefab/固定反馈物_笑脸太阳.prefab";

            /// <summary>
            /// Lists all fourteen constants above in ordinal code-point order of their paths, with
            /// the ASCII names first because their characters sort below the non-ASCII ones. Being
            /// static readonly fixes only the array reference: its slots can still be overwritten,
            /// and every reader shares this one instance, so treat it as read-only. A file added to
            /// this folder needs both a constant and an entry here, or iteration over all will skip
            /// it.
            /// </summary>
            public static readonly string[] all = {
                    taiyi_prefab,
                    w_embroider_prefab,
                    _gu_ding_fan_kui_wu__gong_zhu_qun_prefab,
                    _gu_ding_fan_kui_wu__zuo_yue_liang_de_tu_zi_prefab,
                    _gu_ding_fan_kui_wu__yu_hang_yuan_prefab,
                    _gu_ding_fan_kui_wu__xiao_dong_wu_ye_can_prefab,
                    _gu_ding_fan_kui_wu__xiao_huo_jian_prefab,
                    _gu_ding_fan_kui_wu__xiao_jing_ling_hua_yuan_prefab,
                    _gu_ding_fan_kui_wu__bao_zhe_ai_xin_de_xiao_xiong_prefab,
                    _gu_ding_fan_kui_wu__ji_qi_ren_prefab,
                    _gu_ding_fan_kui_wu__you_le_yuan_prefab,
                    _gu_ding_fan_kui_wu__wan_ju_che_prefab,
                    _gu_ding_fan_kui_wu__tian_tian_quan_prefab,
                    _gu_ding_fan_kui_wu__xiao_lian_tai_yang_prefab,
            };
        }
        /// <summary>
        /// Three UI image paths. start_png and start_free_png are separate files, and nothing here
        /// links them, so code that chooses between them does so by picking the constant.
        /// </summary>
        public static class ui {
            /// <summary>writestep_embroider.seg/ui/end.png</summary>
            public const string end_png = "writestep_embroider.seg/ui/end.png";

            /// <summary>writestep_embroider.seg/ui/start.png</summary>
            public const string start_png = "writestep_embroider.seg/ui/start.png";

            /// <summary>writestep_embroider.seg/ui/start_free.png</summary>
            public const string start_free_png = "writestep_embroider.seg/ui/start_free.png";

            /// <summary>
            /// Lists the three UI paths in ordinal order: end_png at 0, start_png at 1 and
            /// start_free_png at 2. start_png comes before start_free_png because '.' sorts below
            /// '_'. Positions shift as soon as a file that sorts earlier is added, so use the named
            /// constants when a specific image is needed.
            /// </summary>
            public static readonly string[] all = {
                    end_png,
                    start_png,
                    start_free_png,
            };
        }
        /// <summary>
        /// Holds no constants of its own, only the sound and voice groups, and has no all array, so
        /// collecting every audio path of this segment means combining sound.all and voice.all.
        /// </summary>
        public static class audio {
            /// <summary>
            /// Two sound-effect paths, both .ogg files directly under audio/sound.
            /// </summary>
            public static class sound {
                /// <summary>writestep_embroider.seg/audio/sound/sfxcgxie003.ogg</summary>
                public const string sfxcgxie003_ogg = "writestep_embroider.seg/audio/sound/sfxcgxie003.ogg";

                /// <summary>writestep_embroider.seg/audio/sound/sfxcgxie004.ogg</summary>
                public const string sfxcgxie004_ogg = "writestep_embroider.seg/audio/sound/sfxcgxie004.ogg";

                /// <summary>
                /// Holds the two sound paths in ascending file-number order. It is built by a
                /// static field initializer, so it exists once the class is first touched, and each
                /// read returns the same array.
                /// </summary>
                public static readonly string[] all = {
                        sfxcgxie003_ogg,
                        sfxcgxie004_ogg,
                };
            }
            /// <summary>
            /// Two voice-clip paths whose file names share a stem and differ only in their trailing
            /// digits.
            /// </summary>
            public static class voice {
                /// <summary>writestep_embroider.seg/audio/voice/vxzty0801.ogg</summary>
                public const string vxzty0801_ogg = "writestep_embroider.seg/audio/voice/vxzty0801.ogg";

                /// <summary>writestep_embroider.seg/audio/voice/vxzty0802.ogg</summary>
                public const string vxzty0802_ogg = "writestep_embroider.seg/audio/voice/vxzty0802.ogg";

                /// <summary>
                /// Holds both voice paths, 0801 then 0802, in the same order as they are declared.
                /// </summary>
                public static readonly string[] all = {
                        vxzty0801_ogg,
                        vxzty0802_ogg,
                };
            }
        }
        /// <summary>
        /// A single bookpage_png constant with no all array, unlike its sibling groups. The same
        /// file name exists in the fishing, icecream and magicliquid texture groups under different
        /// folders, so the enclosing class must be named. A using static of two of these texture
        /// classes would make bookpage_png an ambiguous reference.
        /// </summary>
        public static class texture {
            /// <summary>writestep_embroider.seg/texture/bookpage.png</summary>
            public const string bookpage_png = "writestep_embroider.seg/texture/bookpage.png";
        }
    }
    /// <summary>
    /// Paths under writestep_fishing.seg, the largest segment here. It adds animation and material
    /// groups and a nested texture/dirttex group. Six name stems, dituhe, fangritu, feifei, haizhu,
    /// taiyi and zishu, recur across animation, prefab and dirttex, giving each stem one clip pair,
    /// one s_ prefab and one dirt texture.
    /// </summary>
    public static class writestep_fishing_seg {
        /// <summary>
        /// Twelve .anim paths, two per stem: a crab_&lt;stem&gt;_dj clip and a
        /// crab_&lt;stem&gt;_dj_idle clip, declared in pairs.
        /// </summary>
        public static class animation {
            /// <summary>writestep_fishing.seg/animation/crab_dituhe_dj.anim</summary>
            public const string crab_dituhe_dj_anim = "writestep_fishing.seg/animation/crab_dituhe_dj.anim";

            /// <summary>writestep_fishing.seg/animation/crab_dituhe_dj_idle.anim</summary>
            public const string crab_dituhe_dj_idle_anim = "writestep_fishing.seg/animation/crab_dituhe_dj_idle.anim";

            /// <summary>writestep_fishing.seg/animation/crab_fangritu_dj.anim</summary>
            public const string crab_fangritu_dj_anim = "writestep_fishing.seg/animation/crab_fangritu_dj.anim";

            /// <summary>writestep_fishing.seg/animation/crab_fangritu_dj_idle.anim</summary>
            public const string crab_fangritu_dj_idle_anim = "writestep_fishing.seg/animation/crab_fangritu_dj_idle.anim";

            /// <summary>writestep_fishing.seg/animation/crab_feifei_dj.anim</summary>
            public const string crab_feifei_dj_anim = "writestep_fishing.seg/animation/crab_feifei_dj.anim";

            /// <summary>writestep_fishing.seg/animation/crab_feifei_dj_idle.anim</summary>
            public const string crab_feifei_dj_idle_anim = "writestep_fishing.seg/animation/crab_feifei_dj_idle.anim";

            /// <summary>writestep_fishing.seg/animation/crab_haizhu_dj.anim</summary>
            public const string crab_haizhu_dj_anim = "writestep_fishing.seg/animation/crab_haizhu_dj.anim";

            /// <summary>writestep_fishing.seg/animation/crab_haizhu_dj_idle.anim</summary>
            public const string crab_haizhu_dj_idle_anim = "writestep_fishing.seg/animation/crab_haizhu_dj_idle.anim";

            /// <summary>writestep_fishing.seg/animation/crab_taiyi_dj.anim</summary>
            public const string crab_taiyi_dj_anim = "writestep_fishing.seg/animation/crab_taiyi_dj.anim";

            /// <summary>writestep_fishing.seg/animation/crab_taiyi_dj_idle.anim</summary>
            public const string crab_taiyi_dj_idle_anim = "writestep_fishing.seg/animation/crab_taiyi_dj_idle.anim";

            /// <summary>writestep_fishing.seg/animation/crab_zishu_dj.anim</summary>
            public const string crab_zishu_dj_anim = "writestep_fishing.seg/animation/crab_zishu_dj.anim";

            /// <summary>writestep_fishing.seg/animation/crab_zishu_dj_idle.anim</summary>
            public const string crab_zishu_dj_idle_anim = "writestep_fishing.seg/animation/crab_zishu_dj_idle.anim";

            /// <summary>
            /// Lists the twelve clips with each stem's plain clip directly followed by its idle
            /// variant, because '.' sorts below '_' in ordinal order. With six stems, stem k's pair
            /// sits at indices 2k and 2k+1; for example taiyi, the fifth stem with k = 4, sits at 8
            /// and 9.
            /// </summary>
            public static readonly string[] all = {
                    crab_dituhe_dj_anim,
                    crab_dituhe_dj_idle_anim,
                    crab_fangritu_dj_anim,
                    crab_fangritu_dj_idle_anim,
                    crab_feifei_dj_anim,
                    crab_feifei_dj_idle_anim,
                    crab_haizhu_dj_anim,
                    crab_haizhu_dj_idle_anim,
                    crab_taiyi_dj_anim,
                    crab_taiyi_dj_idle_anim,
                    crab_zishu_dj_anim,
                    crab_zishu_dj_idle_anim,
            };
        }
        /// <summary>
        /// Seven prefab paths: one s_ prefab per stem plus w_fishing_prefab, which sorts last
        /// because 'w' follows 's'.
        /// </summary>
        public static class prefab {
            /// <summary>writestep_fishing.seg/prefab/s_dituhe.prefab</summary>
            public const string s_dituhe_prefab = "writestep_fishing.seg/prefab/s_dituhe.prefab";

            /// <summary>writestep_fishing.seg/prefab/s_fangritu.prefab</summary>
            public const string s_fangritu_prefab = "writestep_fishing.seg/prefab/s_fangritu.prefab";

            /// <summary>writestep_fishing.seg/prefab/s_feifei.prefab</summary>
            public const string s_feifei_prefab = "writestep_fishing.seg/prefab/s_feifei.prefab";

            /// <summary>writestep_fishing.seg/prefab/s_haizhu.prefab</summary>
            public const string s_haizhu_prefab = "writestep_fishing.seg/prefab/s_haizhu.prefab";

            /// <summary>writestep_fishing.seg/prefab/s_taiyi.prefab</summary>
            public const string s_taiyi_prefab = "writestep_fishing.seg/prefab/s_taiyi.prefab";

            /// <summary>writestep_fishing.seg/prefab/s_zishu.prefab</summary>
            public const string s_zishu_prefab = "writestep_fishing.seg/prefab/s_zishu.prefab";

            /// <summary>writestep_fishing.seg/prefab/w_fishing.prefab</summary>
            public const string w_fishing_prefab = "writestep_fishing.seg/prefab/w_fishing.prefab";

            /// <summary>
            /// Indices 0 to 5 hold the six s_ prefabs in the same stem order as the animation and
            /// dirttex groups, and index 6 holds w_fishing_prefab. A caller that wants only the
            /// per-stem prefabs has to drop that last entry rather than take the whole array.
            /// </summary>
            public static readonly string[] all = {
                    s_dituhe_prefab,
                    s_fangritu_prefab,
                    s_feifei_prefab,
                    s_haizhu_prefab,
                    s_taiyi_prefab,
                    s_zishu_prefab,
                    w_fishing_prefab,
            };
        }
        /// <summary>
        /// Eight image paths directly in this folder, one .png and seven .jpg, plus the nested
        /// dirttex group. The fish series starts at fish0 while the littlefish series starts at
        /// littlefish1, so the two series cannot share one index offset.
        /// </summary>
        public static class texture {
            /// <summary>writestep_fishing.seg/texture/bookpage.png</summary>
            public const string bookpage_png = "writestep_fishing.seg/texture/bookpage.png";

            /// <summary>writestep_fishing.seg/texture/fish0.jpg</summary>
            public const string fish0_jpg = "writestep_fishing.seg/texture/fish0.jpg";

            /// <summary>writestep_fishing.seg/texture/fish1.jpg</summary>
            public const string fish1_jpg = "writestep_fishing.seg/texture/fish1.jpg";

            /// <summary>writestep_fishing.seg/texture/fish2.jpg</summary>
            public const string fish2_jpg = "writestep_fishing.seg/texture/fish2.jpg";

            /// <summary>writestep_fishing.seg/texture/fish3.jpg</summary>
            public const string fish3_jpg = "writestep_fishing.seg/texture/fish3.jpg";

            /// <summary>writestep_fishing.seg/texture/littlefish1.jpg</summary>
            public const string littlefish1_jpg = "writestep_fishing.seg/texture/littlefish1.jpg";

            /// <summary>writestep_fishing.seg/texture/littlefish2.jpg</summary>
            public const string littlefish2_jpg = "writestep_fishing.seg/texture/littlefish2.jpg";

            /// <summary>writestep_fishing.seg/texture/littlefish3.jpg</summary>
            public const string littlefish3_jpg = "writestep_fishing.seg/texture/littlefish3.jpg";

            /// <summary>
            /// Lists only the eight files directly in texture. all does not include nested groups,
            /// so the dirttex paths are absent here and come from dirttex.all instead. The order is
            /// ordinal, bookpage_png then fish0 to fish3 then littlefish1 to littlefish3, so fishN
            /// sits at index N + 1 and littlefishN at N + 4; for example littlefish2 is at 6.
            /// </summary>
            public static readonly string[] all = {
                    bookpage_png,
                    fish0_jpg,
                    fish1_jpg,
                    fish2_jpg,
                    fish3_jpg,
                    littlefish1_jpg,
                    littlefish2_jpg,
                    littlefish3_jpg,
            };
            /// <summary>
            /// Six .png paths in texture/dirttex, named by the same six stems as the animation
            /// clips and the s_ prefabs. The three groups cover the same stems, and adding a stem
            /// to one group without the other two breaks that match.
            /// </summary>
            public static class dirttex {
                /// <summary>writestep_fishing.seg/texture/dirttex/dituhe.png</summary>
                public const string dituhe_png = "writestep_fishing.seg/texture/dirttex/dituhe.png";

                /// <summary>writestep_fishing.seg/texture/dirttex/fangritu.png</summary>
                public const string fangritu_png = "writestep_fishing.seg/texture/dirttex/fangritu.png";

                /// <summary>writestep_fishing.seg/texture/dirttex/feifei.png</summary>
                public const string feifei_png = "writestep_fishing.seg/texture/dirttex/feifei.png";

                /// <summary>writestep_fishing.seg/texture/dirttex/haizhu.png</summary>
                public const string haizhu_png = "writestep_fishing.seg/texture/dirttex/haizhu.png";

                /// <summary>writestep_fishing.seg/texture/dirttex/taiyi.png</summary>
                public const string taiyi_png = "writestep_fishing.seg/texture/dirttex/taiyi.png";

                /// <summary>writestep_fishing.seg/texture/dirttex/zishu.png</summary>
                public const string zishu_png = "writestep_fishing.seg/texture/dirttex/zishu.png";

                /// <summary>
                /// Holds the six dirttex paths in the same stem order as prefab.all and
                /// animation.all. Index k here matches prefab.all[k] and animation.all[2k]; for
                /// example index 1 (fangritu) matches prefab.all[1] and animation.all[2].
                /// </summary>
                public static readonly string[] all = {
                        dituhe_png,
                        fangritu_png,
                        feifei_png,
                        haizhu_png,
                        taiyi_png,
                        zishu_png,
                };
            }
        }
        /// <summary>
        /// Only end_png and start_png; unlike embroider and magicliquid, this segment has no
        /// start_free_png.
        /// </summary>
        public static class ui {
            /// <summary>writestep_fishing.seg/ui/end.png</summary>
            public const string end_png = "writestep_fishing.seg/ui/end.png";

            /// <summary>writestep_fishing.seg/ui/start.png</summary>
            public const string start_png = "writestep_fishing.seg/ui/start.png";

            /// <summary>
            /// Holds the two UI paths, with end_png first because 'e' sorts before 's'.
            /// </summary>
            public static readonly string[] all = {
                    end_png,
                    start_png,
            };
        }
        /// <summary>
        /// Groups the sound and voice folders; like the other audio classes, it has no all array of
        /// its own.
        /// </summary>
        public static class audio {
            /// <summary>
            /// Thirty-four .ogg sound paths whose numbers form three runs, 042 to 059, 162 to 163
            /// and 192 to 205, with gaps between the runs. Because of those gaps, an index cannot
            /// be computed from a file number by a single subtraction.
            /// </summary>
            public static class sound {
                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty042.ogg</summary>
                public const string sfxcgxzty042_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty042.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty043.ogg</summary>
                public const string sfxcgxzty043_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty043.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty044.ogg</summary>
                public const string sfxcgxzty044_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty044.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty045.ogg</summary>
                public const string sfxcgxzty045_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty045.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty046.ogg</summary>
                public const string sfxcgxzty046_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty046.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty047.ogg</summary>
                public const string sfxcgxzty047_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty047.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty048.ogg</summary>
                public const string sfxcgxzty048_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty048.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty049.ogg</summary>
                public const string sfxcgxzty049_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty049.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty050.ogg</summary>
                public const string sfxcgxzty050_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty050.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty051.ogg</summary>
                public const string sfxcgxzty051_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty051.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty052.ogg</summary>
                public const string sfxcgxzty052_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty052.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty053.ogg</summary>
                public const string sfxcgxzty053_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty053.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty054.ogg</summary>
                public const string sfxcgxzty054_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty054.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty055.ogg</summary>
                public const string sfxcgxzty055_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty055.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty056.ogg</summary>
                public const string sfxcgxzty056_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty056.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty057.ogg</summary>
                public const string sfxcgxzty057_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty057.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty058.ogg</summary>
                public const string sfxcgxzty058_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty058.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty059.ogg</summary>
                public const string sfxcgxzty059_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty059.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty162.ogg</summary>
                public const string sfxcgxzty162_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty162.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty163.ogg</summary>
                public const string sfxcgxzty163_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty163.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty192.ogg</summary>
                public const string sfxcgxzty192_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty192.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty193.ogg</summary>
                public const string sfxcgxzty193_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty193.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty194.ogg</summary>
                public const string sfxcgxzty194_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty194.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty195.ogg</summary>
                public const string sfxcgxzty195_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty195.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty196.ogg</summary>
                public const string sfxcgxzty196_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty196.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty197.ogg</summary>
                public const string sfxcgxzty197_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty197.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty198.ogg</summary>
                public const string sfxcgxzty198_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty198.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty199.ogg</summary>
                public const string sfxcgxzty199_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty199.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty200.ogg</summary>
                public const string sfxcgxzty200_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty200.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty201.ogg</summary>
                public const string sfxcgxzty201_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty201.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty202.ogg</summary>
                public const string sfxcgxzty202_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty202.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty203.ogg</summary>
                public const string sfxcgxzty203_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty203.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty204.ogg</summary>
                public const string sfxcgxzty204_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty204.ogg";

                /// <summary>writestep_fishing.seg/audio/sound/sfxcgxzty205.ogg</summary>
                public const string sfxcgxzty205_ogg = "writestep_fishing.seg/audio/sound/sfxcgxzty205.ogg";

                /// <summary>
                /// Lists all thirty-four sounds in ascending file-number order; the numbers are
                /// zero-padded to three digits, so ordinal order and numeric order agree. Indices 0
                /// to 17 cover 042 to 059, 18 and 19 cover 162 and 163, and 20 to 33 cover 192 to
                /// 205. For example, index 25 is 192 + 5, which is sfxcgxzty197_ogg.
                /// </summary>
                public static readonly string[] all = {
                        sfxcgxzty042_ogg,
                        sfxcgxzty043_ogg,
                        sfxcgxzty044_ogg,
                        sfxcgxzty045_ogg,
                        sfxcgxzty046_ogg,
                        sfxcgxzty047_ogg,
                        sfxcgxzty048_ogg,
                        sfxcgxzty049_ogg,
                        sfxcgxzty050_ogg,
                        sfxcgxzty051_ogg,
                        sfxcgxzty052_ogg,
                        sfxcgxzty053_ogg,
                        sfxcgxzty054_ogg,
                        sfxcgxzty055_ogg,
                        sfxcgxzty056_ogg,
                        sfxcgxzty057_ogg,
                        sfxcgxzty058_ogg,
                        sfxcgxzty059_ogg,
                        sfxcgxzty162_ogg,
                        sfxcgxzty163_ogg,
                        sfxcgxzty192_ogg,
                        sfxcgxzty193_ogg,
                        sfxcgxzty194_ogg,
                        sfxcgxzty195_ogg,
                        sfxcgxzty196_ogg,
                        sfxcgxzty197_ogg,
                        sfxcgxzty198_ogg,
                        sfxcgxzty199_ogg,
                        sfxcgxzty200_ogg,
                        sfxcgxzty201_ogg,
                        sfxcgxzty202_ogg,
                        sfxcgxzty203_ogg,
                        sfxcgxzty204_ogg,
                        sfxcgxzty205_ogg,
                };
            }
            /// <summary>
            /// Six voice paths, vxzty0201 through vxzty0206, with no gaps in the numbering.
            /// </summary>
            public static class voice {
                /// <summary>writestep_fishing.seg/audio/voice/vxzty0201.ogg</summary>
                public const string vxzty0201_ogg = "writestep_fishing.seg/audio/voice/vxzty0201.ogg";

                /// <summary>writestep_fishing.seg/audio/voice/vxzty0202.ogg</summary>
                public const string vxzty0202_ogg = "writestep_fishing.seg/audio/voice/vxzty0202.ogg";

                /// <summary>writestep_fishing.seg/audio/voice/vxzty0203.ogg</summary>
                public const string vxzty0203_ogg = "writestep_fishing.seg/audio/voice/vxzty0203.ogg";

                /// <summary>writestep_fishing.seg/audio/voice/vxzty0204.ogg</summary>
                public const string vxzty0204_ogg = "writestep_fishing.seg/audio/voice/vxzty0204.ogg";

                /// <summary>writestep_fishing.seg/audio/voice/vxzty0205.ogg</summary>
                public const string vxzty0205_ogg = "writestep_fishing.seg/audio/voice/vxzty0205.ogg";

                /// <summary>writestep_fishing.seg/audio/voice/vxzty0206.ogg</summary>
                public const string vxzty0206_ogg = "writestep_fishing.seg/audio/voice/vxzty0206.ogg";

                /// <summary>
                /// Holds the six voice paths in order, so index i is file number 0201 + i; for
                /// example, index 3 is vxzty0204_ogg.
                /// </summary>
                public static readonly string[] all = {
                        vxzty0201_ogg,
                        vxzty0202_ogg,
                        vxzty0203_ogg,
                        vxzty0204_ogg,
                        vxzty0205_ogg,
                        vxzty0206_ogg,
                };
            }
        }
        /// <summary>
        /// A single material path, spritemat_mat, with no all array; among the four segments only
        /// fishing has a material group.
        /// </summary>
        public static class material {
            /// <summary>writestep_fishing.seg/material/spritemat.mat</summary>
            public const string spritemat_mat = "writestep_fishing.seg/material/spritemat.mat";
        }
    }
    /// <summary>
    /// Paths under writestep_icecream.seg. Its prefab group holds both a .asset and a .prefab with
    /// the same stem, and its ui group has only end and start.
    /// </summary>
    public static class writestep_icecream_seg {
        /// <summary>
        /// Three paths: w_icecream as both .asset and .prefab, plus xiaodida_prefab. The two
        /// w_icecream constants differ only by the extension suffix in their names, so choosing the
        /// wrong one refers to a different file type.
        /// </summary>
        public static class prefab {
            /// <summary>writestep_icecream.seg/prefab/w_icecream.asset</summary>
            public const string w_icecream_asset = "writestep_icecream.seg/prefab/w_icecream.asset";

            /// <summary>writestep_icecream.seg/prefab/w_icecream.prefab</summary>
            public const string w_icecream_prefab = "writestep_icecream.seg/prefab/w_icecream.prefab";

            /// <summary>writestep_icecream.seg/prefab/xiaodida.prefab</summary>
            public const string xiaodida_prefab = "writestep_icecream.seg/prefab/xiaodida.prefab";

            /// <summary>
            /// Lists the three paths with the .asset before the .prefab because 'a' sorts before
            /// 'p', and xiaodida last because 'x' follows 'w'. A caller iterating this array gets
            /// entries of two file types.
            /// </summary>
            public static readonly string[] all = {
                    w_icecream_asset,
                    w_icecream_prefab,
                    xiaodida_prefab,
            };
        }
        /// <summary>
        /// Only end_png and start_png, the same pair as the fishing segment.
        /// </summary>
        public static class ui {
            /// <summary>writestep_icecream.seg/ui/end.png</summary>
            public const string end_png = "writestep_icecream.seg/ui/end.png";

            /// <summary>writestep_icecream.seg/ui/start.png</summary>
            public const string start_png = "writestep_icecream.seg/ui/start.png";

            /// <summary>
            /// Holds end_png at index 0 and start_png at index 1.
            /// </summary>
            public static readonly string[] all = {
                    end_png,
                    start_png,
            };
        }
        /// <summary>
        /// Groups sound and voice and has no all array of its own.
        /// </summary>
        public static class audio {
            /// <summary>
            /// Five sound paths numbered 010 to 014, with no gaps.
            /// </summary>
            public static class sound {
                /// <summary>writestep_icecream.seg/audio/sound/sfxcgxie010.ogg</summary>
                public const string sfxcgxie010_ogg = "writestep_icecream.seg/audio/sound/sfxcgxie010.ogg";

                /// <summary>writestep_icecream.seg/audio/sound/sfxcgxie011.ogg</summary>
                public const string sfxcgxie011_ogg = "writestep_icecream.seg/audio/sound/sfxcgxie011.ogg";

                /// <summary>writestep_icecream.seg/audio/sound/sfxcgxie012.ogg</summary>
                public const string sfxcgxie012_ogg = "writestep_icecream.seg/audio/sound/sfxcgxie012.ogg";

                /// <summary>writestep_icecream.seg/audio/sound/sfxcgxie013.ogg</summary>
                public const string sfxcgxie013_ogg = "writestep_icecream.seg/audio/sound/sfxcgxie013.ogg";

                /// <summary>writestep_icecream.seg/audio/sound/sfxcgxie014.ogg</summary>
                public const string sfxcgxie014_ogg = "writestep_icecream.seg/audio/sound/sfxcgxie014.ogg";

                /// <summary>
                /// Lists the five sounds in order, so index i is file number 010 + i; for example,
                /// index 2 is sfxcgxie012_ogg.
                /// </summary>
                public static readonly string[] all = {
                        sfxcgxie010_ogg,
                        sfxcgxie011_ogg,
                        sfxcgxie012_ogg,
                        sfxcgxie013_ogg,
                        sfxcgxie014_ogg,
                };
            }
            /// <summary>
            /// Four voice paths numbered 2401 to 2404.
            /// </summary>
            public static class voice {
                /// <summary>writestep_icecream.seg/audio/voice/vxzty2401.ogg</summary>
                public const string vxzty2401_ogg = "writestep_icecream.seg/audio/voice/vxzty2401.ogg";

                /// <summary>writestep_icecream.seg/audio/voice/vxzty2402.ogg</summary>
                public const string vxzty2402_ogg = "writestep_icecream.seg/audio/voice/vxzty2402.ogg";

                /// <summary>writestep_icecream.seg/audio/voice/vxzty2403.ogg</summary>
                public const string vxzty2403_ogg = "writestep_icecream.seg/audio/voice/vxzty2403.ogg";

                /// <summary>writestep_icecream.seg/audio/voice/vxzty2404.ogg</summary>
                public const string vxzty2404_ogg = "writestep_icecream.seg/audio/voice/vxzty2404.ogg";

                /// <summary>
                /// Holds the four voice paths in order; index i is 2401 + i, so the last entry at
                /// index 3 is vxzty2404_ogg.
                /// </summary>
                public static readonly string[] all = {
                        vxzty2401_ogg,
                        vxzty2402_ogg,
                        vxzty2403_ogg,
                        vxzty2404_ogg,
                };
            }
        }
        /// <summary>
        /// A single bookpage_png for this segment's folder. It is a different path from the
        /// constants of the same name in the other three segments.
        /// </summary>
        public static class texture {
            /// <summary>writestep_icecream.seg/texture/bookpage.png</summary>
            public const string bookpage_png = "writestep_icecream.seg/texture/bookpage.png";
        }
    }
    /// <summary>
    /// Paths under writestep_magicliquid.seg. It follows the embroider layout, with a taiyi prefab,
    /// several prefabs with non-ASCII names that share one prefix, and a ui group that includes
    /// start_free_png. Like icecream, it also has a .asset beside its w_ prefab.
    /// </summary>
    public static class writestep_magicliquid_seg {
        /// <summary>
        /// Eleven paths: taiyi_prefab, w_magicliquid as .asset and .prefab, and eight prefabs with
        /// non-ASCII names whose identifiers use an ASCII spelling with a leading underscore and
        /// doubled underscores. This taiyi_prefab is a different path from the taiyi_prefab in
        /// embroider.
        /// </summary>
        public static class prefab {
            /// <summary>writestep_magicliquid.seg/prefab/taiyi.prefab</summary>
            public const string taiyi_prefab = "writestep_magicliquid.seg/prefab/taiyi.prefab";

            /// <summary>writestep_magicliquid.seg/prefab/w_magicliquid.asset</summary>
            public const string w_magicliquid_asset = "writestep_magicliquid.seg/prefab/w_magicliquid.asset";

            /// <summary>writestep_magicliquid.seg/prefab/w_magicliquid.prefab</summary>
            public const string w_magicliquid_prefab = "writestep_magicliquid.seg/prefab/w_magicliquid.prefab";

            /// <summary>writestep_magicliquid.seg/prefab/固定反馈物_多彩气球.prefab</summary>
            public const string _gu_ding_fan_kui_wu__duo_cai_qi_qiu_prefab = "writestep_magicliquid.seg/prefab/固定反馈物_多彩气球.prefab";

            /// <summary>writestep_magicliquid.seg/prefab/固定反馈物_恐龙玩具.prefab</summary>
            public const string _gu_ding_fan_kui_wu__kong_long_wan_ju_prefab = "writestep_magicliquid.seg/prefab/固定反馈物_恐龙玩具.prefab";

            /// <summary>writestep_magicliquid.seg/prefab/固定反馈物_摩托车玩具.prefab</summary>
            public const string _gu_ding_fan_kui_wu__mo_tuo_che_wan_ju_prefab = "writestep_magicliquid.seg/prefab/固定反馈物_摩托车玩具.prefab";

            /// <summary>writestep_magicliquid.seg/prefab/固定反馈物_橡皮鸭.prefab</summary>
            public const string _gu_ding_fan_kui_wu__xiang_pi_ya_prefab = "writestep_magicliquid.seg/prefab/固定反馈物_橡皮鸭.prefab";

            /// <summary>writestep_magicliquid.seg/prefab/固定反馈物_水晶头冠.prefab</summary>
            public const string _gu_ding_fan_kui_wu__shui_jing_tou_guan_prefab = "writestep_magicliquid.seg/prefab/固定反馈物_水晶头冠.prefab";

            /// <summary>writestep_magicliquid.seg/prefab/固定反馈物_爆米花.prefab</summary>
            public const string _gu_ding_fan_kui_wu__bao_mi_hua_prefab = "writestep_magicliquid.seg/prefab/固定反馈物_爆米花.prefab";

            /// <summary>writestep_magicliquid.seg/prefab/固定反馈物_蝴蝶玩具.prefab</summary>
            public const string _gu_ding_fan_kui_wu__hu_die_wan_ju_prefab = "writestep_magicliquid.seg/prefab/固定反馈物_蝴蝶玩具.prefab";

            /// <summary>writestep_magicliquid.seg/prefab/固定反馈物_超人玩具.prefab</summary>
            public const string _gu_ding_fan_kui_wu__chao_ren_wan_ju_prefab = "writestep_magicliquid.seg/prefab/固定反馈物_超人玩具.prefab";

            /// <summary>
            /// Lists all eleven in ordinal order: the three ASCII paths at indices 0 to 2 and the
            /// eight non-ASCII ones at 3 to 10. all.Length - 3 is therefore the count of those
            /// eight, and a new ASCII-named file would shift each of them up by one.
            /// </summary>
            public static readonly string[] all = {
                    taiyi_prefab,
                    w_magicliquid_asset,
                    w_magicliquid_prefab,
                    _gu_ding_fan_kui_wu__duo_cai_qi_qiu_prefab,
                    _gu_ding_fan_kui_wu__kong_long_wan_ju_prefab,
                    _gu_ding_fan_kui_wu__mo_tuo_che_wan_ju_prefab,
                    _gu_ding_fan_kui_wu__xiang_pi_ya_prefab,
                    _gu_ding_fan_kui_wu__shui_jing_tou_guan_prefab,
                    _gu_ding_fan_kui_wu__bao_mi_hua_prefab,
                    _gu_ding_fan_kui_wu__hu_die_wan_ju_prefab,
                    _gu_ding_fan_kui_wu__chao_ren_wan_ju_prefab,
            };
        }
        /// <summary>
        /// Three UI image paths including start_free_png, the same set of names as the embroider ui
        /// group.
        /// </summary>
        public static class ui {
            /// <summary>writestep_magicliquid.seg/ui/end.png</summary>
            public const string end_png = "writestep_magicliquid.seg/ui/end.png";

            /// <summary>writestep_magicliquid.seg/ui/start.png</summary>
            public const string start_png = "writestep_magicliquid.seg/ui/start.png";

            /// <summary>writestep_magicliquid.seg/ui/start_free.png</summary>
            public const string start_free_png = "writestep_magicliquid.seg/ui/start_free.png";

            /// <summary>
            /// Same order and positions as the embroider ui.all: end_png, then start_png, then
            /// start_free_png.
            /// </summary>
            public static readonly string[] all = {
                    end_png,
                    start_png,
                    start_free_png,
            };
        }
        /// <summary>
        /// Groups sound and voice; combine sound.all and voice.all to cover every audio path of
        /// this segment.
        /// </summary>
        public static class audio {
            /// <summary>
            /// Seven sound paths numbered 018 to 024, with no gaps.
            /// </summary>
            public static class sound {
                /// <summary>writestep_magicliquid.seg/audio/sound/sfxcgxie018.ogg</summary>
                public const string sfxcgxie018_ogg = "writestep_magicliquid.seg/audio/sound/sfxcgxie018.ogg";

                /// <summary>writestep_magicliquid.seg/audio/sound/sfxcgxie019.ogg</summary>
                public const string sfxcgxie019_ogg = "writestep_magicliquid.seg/audio/sound/sfxcgxie019.ogg";

                /// <summary>writestep_magicliquid.seg/audio/sound/sfxcgxie020.ogg</summary>
                public const string sfxcgxie020_ogg = "writestep_magicliquid.seg/audio/sound/sfxcgxie020.ogg";

                /// <summary>writestep_magicliquid.seg/audio/sound/sfxcgxie021.ogg</summary>
                public const string sfxcgxie021_ogg = "writestep_magicliquid.seg/audio/sound/sfxcgxie021.ogg";

                /// <summary>writestep_magicliquid.seg/audio/sound/sfxcgxie022.ogg</summary>
                public const string sfxcgxie022_ogg = "writestep_magicliquid.seg/audio/sound/sfxcgxie022.ogg";

                /// <summary>writestep_magicliquid.seg/audio/sound/sfxcgxie023.ogg</summary>
                public const string sfxcgxie023_ogg = "writestep_magicliquid.seg/audio/sound/sfxcgxie023.ogg";

                /// <summary>writestep_magicliquid.seg/audio/sound/sfxcgxie024.ogg</summary>
                public const string sfxcgxie024_ogg = "writestep_magicliquid.seg/audio/sound/sfxcgxie024.ogg";

                /// <summary>
                /// Lists the seven sounds in order, with index i being 018 + i; for example, index
                /// 6 is sfxcgxie024_ogg, the last entry.
                /// </summary>
                public static readonly string[] all = {
                        sfxcgxie018_ogg,
                        sfxcgxie019_ogg,
                        sfxcgxie020_ogg,
                        sfxcgxie021_ogg,
                        sfxcgxie022_ogg,
                        sfxcgxie023_ogg,
                        sfxcgxie024_ogg,
                };
            }
            /// <summary>
            /// Two voice paths, 2201 and 2202.
            /// </summary>
            public static class voice {
                /// <summary>writestep_magicliquid.seg/audio/voice/vxzty2201.ogg</summary>
                public const string vxzty2201_ogg = "writestep_magicliquid.seg/audio/voice/vxzty2201.ogg";

                /// <summary>writestep_magicliquid.seg/audio/voice/vxzty2202.ogg</summary>
                public const string vxzty2202_ogg = "writestep_magicliquid.seg/audio/voice/vxzty2202.ogg";

                /// <summary>
                /// Holds both voice paths in file-number order.
                /// </summary>
                public static readonly string[] all = {
                        vxzty2201_ogg,
                        vxzty2202_ogg,
                };
            }
        }
        /// <summary>
        /// A single bookpage_png with no all array, so code that iterates texture groups across
        /// segments has to treat this one as a lone constant.
        /// </summary>
        public static class texture {
            /// <summary>writestep_magicliquid.seg/texture/bookpage.png</summary>
            public const string bookpage_png = "writestep_magicliquid.seg/texture/bookpage.png";
        }
    }
}
