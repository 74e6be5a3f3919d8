/*
 * Declares the UI profiles for the history-story screens as static fields. Each profile pairs a
 * prefab asset path with the view class built for it, plus a schema and a few flags. All 26
 * profiles set uiMaskType to None and both CanAndroidBack and IsClosePopView to false, so they
 * differ only in schema, asset path and view type. Nothing in this class opens a window; it only
 * holds the data. The fields are set once when the class is first touched. They are not readonly,
 * so assigning one replaces it for every later reader.
 */
using UnityEngine;
using XPI;
using DG.Tweening;
using System.Security.Cryptography;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Misc;
using Hotfix.ChineseCharacter.History;
using Hotfix.ChineseCharacter.OldWordReview;

namespace Hotfix.ChineseCharacter.Misc
{
    /// <summary>
    /// Static holder with no instances; profiles are reached as UIs.FieldName. When adding a
    /// screen, copy an entry and keep the asset path, the prefab file name and the view type in
    /// step, as every entry here does.
    /// </summary>
    public static class UIs
    {
        /// <summary>
        /// Normal schema is used here and by WndLearning, WndDialogue, FrmBackButton and
        /// WndHistoryVideoView. Every other profile is Full except FrmGuide. This asset path and
        /// the next five start with the historystory.seg prefix.
        /// </summary>
        public static UIProfile FrmHistoryStory = new UIProfile
        {
            schema = UISchema.Normal,
            assetName = "historystory.seg/prefab/ui_frm_historystory.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_HistoryStoryView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile WndLearning = new UIProfile
        {
            schema = UISchema.Normal,
            assetName = "historystory.seg/prefab/ui_wnd_learning.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Wnd_LearningView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile WndDialogue = new UIProfile
        {
            schema = UISchema.Normal,
            assetName = "historystory.seg/prefab/ui_wnd_dialogue.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Wnd_DialogueView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile FrmBackButton = new UIProfile
        {
            schema = UISchema.Normal,
            assetName = "historystory.seg/prefab/ui_frm_backbutton.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_BackButtonView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// The only profile that uses UISchema.Guide; all others are Normal or Full.
        /// </summary>
        public static UIProfile FrmGuide = new UIProfile
        {
            schema = UISchema.Guide,
            assetName = "historystory.seg/prefab/ui_frm_guide.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_GuideView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// This is the first Full-schema profile and the last one under the historystory.seg
        /// prefix. Every profile after WndHistoryVideoView also uses Full.
        /// </summary>
        public static UIProfile FrmHsGameBase = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "historystory.seg/prefab/ui_frm_hsgamebase.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_HsGameBaseView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// It is the only profile whose prefab path starts with historystoryvideo.seg rather than
        /// historystory.seg. The view type is spelled UI_Wnd_HistoryVideoViewView, with View
        /// repeated. Renaming the class without changing this typeof reference stops the code
        /// compiling.
        /// </summary>
        public static UIProfile WndHistoryVideoView = new UIProfile
        {
            schema = UISchema.Normal,
            assetName = "historystoryvideo.seg/prefab/ui_wnd_historyvideoview.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Wnd_HistoryVideoViewView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// From here to the end, each prefab path starts with a per-character prefix of the form
        /// hscharacter&lt;name&gt;.seg. The suffix in the field name is repeated in the prefab file
        /// name and the view class. For example, FrmWangXiMeng0104 maps to
        /// ui_frm_wangximeng0104.prefab and UI_Frm_WangXiMeng0104View.
        /// </summary>
        public static UIProfile FrmWangXiMeng0104 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharacterwangximeng.seg/prefab/ui_frm_wangximeng0104.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_WangXiMeng0104View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// This shares its prefix with FrmWangXiMeng0104, showing that two profiles can use one
        /// prefix and differ only by suffix.
        /// </summary>
        public static UIProfile FrmWangXiMeng0405 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharacterwangximeng.seg/prefab/ui_frm_wangximeng0405.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_WangXiMeng0405View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile FrmNvWa0505 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharacternvwa.seg/prefab/ui_frm_nvwa0505.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_NvWa0505View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile FrmZhangHeng0202 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharacterzhangheng.seg/prefab/ui_frm_zhangheng0202.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_ZhangHeng0202View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// This shares hscharacterquyuan.seg with FrmQuYuan0504 further down. The suffixes 0405 and
        /// 0504 mark separate entries, not duplicates, so check the digits when editing either.
        /// </summary>
        public static UIProfile FrmQuYuan0405 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharacterquyuan.seg/prefab/ui_frm_quyuan0405.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_QuYuan0405View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// It is declared before FrmMengMu0403 although its suffix is higher. Each profile is read
        /// by its field name, so field order carries no meaning here.
        /// </summary>
        public static UIProfile FrmMengMu0404 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharactermengmu.seg/prefab/ui_frm_mengmu0404.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_MengMu0404View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile FrmMengMu0403 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharactermengmu.seg/prefab/ui_frm_mengmu0403.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_MengMu0403View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile FrmLiuBei0103 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharacterliubei.seg/prefab/ui_frm_liubei0103.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_LiuBei0103View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile FrmCangJie0405 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharactercangjie.seg/prefab/ui_frm_cangjie0405.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_CangJie0405View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile FrmLuBan0202 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharacterluban.seg/prefab/ui_frm_luban0202.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_LuBan0202View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile FrmXiShi0104 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharacterxishi.seg/prefab/ui_frm_xishi0104.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_XiShi0104View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile FrmQuYuan0504 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharacterquyuan.seg/prefab/ui_frm_quyuan0504.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_QuYuan0504View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile FrmHuangDi0504 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharacterhuangdi.seg/prefab/ui_frm_huangdi0504.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_HuangDi0504View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile FrmFengHuang0503 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharacterfenghuang.seg/prefab/ui_frm_fenghuang0503.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_FengHuang0503View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile FrmSuiRen0304 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharactersuiren.seg/prefab/ui_frm_suiren0304.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_SuiRen0304View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile FrmLeiZu0404 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharacterleizu.seg/prefab/ui_frm_leizu0404.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_LeiZu0404View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        public static UIProfile FrmSunBin0203 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharactersunbin.seg/prefab/ui_frm_sunbin0203.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_SunBin0203View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// FrmPanGu0403 and FrmPanGu0404 share hscharacterpangu.seg. They differ only by suffix in
        /// the field, prefab and view names.
        /// </summary>
        public static UIProfile FrmPanGu0403 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharacterpangu.seg/prefab/ui_frm_pangu0403.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_PanGu0403View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// This is the last profile. A new one needs a distinct field name, since two static fields
        /// with the same name do not compile.
        /// </summary>
        public static UIProfile FrmPanGu0404 = new UIProfile
        {
            schema = UISchema.Full,
            assetName = "hscharacterpangu.seg/prefab/ui_frm_pangu0404.prefab",
            viewClass = typeof(Hotfix.ChineseCharacter.History.UI_Frm_PanGu0404View),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };
    }
}
