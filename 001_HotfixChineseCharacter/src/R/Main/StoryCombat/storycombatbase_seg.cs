/*
 * Collects shared story-combat assets as path constants under "storycombatbase.seg/": animator
 * controllers, materials, character, camera and UI prefabs, one background music track, sound
 * effects and voice lines. Unlike storycombatdesert_seg, storycombatgrassland_seg and
 * storycombatsnowfield_seg, it declares no .unity scene path, only nested groups. Each leaf group
 * (animator, material, prefab, audio.sound, audio.voice) ends with an all array that restates its
 * constants in declaration order. Because the values are const, callers compiled against them keep
 * the text they were built with, while the all arrays are read at run time.
 */
namespace Hotfix.ChineseCharacter.R.Main.StoryCombat
{
    /// <summary>
    /// The outer class has no members of its own. A path is reached through its group, as in
    /// storycombatbase_seg.audio.voice.vgg01001_ogg, which holds
    /// "storycombatbase.seg/audio/voice/vgg01001.ogg".
    /// </summary>
    public static class storycombatbase_seg
    {
        /// <summary>
        /// The stored value, not the summary, is the path in use, and here the two differ.
        /// "animator/多宝.controller" is stored as "storycombatbase.seg/animator/duobao.controller".
        /// "eff_Ani多宝变出手炮" keeps its other characters, but its Latin letters are lowercased to
        /// "eff_ani多宝变出手炮".
        /// </summary>
        public static class animator
        {
            /// <summary>
            /// animator/多宝.controller
            /// </summary>
            public const string duobao_controller = "storycombatbase.seg/animator/duobao.controller";

            /// <summary>
            /// animator/eff_Ani多宝变出手炮.controller
            /// </summary>
            public const string eff_ani_duo_bao_bian_chu_shou_pao_controller = "storycombatbase.seg/animator/eff_ani多宝变出手炮.controller";

            /// <summary>
            /// animator/settlement_duobao_fail.controller
            /// </summary>
            public const string settlement_duobao_fail_controller = "storycombatbase.seg/animator/settlement_duobao_fail.controller";

            /// <summary>
            /// animator/settlement_duobao_success.controller
            /// </summary>
            public const string settlement_duobao_success_controller = "storycombatbase.seg/animator/settlement_duobao_success.controller";

            /// <summary>
            /// animator/Sprite.controller
            /// </summary>
            public const string sprite_controller = "storycombatbase.seg/animator/sprite.controller";

            /// <summary>
            /// Five entries in constant order, holding the same strings as the constants, including
            /// "duobao.controller" rather than the summary's name. Both settlement controllers are
            /// present, fail at index 2 before success at index 3.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "storycombatbase.seg/animator/duobao.controller",
                "storycombatbase.seg/animator/eff_ani多宝变出手炮.controller",
                "storycombatbase.seg/animator/settlement_duobao_fail.controller",
                "storycombatbase.seg/animator/settlement_duobao_success.controller",
                "storycombatbase.seg/animator/sprite.controller"
            };
        }

        /// <summary>
        /// All nine material names share one stem and differ only in the fourth
        /// underscore-separated part, for example 勇士 or 雷光. Their values keep every character and
        /// underscore exactly as in the summaries. This differs from the audio paths below, where
        /// the underscore after "sfx" is dropped.
        /// </summary>
        public static class material
        {
            /// <summary>
            /// material/汉字主版本_通用_多宝战斗服_勇士_武器_出现.mat
            /// </summary>
            public const string _han_zi_zhu_ban_ben__tong_yong__duo_bao_zhan_dou_fu__yong_shi__wu_qi__chu_xian_mat = "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_勇士_武器_出现.mat";

            /// <summary>
            /// material/汉字主版本_通用_多宝战斗服_勇敢_武器_出现.mat
            /// </summary>
            public const string _han_zi_zhu_ban_ben__tong_yong__duo_bao_zhan_dou_fu__yong_gan__wu_qi__chu_xian_mat = "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_勇敢_武器_出现.mat";

            /// <summary>
            /// material/汉字主版本_通用_多宝战斗服_坚毅_武器_出现.mat
            /// </summary>
            public const string _han_zi_zhu_ban_ben__tong_yong__duo_bao_zhan_dou_fu__jian_yi__wu_qi__chu_xian_mat = "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_坚毅_武器_出现.mat";

            /// <summary>
            /// material/汉字主版本_通用_多宝战斗服_无畏_武器_出现.mat
            /// </summary>
            public const string _han_zi_zhu_ban_ben__tong_yong__duo_bao_zhan_dou_fu__wu_wei__wu_qi__chu_xian_mat = "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_无畏_武器_出现.mat";

