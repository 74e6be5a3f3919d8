// WARNING: Do not modify! Generated file.

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep
{
    /// <summary>
    /// Path constants for writestep_eatfood.seg. Besides prefab, ui, audio and texture, this
    /// segment has animation and material classes and a drttex class nested inside texture. Five
    /// names, dongzhi, fangritu, mengbao, taiyi and xinyuehu, recur in animation, prefab and
    /// texture.drttex, each time in the same sorted order. Like the other classes, every path is a
    /// const compiled into its callers, while each all array is a separate list of literals built
    /// when its nested class is initialized.
    /// </summary>
    public static class writestep_eatfood_seg
    {
        /// <summary>
        /// Animation clip paths, two for each of the five names: a _dj clip and a _dj_idle clip,
        /// ten constants in all. Nothing here ties a clip to a prefab or texture other than the
        /// shared name inside the file name.
        /// </summary>
        public static class animation
        {
            /// writestep_eatfood.seg/animation/bubble_dongzhi_dj.anim
            public const string bubble_dongzhi_dj_anim = "writestep_eatfood.seg/animation/bubble_dongzhi_dj.anim";
            /// writestep_eatfood.seg/animation/bubble_dongzhi_dj_idle.anim
            public const string bubble_dongzhi_dj_idle_anim = "writestep_eatfood.seg/animation/bubble_dongzhi_dj_idle.anim";
            /// writestep_eatfood.seg/animation/bubble_fangritu_dj.anim
            public const string bubble_fangritu_dj_anim = "writestep_eatfood.seg/animation/bubble_fangritu_dj.anim";
            /// writestep_eatfood.seg/animation/bubble_fangritu_dj_idle.anim
            public const string bubble_fangritu_dj_idle_anim = "writestep_eatfood.seg/animation/bubble_fangritu_dj_idle.anim";
            /// writestep_eatfood.seg/animation/bubble_mengbao_dj.anim
            public const string bubble_mengbao_dj_anim = "writestep_eatfood.seg/animation/bubble_mengbao_dj.anim";
            /// writestep_eatfood.seg/animation/bubble_mengbao_dj_idle.anim
            public const string bubble_mengbao_dj_idle_anim = "writestep_eatfood.seg/animation/bubble_mengbao_dj_idle.anim";
            /// writestep_eatfood.seg/animation/bubble_taiyi_dj.anim
            public const string bubble_taiyi_dj_anim = "writestep_eatfood.seg/animation/bubble_taiyi_dj.anim";
            /// writestep_eatfood.seg/animation/bubble_taiyi_dj_idle.anim
            public const string bubble_taiyi_dj_idle_anim = "writestep_eatfood.seg/animation/bubble_taiyi_dj_idle.anim";
            /// writestep_eatfood.seg/animation/bubble_xinyuehu_dj.anim
            public const string bubble_xinyuehu_dj_anim = "writestep_eatfood.seg/animation/bubble_xinyuehu_dj.anim";
            /// writestep_eatfood.seg/animation/bubble_xinyuehu_dj_idle.anim
            public const string bubble_xinyuehu_dj_idle_anim = "writestep_eatfood.seg/animation/bubble_xinyuehu_dj_idle.anim";
            /// <summary>
            /// Ten paths in ordinal order, which puts each _dj clip just before its _dj_idle clip
            /// because '.' sorts before '_'. For name k (0 dongzhi up to 4 xinyuehu), the _dj clip
            /// is at 2k and the idle clip at 2k+1; taiyi, with k = 3, sits at 6 and 7. A new file
            /// whose name sorts between two of these would shift every later index.
            /// </summary>
            public static readonly string[] all = {
                    "writestep_eatfood.seg/animation/bubble_dongzhi_dj.anim",
                    "writestep_eatfood.seg/animation/bubble_dongzhi_dj_idle.anim",
                    "writestep_eatfood.seg/animation/bubble_fangritu_dj.anim",
                    "writestep_eatfood.seg/animation/bubble_fangritu_dj_idle.anim",
                    "writestep_eatfood.seg/animation/bubble_mengbao_dj.anim",
                    "writestep_eatfood.seg/animation/bubble_mengbao_dj_idle.anim",
                    "writestep_eatfood.seg/animation/bubble_taiyi_dj.anim",
                    "writestep_eatfood.seg/animation/bubble_taiyi_dj_idle.anim",
                    "writestep_eatfood.seg/animation/bubble_xinyuehu_dj.anim",
                    "writestep_eatfood.seg/animation/bubble_xinyuehu_dj_idle.anim"};
        }

        /// <summary>
        /// Prefab paths: five s_ prefabs, one per name, plus ui_wnd_eaticecream and w_eatfood. The
        /// ui_wnd prefab does not contain the segment's name, so searching for eatfood won't find
        /// it.
        /// </summary>
        public static class prefab
        {
            /// writestep_eatfood.seg/prefab/s_dongzhi.prefab
            public const string s_dongzhi_prefab = "writestep_eatfood.seg/prefab/s_dongzhi.prefab";
            /// writestep_eatfood.seg/prefab/s_fangritu.prefab
            public const string s_fangritu_prefab = "writestep_eatfood.seg/prefab/s_fangritu.prefab";
            /// writestep_eatfood.seg/prefab/s_mengbao.prefab
            public const string s_mengbao_prefab = "writestep_eatfood.seg/prefab/s_mengbao.prefab";
            /// writestep_eatfood.seg/prefab/s_taiyi.prefab
            public const string s_taiyi_prefab = "writestep_eatfood.seg/prefab/s_taiyi.prefab";
            /// writestep_eatfood.seg/prefab/s_xinyuehu.prefab
            public const string s_xinyuehu_prefab = "writestep_eatfood.seg/prefab/s_xinyuehu.prefab";
            /// writestep_eatfood.seg/prefab/ui_wnd_eaticecream.prefab
            public const string ui_wnd_eaticecream_prefab = "writestep_eatfood.seg/prefab/ui_wnd_eaticecream.prefab";
            /// writestep_eatfood.seg/prefab/w_eatfood.prefab
            public const string w_eatfood_prefab = "writestep_eatfood.seg/prefab/w_eatfood.prefab";
            /// <summary>
            /// Seven paths in ordinal order. The s_ prefabs take indices 0 to 4 in the same name
            /// order as texture.drttex.all, then ui_wnd_eaticecream is at 5 and w_eatfood at 6,
            /// because 's' &lt; 'u' &lt; 'w'. Index k below 5 here and index k in drttex.all
            /// therefore share a name; 3 is taiyi in both.
            /// </summary>
            public static readonly string[] all = {
                    "writestep_eatfood.seg/prefab/s_dongzhi.prefab",
                    "writestep_eatfood.seg/prefab/s_fangritu.prefab",
                    "writestep_eatfood.seg/prefab/s_mengbao.prefab",
                    "writestep_eatfood.seg/prefab/s_taiyi.prefab",
                    "writestep_eatfood.seg/prefab/s_xinyuehu.prefab",
                    "writestep_eatfood.seg/prefab/ui_wnd_eaticecream.prefab",
                    "writestep_eatfood.seg/prefab/w_eatfood.prefab"};
        }

        /// <summary>
        /// UI image paths. Unlike the assamblytoymodify and digsand segments, there is no
        /// start_free.png here.
        /// </summary>
        public static class ui
        {
            /// writestep_eatfood.seg/ui/end.png
            public const string end_png = "writestep_eatfood.seg/ui/end.png";
            /// writestep_eatfood.seg/ui/start.png
            public const string start_png = "writestep_eatfood.seg/ui/start.png";
            /// <summary>
            /// Two paths, end.png at 0 and start.png at 1. Index 2, which holds start_free.png in
            /// the assamblytoymodify and digsand lists, is out of range here.
            /// </summary>
            public static readonly string[] all = {
                    "writestep_eatfood.seg/ui/end.png",
                    "writestep_eatfood.seg/ui/start.png"};
        }

        /// <summary>
        /// Audio paths, with sound and voice nested to mirror audio/sound/ and audio/voice/. This
        /// segment has forty-six sound effects against six voice clips.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Forty-six sound effect paths: 037 to 041, then a gap up to 156, then a run through
            /// 191 in which 186 is followed by five extra files, 186_1 to 186_5, before 187. The
            /// gap and the suffixed files mean a number can't be mapped to a constant or index by
            /// arithmetic alone.
            /// </summary>
            public static class sound
            {
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty037.ogg
                public const string sfxcgxzty037_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty037.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty038.ogg
                public const string sfxcgxzty038_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty038.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty039.ogg
                public const string sfxcgxzty039_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty039.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty040.ogg
                public const string sfxcgxzty040_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty040.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty041.ogg
                public const string sfxcgxzty041_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty041.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty156.ogg
                public const string sfxcgxzty156_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty156.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty157.ogg
                public const string sfxcgxzty157_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty157.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty158.ogg
                public const string sfxcgxzty158_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty158.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty159.ogg
                public const string sfxcgxzty159_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty159.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty160.ogg
                public const string sfxcgxzty160_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty160.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty161.ogg
                public const string sfxcgxzty161_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty161.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty162.ogg
                public const string sfxcgxzty162_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty162.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty163.ogg
                public const string sfxcgxzty163_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty163.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty164.ogg
                public const string sfxcgxzty164_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty164.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty165.ogg
                public const string sfxcgxzty165_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty165.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty166.ogg
                public const string sfxcgxzty166_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty166.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty167.ogg
                public const string sfxcgxzty167_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty167.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty168.ogg
                public const string sfxcgxzty168_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty168.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty169.ogg
                public const string sfxcgxzty169_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty169.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty170.ogg
                public const string sfxcgxzty170_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty170.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty171.ogg
                public const string sfxcgxzty171_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty171.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty172.ogg
                public const string sfxcgxzty172_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty172.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty173.ogg
                public const string sfxcgxzty173_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty173.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty174.ogg
                public const string sfxcgxzty174_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty174.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty175.ogg
                public const string sfxcgxzty175_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty175.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty176.ogg
                public const string sfxcgxzty176_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty176.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty177.ogg
                public const string sfxcgxzty177_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty177.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty178.ogg
                public const string sfxcgxzty178_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty178.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty179.ogg
                public const string sfxcgxzty179_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty179.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty180.ogg
                public const string sfxcgxzty180_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty180.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty181.ogg
                public const string sfxcgxzty181_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty181.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty182.ogg
                public const string sfxcgxzty182_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty182.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty183.ogg
                public const string sfxcgxzty183_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty183.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty184.ogg
                public const string sfxcgxzty184_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty184.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty185.ogg
                public const string sfxcgxzty185_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty185.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty186.ogg
                public const string sfxcgxzty186_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty186.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty186_1.ogg
                public const string sfxcgxzty186_1_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty186_1.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty186_2.ogg
                public const string sfxcgxzty186_2_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty186_2.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty186_3.ogg
                public const string sfxcgxzty186_3_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty186_3.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty186_4.ogg
                public const string sfxcgxzty186_4_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty186_4.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty186_5.ogg
                public const string sfxcgxzty186_5_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty186_5.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty187.ogg
                public const string sfxcgxzty187_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty187.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty188.ogg
                public const string sfxcgxzty188_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty188.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty189.ogg
                public const string sfxcgxzty189_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty189.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty190.ogg
                public const string sfxcgxzty190_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty190.ogg";
                /// writestep_eatfood.seg/audio/sound/sfxcgxzty191.ogg
                public const string sfxcgxzty191_ogg = "writestep_eatfood.seg/audio/sound/sfxcgxzty191.ogg";
                /// <summary>
                /// All forty-six sound paths, again as separate literals, in ordinal order. 037 to
                /// 041 take indices 0 to 4, 156 is at 5, and the run goes one per number up to 186
                /// at 35. The suffixed files take 36 to 40: '.' sorts before '_', so 186.ogg comes
                /// first, and 186_1 to 186_5 precede 187 because '6' &lt; '7' at the third digit.
                /// That leaves 187 at 41 and 191 at 45, the last index.
                /// </summary>
                public static readonly string[] all = {
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty037.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty038.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty039.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty040.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty041.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty156.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty157.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty158.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty159.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty160.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty161.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty162.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty163.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty164.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty165.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty166.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty167.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty168.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty169.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty170.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty171.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty172.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty173.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty174.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty175.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty176.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty177.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty178.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty179.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty180.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty181.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty182.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty183.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty184.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty185.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty186.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty186_1.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty186_2.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty186_3.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty186_4.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty186_5.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty187.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty188.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty189.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty190.ogg",
                        "writestep_eatfood.seg/audio/sound/sfxcgxzty191.ogg"};
            }

            /// <summary>
            /// Voice clip paths numbered 0101 to 0106 without gaps. They share the vxzty prefix
            /// with the other segments' voices but use their own number range.
            /// </summary>
            public static class voice
            {
                /// writestep_eatfood.seg/audio/voice/vxzty0101.ogg
                public const string vxzty0101_ogg = "writestep_eatfood.seg/audio/voice/vxzty0101.ogg";
                /// writestep_eatfood.seg/audio/voice/vxzty0102.ogg
                public const string vxzty0102_ogg = "writestep_eatfood.seg/audio/voice/vxzty0102.ogg";
                /// writestep_eatfood.seg/audio/voice/vxzty0103.ogg
                public const string vxzty0103_ogg = "writestep_eatfood.seg/audio/voice/vxzty0103.ogg";
                /// writestep_eatfood.seg/audio/voice/vxzty0104.ogg
                public const string vxzty0104_ogg = "writestep_eatfood.seg/audio/voice/vxzty0104.ogg";
                /// writestep_eatfood.seg/audio/voice/vxzty0105.ogg
                public const string vxzty0105_ogg = "writestep_eatfood.seg/audio/voice/vxzty0105.ogg";
                /// writestep_eatfood.seg/audio/voice/vxzty0106.ogg
                public const string vxzty0106_ogg = "writestep_eatfood.seg/audio/voice/vxzty0106.ogg";
                /// <summary>
                /// Six voice paths. The index is the last two digits minus one, so vxzty0104 is at
                /// index 3 and index 6 is already out of range.
                /// </summary>
                public static readonly string[] all = {
                        "writestep_eatfood.seg/audio/voice/vxzty0101.ogg",
                        "writestep_eatfood.seg/audio/voice/vxzty0102.ogg",
                        "writestep_eatfood.seg/audio/voice/vxzty0103.ogg",
                        "writestep_eatfood.seg/audio/voice/vxzty0104.ogg",
                        "writestep_eatfood.seg/audio/voice/vxzty0105.ogg",
                        "writestep_eatfood.seg/audio/voice/vxzty0106.ogg"};
            }
        }

        /// <summary>
        /// Texture paths. bookpage.png sits directly in texture/, while the five per-name images
        /// are one level down in the nested drttex class, matching texture/drttex/ in their paths.
        /// No all array contains bookpage_png, so only the constant reaches it.
        /// </summary>
        public static class texture
        {
            /// writestep_eatfood.seg/texture/bookpage.png
            public const string bookpage_png = "writestep_eatfood.seg/texture/bookpage.png";
            /// <summary>
            /// Per-name images, one for each of the five names that also have s_ prefabs and bubble
            /// animations in this file. Here the file names are the bare name with no prefix or
            /// suffix.
            /// </summary>
            public static class drttex
            {
                /// writestep_eatfood.seg/texture/drttex/dongzhi.png
                public const string dongzhi_png = "writestep_eatfood.seg/texture/drttex/dongzhi.png";
                /// writestep_eatfood.seg/texture/drttex/fangritu.png
                public const string fangritu_png = "writestep_eatfood.seg/texture/drttex/fangritu.png";
                /// writestep_eatfood.seg/texture/drttex/mengbao.png
                public const string mengbao_png = "writestep_eatfood.seg/texture/drttex/mengbao.png";
                /// writestep_eatfood.seg/texture/drttex/taiyi.png
                public const string taiyi_png = "writestep_eatfood.seg/texture/drttex/taiyi.png";
                /// writestep_eatfood.seg/texture/drttex/xinyuehu.png
                public const string xinyuehu_png = "writestep_eatfood.seg/texture/drttex/xinyuehu.png";
                /// <summary>
                /// Five paths in ordinal order, dongzhi at 0 through xinyuehu at 4. They match
                /// prefab.all indices 0 to 4 and the animation.all pairs at 2k and 2k+1; mengbao is
                /// at 2 here, 2 in prefab.all, and 4 and 5 in animation.all. Each list is sorted on
                /// its own, so the match holds only while all three keep the same set of names.
                /// </summary>
                public static readonly string[] all = {
                        "writestep_eatfood.seg/texture/drttex/dongzhi.png",
                        "writestep_eatfood.seg/texture/drttex/fangritu.png",
                        "writestep_eatfood.seg/texture/drttex/mengbao.png",
                        "writestep_eatfood.seg/texture/drttex/taiyi.png",
                        "writestep_eatfood.seg/texture/drttex/xinyuehu.png"};
            }
        }

        /// <summary>
        /// One material path, spritemat.mat, with no all array; it is the only .mat path among
        /// these classes.
        /// </summary>
        public static class material
        {
            /// writestep_eatfood.seg/material/spritemat.mat
            public const string spritemat_mat = "writestep_eatfood.seg/material/spritemat.mat";
        }
    }
}
