/*
 * Names the asset paths of the agereadingextra segment, whose folder and file names are written in
 * Chinese characters. Each identifier spells the name as romanized syllables joined by
 * underscores, while the string keeps the original characters so the path matches the stored file.
 * A test prefab sits at the root, and a texture group and a voice group hold the rest. Both groups
 * give an all array of their literals in declaration order.
 */
using UnityEngine;
using App.Main;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.EventSystems;
using Babybus.Evo.Gestures;
using DG.Tweening;
using Babybus.CodingTools;
using Babybus.Evo.Caching;
using Babybus.Evo.ScreenAdapter;
namespace Hotfix.ChineseCharacter.R.Main
{
    public static class agereadingextra_seg
    {
        /// <summary>
        /// A root-level constant outside any group, so it appears in neither all array below.
        /// </summary>
        public const string test_prefab = "agereadingextra.seg/test.prefab";
        public static class texture
        {
            /// <summary>
            /// The class name is the romanized form of the folder in the path, built the same way
            /// as the file constants inside it.
            /// </summary>
            public static class _li_shi_gu_shi_feng_mian
            {
                /// <summary>
                /// Each separator dot between names becomes an extra underscore, which is why a
                /// double underscore appears here. The full-width brackets in the last constant
                /// likewise become underscores, giving it a leading double underscore.
                /// </summary>
                public const string _san_guo__liang_jin_jpg = "agereadingextra.seg/texture/历史故事封面/三国·两晋.jpg";
                public const string _chuang_shi__shi_qi__chu_zu_jpg = "agereadingextra.seg/texture/历史故事封面/创世·石器·初祖.jpg";
                /// <summary>
                /// Although it sits in the texture group, this entry is an mp4 video, and it is
                /// also in all below. Code that treats every entry of that array as an image will
                /// meet this video path.
                /// </summary>
                public const string _chuang_shi__shi_qi__chu_zu_xuan_chuan_shi_pin_mp4 = "agereadingextra.seg/texture/历史故事封面/创世·石器·初祖宣传视频.mp4";
                public const string _li_shi_gu_shi__xuan_chuan_ding_tu_png = "agereadingextra.seg/texture/历史故事封面/历史故事-宣传顶图.png";
                public const string _chun_qiu__zhan_guo_jpg = "agereadingextra.seg/texture/历史故事封面/春秋·战国.jpg";
                public const string _qin_chao__xi_han_jpg = "agereadingextra.seg/texture/历史故事封面/秦朝·西汉.jpg";
                public const string __tang__song__ming__chao_jpg = "agereadingextra.seg/texture/历史故事封面/（唐·宋·明）朝.jpg";
                /// <summary>
                /// Seven entries: five jpg, one png and one mp4, in declaration order.
                /// </summary>
                public static readonly string[] all = { "agereadingextra.seg/texture/历史故事封面/三国·两晋.jpg", "agereadingextra.seg/texture/历史故事封面/创世·石器·初祖.jpg", "agereadingextra.seg/texture/历史故事封面/创世·石器·初祖宣传视频.mp4", "agereadingextra.seg/texture/历史故事封面/历史故事-宣传顶图.png", "agereadingextra.seg/texture/历史故事封面/春秋·战国.jpg", "agereadingextra.seg/texture/历史故事封面/秦朝·西汉.jpg", "agereadingextra.seg/texture/历史故事封面/（唐·宋·明）朝.jpg" };
            }
        }
        public static class audio
        {
            public static class voice
            {
                /// <summary>
                /// Seventeen title clips. Some file names join two names with the separator dot,
                /// and these sit alongside clips for each part on its own; for example,
                /// _san_guo__liang_jin_ogg exists next to _san_guo_ogg and _liang_jin_ogg.
                /// </summary>
                public static class _li_shi_gu_shi_biao_ti
                {
                    /// <summary>
                    /// Constants are ordered by the path string, which is why the combined and
                    /// single names interleave instead of forming separate runs.
                    /// </summary>
                    public const string _san_guo_ogg = "agereadingextra.seg/audio/voice/历史故事标题/三国.ogg";
                    public const string _san_guo__liang_jin_ogg = "agereadingextra.seg/audio/voice/历史故事标题/三国·两晋.ogg";
                    public const string _liang_jin_ogg = "agereadingextra.seg/audio/voice/历史故事标题/两晋.ogg";
                    public const string _ren_wen_chu_zu_ogg = "agereadingextra.seg/audio/voice/历史故事标题/人文初祖.ogg";
                    public const string _chuang_shi__shi_qi__chu_zu_ogg = "agereadingextra.seg/audio/voice/历史故事标题/创世·石器·初祖.ogg";
                    public const string _chuang_shi_shi_qi_ogg = "agereadingextra.seg/audio/voice/历史故事标题/创世时期.ogg";
                    public const string _tang_chao_ogg = "agereadingextra.seg/audio/voice/历史故事标题/唐朝.ogg";
                    public const string _song_chao_ogg = "agereadingextra.seg/audio/voice/历史故事标题/宋朝.ogg";
                    public const string _zhan_guo_ogg = "agereadingextra.seg/audio/voice/历史故事标题/战国.ogg";
                    public const string _ming_chao_ogg = "agereadingextra.seg/audio/voice/历史故事标题/明朝.ogg";
                    public const string _chun_qiu_ogg = "agereadingextra.seg/audio/voice/历史故事标题/春秋.ogg";
                    public const string _chun_qiu__zhan_guo_ogg = "agereadingextra.seg/audio/voice/历史故事标题/春秋·战国.ogg";
                    public const string _shi_qi_shi_dai_ogg = "agereadingextra.seg/audio/voice/历史故事标题/石器时代.ogg";
                    public const string _qin_chao_ogg = "agereadingextra.seg/audio/voice/历史故事标题/秦朝.ogg";
                    public const string _qin_chao__xi_han_ogg = "agereadingextra.seg/audio/voice/历史故事标题/秦朝·西汉.ogg";
                    public const string _xi_han_ogg = "agereadingextra.seg/audio/voice/历史故事标题/西汉.ogg";
                    public const string __tang__song__ming__chao_ogg = "agereadingextra.seg/audio/voice/历史故事标题/（唐·宋·明）朝.ogg";
                    /// <summary>
                    /// Seventeen entries matching the constants above. The non-ASCII characters in
                    /// each literal must match the stored file names exactly, so an edit to one
                    /// copy has to be made to the other.
                    /// </summary>
                    public static readonly string[] all = { "agereadingextra.seg/audio/voice/历史故事标题/三国.ogg", "agereadingextra.seg/audio/voice/历史故事标题/三国·两晋.ogg", "agereadingextra.seg/audio/voice/历史故事标题/两晋.ogg", "agereadingextra.seg/audio/voice/历史故事标题/人文初祖.ogg", "agereadingextra.seg/audio/voice/历史故事标题/创世·石器·初祖.ogg", "agereadingextra.seg/audio/voice/历史故事标题/创世时期.ogg", "agereadingextra.seg/audio/voice/历史故事标题/唐朝.ogg", "agereadingextra.seg/audio/voice/历史故事标题/宋朝.ogg", "agereadingextra.seg/audio/voice/历史故事标题/战国.ogg", "agereadingextra.seg/audio/voice/历史故事标题/明朝.ogg", "agereadingextra.seg/audio/voice/历史故事标题/春秋.ogg", "agereadingextra.seg/audio/voice/历史故事标题/春秋·战国.ogg", "agereadingextra.seg/audio/voice/历史故事标题/石器时代.ogg", "agereadingextra.seg/audio/voice/历史故事标题/秦朝.ogg", "agereadingextra.seg/audio/voice/历史故事标题/秦朝·西汉.ogg", "agereadingextra.seg/audio/voice/历史故事标题/西汉.ogg", "agereadingextra.seg/audio/voice/历史故事标题/（唐·宋·明）朝.ogg" };
                }
            }
        }
    }
}