            /// <summary>
            /// material/汉字主版本_通用_多宝战斗服_日常_武器_出现.mat
            /// </summary>
            public const string _han_zi_zhu_ban_ben__tong_yong__duo_bao_zhan_dou_fu__ri_chang__wu_qi__chu_xian_mat = "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_日常_武器_出现.mat";

            /// <summary>
            /// material/汉字主版本_通用_多宝战斗服_智慧_武器_出现.mat
            /// </summary>
            public const string _han_zi_zhu_ban_ben__tong_yong__duo_bao_zhan_dou_fu__zhi_hui__wu_qi__chu_xian_mat = "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_智慧_武器_出现.mat";

            /// <summary>
            /// material/汉字主版本_通用_多宝战斗服_狭者_武器_出现.mat
            /// </summary>
            public const string _han_zi_zhu_ban_ben__tong_yong__duo_bao_zhan_dou_fu__xia_zhe__wu_qi__chu_xian_mat = "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_狭者_武器_出现.mat";

            /// <summary>
            /// material/汉字主版本_通用_多宝战斗服_闪电_武器_出现.mat
            /// </summary>
            public const string _han_zi_zhu_ban_ben__tong_yong__duo_bao_zhan_dou_fu__shan_dian__wu_qi__chu_xian_mat = "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_闪电_武器_出现.mat";

            /// <summary>
            /// material/汉字主版本_通用_多宝战斗服_雷光_武器_出现.mat
            /// </summary>
            public const string _han_zi_zhu_ban_ben__tong_yong__duo_bao_zhan_dou_fu__lei_guang__wu_qi__chu_xian_mat = "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_雷光_武器_出现.mat";

