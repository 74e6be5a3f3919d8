/*
 * Holds asset path constants for effect prefabs, with one static class per asset segment and each
 * string a relative path of the form segment/effect/folder/folder.prefab. Each class name is its
 * path's first segment with the dot turned into an underscore, so historystory.seg maps to
 * historystory_seg. Field names spell the folder in pinyin with underscores, doubled where the
 * folder name holds a hyphen or underscore. Because the fields are const, C# copies their text
 * into any assembly that reads them at compile time, so changing a path needs those assemblies
 * rebuilt to take effect.
 */
namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    /// <summary>
    /// Shared paths under historystory.seg, and every entry here nests the prefab in a folder of
    /// the same name.
    /// </summary>
    public static class historystory_seg
    {
        /// <summary>
        /// Field names mirror the folder: 下雨特效 reads xia yu te xiao, which gives
        /// _xia_yu_te_xiao_prefab.
        /// </summary>
        public const string _xia_yu_te_xiao_prefab = "historystory.seg/effect/下雨特效/下雨特效.prefab"; 
        public const string _tong_yong_tuo_wei_prefab = "historystory.seg/effect/通用拖尾/通用拖尾.prefab"; 
        public const string _dian_ji_tuo_wei_qian_zou_prefab = "historystory.seg/effect/点击拖尾前奏/点击拖尾前奏.prefab"; 
        public const string _jia_su_mo_fa_tuo_wei_prefab = "historystory.seg/effect/加速魔法拖尾/加速魔法拖尾.prefab"; 
        public const string _han_zi_mo_fa_te_xiao_prefab = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab"; 
        public const string _mo_fa_tuo_wei_te_xiao_prefab = "historystory.seg/effect/魔法拖尾特效/魔法拖尾特效.prefab"; 
        public const string _shui_mo_fa_tuo_wei_prefab = "historystory.seg/effect/水魔法拖尾/水魔法拖尾.prefab"; 
        public const string _huo_qiu_dan_dao_prefab = "historystory.seg/effect/火球弹道/火球弹道.prefab"; 
        public const string _han_zi_huo_yan_mo_fa_prefab = "historystory.seg/effect/汉字火焰魔法/汉字火焰魔法.prefab"; 
        /// <summary>
        /// Four five-element trail paths differ only in the first character of the folder, so check
        /// that character when picking one.
        /// </summary>
        public const string _tu_xi__wu_xing_mo_fa_zhen_tuo_wei_prefab = "historystory.seg/effect/土系-五行魔法阵拖尾/土系-五行魔法阵拖尾.prefab"; 
        public const string _mu_xi__wu_xing_mo_fa_zhen_tuo_wei_prefab = "historystory.seg/effect/木系-五行魔法阵拖尾/木系-五行魔法阵拖尾.prefab"; 
        public const string _shui_xi__wu_xing_mo_fa_zhen_tuo_wei_prefab = "historystory.seg/effect/水系-五行魔法阵拖尾/水系-五行魔法阵拖尾.prefab"; 
        public const string _wu_jian_tuo_wei_prefab = "historystory.seg/effect/物件拖尾/物件拖尾.prefab"; 
        public const string _bei_gong_ji_te_xiao_prefab = "historystory.seg/effect/被攻击特效/被攻击特效.prefab"; 
        public const string _chui_zi_te_xiao_prefab = "historystory.seg/effect/锤子特效/锤子特效.prefab"; 
        public const string _feng_xi__wu_xing_mo_fa_zhen_tuo_wei_prefab = "historystory.seg/effect/风系-五行魔法阵拖尾/风系-五行魔法阵拖尾.prefab"; 
        public const string _jian_gong_ji_te_xiao_prefab = "historystory.seg/effect/箭攻击特效/箭攻击特效.prefab"; 
        public const string _shi_tou_gong_ji_te_xiao_prefab = "historystory.seg/effect/石头攻击特效/石头攻击特效.prefab"; 
        public const string _chan_tu_te_xiao_prefab = "historystory.seg/effect/铲土特效/铲土特效.prefab"; 
        public const string _dao_shui_te_xiao_prefab = "historystory.seg/effect/倒水特效/倒水特效.prefab"; 
        public const string _mu_tou_sui_xue_prefab = "historystory.seg/effect/木头碎屑/木头碎屑.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    /// <summary>
    /// Single-entry class for the hscharacterbinmayong.seg segment; each hscharacter class that
    /// follows covers one segment.
    /// </summary>
    public static class hscharacterbinmayong_seg
    {
        public const string _wa_tu_te_xiao_prefab = "hscharacterbinmayong.seg/effect/挖土特效/挖土特效.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    public static class hscharacterbisheng_seg
    {
        public const string _mo_fa_te_xiao_yin_fu_prefab = "hscharacterbisheng.seg/effect/魔法特效音符/魔法特效音符.prefab"; 
        public const string _kan_mu_tou_te_xiao_prefab = "hscharacterbisheng.seg/effect/砍木头特效/砍木头特效.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    public static class hscharacterbole_seg
    {
        /// <summary>
        /// Folder 水滴特效_拖尾 contains an underscore, which shows up as the double underscore before
        /// tuo_wei in this field name.
        /// </summary>
        public const string _shui_di_te_xiao__tuo_wei_prefab = "hscharacterbole.seg/effect/水滴特效_拖尾/水滴特效_拖尾.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    public static class hscharactercailun_seg
    {
        public const string _zheng_li_de_mo_fa_te_xiao_prefab = "hscharactercailun.seg/effect/整理的魔法特效/整理的魔法特效.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    public static class hscharactercheyin_seg
    {
        /// <summary>
        /// Both paths here share the hscharactercheyin.seg prefix; a path with another prefix
        /// belongs in the class named after that segment.
        /// </summary>
        public const string _xia_xue_te_xiao_prefab = "hscharactercheyin.seg/effect/下雪特效/下雪特效.prefab"; 
        public const string _jian_su_mo_fa_te_xiao_prefab = "hscharactercheyin.seg/effect/减速魔法特效/减速魔法特效.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    public static class hscharacterfenghuang_seg
    {
        public const string _yu_mao_chu_xian_te_xiao_prefab = "hscharacterfenghuang.seg/effect/羽毛出现特效/羽毛出现特效.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    public static class hscharacterhouyi_seg
    {
        public const string _qi_pao_po_lie_prefab = "hscharacterhouyi.seg/effect/气泡破裂/气泡破裂.prefab"; 
        public const string _mo_fa_te_xiao__hou_yi_prefab = "hscharacterhouyi.seg/effect/魔法特效_后羿/魔法特效_后羿.prefab"; 
        public const string _shui_mo_fa_gong_luo_xia_prefab = "hscharacterhouyi.seg/effect/水魔法攻击落下/水魔法攻击落下.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    public static class hscharacterlibing_seg
    {
        public const string _wu_qi_huan_rao_te_xiao_prefab = "hscharacterlibing.seg/effect/雾气环绕特效/雾气环绕特效.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    public static class hscharacterpangu_seg
    {
        public const string _hong_se_nong_wu_te_xiao_prefab = "hscharacterpangu.seg/effect/红色浓雾特效/红色浓雾特效.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    /// <summary>
    /// _mo_fa_te_xiao_prefab is also declared in hscharactersuiren_seg with a different path, so
    /// qualify it by class name.
    /// </summary>
    public static class hscharacterqijiguang_seg
    {
        public const string _mo_fa_te_xiao_prefab = "hscharacterqijiguang.seg/effect/魔法特效/魔法特效.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    /// <summary>
    /// Unlike most entries, this path puts the prefab straight under effect with no same-named
    /// folder.
    /// </summary>
    public static class hscharactershennong_seg
    {
        public const string _mo_fa_zhong_zi_te_xiao_prefab = "hscharactershennong.seg/effect/魔法种子特效.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    public static class hscharactersuiren_seg
    {
        /// <summary>
        /// _shui_mo_fa_te_xiao_prefab is also declared in hscharacterwuchenen_seg, where the path
        /// lacks the folder level.
        /// </summary>
        public const string _shui_mo_fa_te_xiao_prefab = "hscharactersuiren.seg/effect/水魔法特效/水魔法特效.prefab"; 
        public const string _mo_fa_te_xiao_prefab = "hscharactersuiren.seg/effect/魔法特效/魔法特效.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    public static class hscharactersunbin_seg
    {
        public const string _han_zi_bian_mo_fa_prefab = "hscharactersunbin.seg/effect/汉字变魔法/汉字变魔法.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    /// <summary>
    /// This has the same field name as in hscharactershennong_seg, but this path has the extra
    /// folder level and a different segment.
    /// </summary>
    public static class hscharactertaoyuanming_seg
    {
        public const string _mo_fa_zhong_zi_te_xiao_prefab = "hscharactertaoyuanming.seg/effect/魔法种子特效/魔法种子特效.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    /// <summary>
    /// Two entries, each in a same-named folder; folder 火_卫青 becomes _huo__wei_qing_prefab.
    /// </summary>
    public static class hscharacterweiqing_seg
    {
        public const string _da_qi_pao_po_lie_prefab = "hscharacterweiqing.seg/effect/大气泡破裂/大气泡破裂.prefab"; 
        public const string _huo__wei_qing_prefab = "hscharacterweiqing.seg/effect/火_卫青/火_卫青.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    /// <summary>
    /// Like hscharactershennong_seg, this path skips the same-named folder, so the file sits
    /// directly under effect.
    /// </summary>
    public static class hscharacterwuchenen_seg
    {
        public const string _shui_mo_fa_te_xiao_prefab = "hscharacterwuchenen.seg/effect/水魔法特效.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    public static class hscharacterxuxiake_seg
    {
        public const string _sui_bing_te_xiao_prefab = "hscharacterxuxiake.seg/effect/碎冰特效/碎冰特效.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    public static class hscharacteryugong_seg
    {
        public const string _zhuang_ji_te_xiao_prefab = "hscharacteryugong.seg/effect/撞击特效/撞击特效.prefab"; 
        public const string _huo_yan_huan_rao_prefab = "hscharacteryugong.seg/effect/火焰环绕/火焰环绕.prefab"; 
    }
}

namespace Hotfix.ChineseCharacter.History.HistoryEffectPath
{
    public static class hscharacterzhenghe_seg
    {
        public const string _long_juan_feng_prefab = "hscharacterzhenghe.seg/effect/龙卷风特效/龙卷风特效.prefab"; 
    }
}