            /// <summary>
            /// Nine entries in the same order as the constants. Adding a material means adding both
            /// a constant and a line here; otherwise a loop over this array will miss it even
            /// though the constant exists.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_勇士_武器_出现.mat",
                "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_勇敢_武器_出现.mat",
                "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_坚毅_武器_出现.mat",
                "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_无畏_武器_出现.mat",
                "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_日常_武器_出现.mat",
                "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_智慧_武器_出现.mat",
                "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_狭者_武器_出现.mat",
                "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_闪电_武器_出现.mat",
                "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_雷光_武器_出现.mat"
            };
        }

        /// <summary>
        /// Values are the summary paths lowercased with spaces removed. For example, "prefab/Main
        /// Camera.prefab" becomes "storycombatbase.seg/prefab/maincamera.prefab". The constants are
        /// ordered alphabetically by lowercased name, so the five bear prefabs come first in the
        /// order five, four, one, three, two rather than in numeric order.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// prefab/BearFive.prefab
            /// </summary>
            public const string bearfive_prefab = "storycombatbase.seg/prefab/bearfive.prefab";

            /// <summary>
            /// prefab/BearFour.prefab
            /// </summary>
            public const string bearfour_prefab = "storycombatbase.seg/prefab/bearfour.prefab";

            /// <summary>
            /// prefab/BearOne.prefab
            /// </summary>
            public const string bearone_prefab = "storycombatbase.seg/prefab/bearone.prefab";

            /// <summary>
            /// prefab/BearThree.prefab
            /// </summary>
            public const string bearthree_prefab = "storycombatbase.seg/prefab/bearthree.prefab";

            /// <summary>
            /// prefab/BearTwo.prefab
            /// </summary>
            public const string beartwo_prefab = "storycombatbase.seg/prefab/beartwo.prefab";

            /// <summary>
            /// prefab/Main Camera.prefab
            /// </summary>
            public const string maincamera_prefab = "storycombatbase.seg/prefab/maincamera.prefab";

            /// <summary>
            /// prefab/Player.prefab
            /// </summary>
            public const string player_prefab = "storycombatbase.seg/prefab/player.prefab";

            /// <summary>
            /// prefab/SpriteBox.prefab
            /// </summary>
            public const string spritebox_prefab = "storycombatbase.seg/prefab/spritebox.prefab";

            /// <summary>
            /// prefab/ui_wnd_bosshpbar.prefab
            /// </summary>
            public const string ui_wnd_bosshpbar_prefab = "storycombatbase.seg/prefab/ui_wnd_bosshpbar.prefab";

            /// <summary>
            /// prefab/Ui_Wnd_FlashWhite.prefab
            /// </summary>
            public const string ui_wnd_flashwhite_prefab = "storycombatbase.seg/prefab/ui_wnd_flashwhite.prefab";

            /// <summary>
            /// prefab/Ui_Wnd_ImagineBox.prefab
            /// </summary>
            public const string ui_wnd_imaginebox_prefab = "storycombatbase.seg/prefab/ui_wnd_imaginebox.prefab";

            /// <summary>
            /// prefab/Ui_Wnd_StoryCombat.prefab
            /// </summary>
            public const string ui_wnd_storycombat_prefab = "storycombatbase.seg/prefab/ui_wnd_storycombat.prefab";

            /// <summary>
            /// Twelve entries that mirror the constants one for one, in the same order. The bear
            /// prefabs fill indexes 0 to 4 in alphabetical order, so bearone is at index 2 and
            /// beartwo at index 4. Counting from "One" to "Five" by index therefore picks the wrong
            /// prefab. Indexes 5 to 11 hold the camera, player, sprite box and the four UI windows.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "storycombatbase.seg/prefab/bearfive.prefab",
                "storycombatbase.seg/prefab/bearfour.prefab",
                "storycombatbase.seg/prefab/bearone.prefab",
                "storycombatbase.seg/prefab/bearthree.prefab",
                "storycombatbase.seg/prefab/beartwo.prefab",
                "storycombatbase.seg/prefab/maincamera.prefab",
                "storycombatbase.seg/prefab/player.prefab",
                "storycombatbase.seg/prefab/spritebox.prefab",
                "storycombatbase.seg/prefab/ui_wnd_bosshpbar.prefab",
                "storycombatbase.seg/prefab/ui_wnd_flashwhite.prefab",
                "storycombatbase.seg/prefab/ui_wnd_imaginebox.prefab",
                "storycombatbase.seg/prefab/ui_wnd_storycombat.prefab"
            };
        }

        /// <summary>
        /// The background music path is a direct member of audio, beside the sound and voice
        /// subgroups. audio declares no all array, so bgmcggg01001_ogg is in neither sound.all nor
        /// voice.all and is reachable only by its constant.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// audio/bgm_cggg01001.ogg
            /// </summary>
            public const string bgmcggg01001_ogg = "storycombatbase.seg/audio/bgmcggg01001.ogg";

            /// <summary>
            /// Seventeen effect paths with numbers that are not contiguous, running 01003, 01004,
            /// 01066 through 01073 with 01069 absent, then 01080 up to 01142. 01087 is split into
            /// _1 and _2 variants, and only the underscore after "sfx" is dropped:
            /// "sfx_cggg01087_1.ogg" becomes "sfxcggg01087_1.ogg". storycombatdesert_seg holds a
            /// separate "sfxcggg01087.ogg" under its own folder, which is a different path from
            /// these two.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// audio/sound/sfx_cggg01003.ogg
                /// </summary>
                public const string sfxcggg01003_ogg = "storycombatbase.seg/audio/sound/sfxcggg01003.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01004.ogg
                /// </summary>
                public const string sfxcggg01004_ogg = "storycombatbase.seg/audio/sound/sfxcggg01004.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01066.ogg
                /// </summary>
                public const string sfxcggg01066_ogg = "storycombatbase.seg/audio/sound/sfxcggg01066.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01067.ogg
                /// </summary>
                public const string sfxcggg01067_ogg = "storycombatbase.seg/audio/sound/sfxcggg01067.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01068.ogg
                /// </summary>
                public const string sfxcggg01068_ogg = "storycombatbase.seg/audio/sound/sfxcggg01068.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01070.ogg
                /// </summary>
                public const string sfxcggg01070_ogg = "storycombatbase.seg/audio/sound/sfxcggg01070.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01071.ogg
                /// </summary>
                public const string sfxcggg01071_ogg = "storycombatbase.seg/audio/sound/sfxcggg01071.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01072.ogg
                /// </summary>
                public const string sfxcggg01072_ogg = "storycombatbase.seg/audio/sound/sfxcggg01072.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01073.ogg
                /// </summary>
                public const string sfxcggg01073_ogg = "storycombatbase.seg/audio/sound/sfxcggg01073.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01080.ogg
                /// </summary>
                public const string sfxcggg01080_ogg = "storycombatbase.seg/audio/sound/sfxcggg01080.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01083.ogg
                /// </summary>
                public const string sfxcggg01083_ogg = "storycombatbase.seg/audio/sound/sfxcggg01083.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01087_1.ogg
                /// </summary>
                public const string sfxcggg01087_1_ogg = "storycombatbase.seg/audio/sound/sfxcggg01087_1.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01087_2.ogg
                /// </summary>
                public const string sfxcggg01087_2_ogg = "storycombatbase.seg/audio/sound/sfxcggg01087_2.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01090.ogg
                /// </summary>
                public const string sfxcggg01090_ogg = "storycombatbase.seg/audio/sound/sfxcggg01090.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01091.ogg
                /// </summary>
                public const string sfxcggg01091_ogg = "storycombatbase.seg/audio/sound/sfxcggg01091.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01092.ogg
                /// </summary>
                public const string sfxcggg01092_ogg = "storycombatbase.seg/audio/sound/sfxcggg01092.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01142.ogg
                /// </summary>
                public const string sfxcggg01142_ogg = "storycombatbase.seg/audio/sound/sfxcggg01142.ogg";

                /// <summary>
                /// Seventeen entries in the same order as the constants. Index 11 is the 01087_1
                /// clip, index 12 is 01087_2, and index 16 is the last, 01142. Because the
                /// numbering has gaps, an index cannot be worked out from a clip number.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "storycombatbase.seg/audio/sound/sfxcggg01003.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01004.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01066.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01067.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01068.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01070.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01071.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01072.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01073.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01080.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01083.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01087_1.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01087_2.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01090.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01091.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01092.ogg",
                    "storycombatbase.seg/audio/sound/sfxcggg01142.ogg"
                };
            }

            /// <summary>
            /// Fourteen voice clips numbered 01001 to 01014 with no gaps. The summary and the value
            /// differ only by the segment prefix: "audio/voice/vgg01001.ogg" becomes
            /// "storycombatbase.seg/audio/voice/vgg01001.ogg".
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// audio/voice/vgg01001.ogg
                /// </summary>
                public const string vgg01001_ogg = "storycombatbase.seg/audio/voice/vgg01001.ogg";

                /// <summary>
                /// audio/voice/vgg01002.ogg
                /// </summary>
                public const string vgg01002_ogg = "storycombatbase.seg/audio/voice/vgg01002.ogg";

                /// <summary>
                /// audio/voice/vgg01003.ogg
                /// </summary>
                public const string vgg01003_ogg = "storycombatbase.seg/audio/voice/vgg01003.ogg";

                /// <summary>
                /// audio/voice/vgg01004.ogg
                /// </summary>
                public const string vgg01004_ogg = "storycombatbase.seg/audio/voice/vgg01004.ogg";

                /// <summary>
                /// audio/voice/vgg01005.ogg
                /// </summary>
                public const string vgg01005_ogg = "storycombatbase.seg/audio/voice/vgg01005.ogg";

                /// <summary>
                /// audio/voice/vgg01006.ogg
                /// </summary>
                public const string vgg01006_ogg = "storycombatbase.seg/audio/voice/vgg01006.ogg";

                /// <summary>
                /// audio/voice/vgg01007.ogg
                /// </summary>
                public const string vgg01007_ogg = "storycombatbase.seg/audio/voice/vgg01007.ogg";

                /// <summary>
                /// audio/voice/vgg01008.ogg
                /// </summary>
                public const string vgg01008_ogg = "storycombatbase.seg/audio/voice/vgg01008.ogg";

                /// <summary>
                /// audio/voice/vgg01009.ogg
                /// </summary>
                public const string vgg01009_ogg = "storycombatbase.seg/audio/voice/vgg01009.ogg";

                /// <summary>
                /// audio/voice/vgg01010.ogg
                /// </summary>
                public const string vgg01010_ogg = "storycombatbase.seg/audio/voice/vgg01010.ogg";

                /// <summary>
                /// audio/voice/vgg01011.ogg
                /// </summary>
                public const string vgg01011_ogg = "storycombatbase.seg/audio/voice/vgg01011.ogg";

                /// <summary>
                /// audio/voice/vgg01012.ogg
                /// </summary>
                public const string vgg01012_ogg = "storycombatbase.seg/audio/voice/vgg01012.ogg";

                /// <summary>
                /// audio/voice/vgg01013.ogg
                /// </summary>
                public const string vgg01013_ogg = "storycombatbase.seg/audio/voice/vgg01013.ogg";

                /// <summary>
                /// audio/voice/vgg01014.ogg
                /// </summary>
                public const string vgg01014_ogg = "storycombatbase.seg/audio/voice/vgg01014.ogg";

                /// <summary>
                /// Clip vgg010NN sits at index NN minus 1; for example, vgg01010 is at index 9 and
                /// vgg01014 at index 13. That mapping holds only while the list stays contiguous
                /// and sorted like the constants above.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "storycombatbase.seg/audio/voice/vgg01001.ogg",
                    "storycombatbase.seg/audio/voice/vgg01002.ogg",
                    "storycombatbase.seg/audio/voice/vgg01003.ogg",
                    "storycombatbase.seg/audio/voice/vgg01004.ogg",
                    "storycombatbase.seg/audio/voice/vgg01005.ogg",
                    "storycombatbase.seg/audio/voice/vgg01006.ogg",
                    "storycombatbase.seg/audio/voice/vgg01007.ogg",
                    "storycombatbase.seg/audio/voice/vgg01008.ogg",
                    "storycombatbase.seg/audio/voice/vgg01009.ogg",
                    "storycombatbase.seg/audio/voice/vgg01010.ogg",
                    "storycombatbase.seg/audio/voice/vgg01011.ogg",
                    "storycombatbase.seg/audio/voice/vgg01012.ogg",
                    "storycombatbase.seg/audio/voice/vgg01013.ogg",
                    "storycombatbase.seg/audio/voice/vgg01014.ogg"
                };
            }
        }
    }
}
