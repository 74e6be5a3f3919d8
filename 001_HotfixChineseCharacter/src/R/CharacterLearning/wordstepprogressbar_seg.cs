namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// 步骤语素学习进度条 的资源引用关系。
    /// </summary>
    public static class wordstepprogressbar_seg
    {
        #region prefab

        /// <summary>
        /// 类别：GameObject
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// progressitem
            /// </summary>
            public const string progressitem_prefab = "wordstepprogressbar.seg/prefab/progressitem.prefab";
            /// <summary>
            /// ui_frm_wordstepprogressbar
            /// </summary>
            public const string ui_frm_wordstepprogressbar_prefab = "wordstepprogressbar.seg/prefab/ui_frm_wordstepprogressbar.prefab";
            /// <summary>
            /// 全部 prefab 资源的相对路径列表
            /// </summary>
            public static readonly string[] all = new string[]
            {
                wordstepprogressbar_seg.prefab.progressitem_prefab,
                wordstepprogressbar_seg.prefab.ui_frm_wordstepprogressbar_prefab,
            };
        }
        #endregion

        #region ui

        /// <summary>
        /// 类别：ui
        /// </summary>
        public static class ui
        {
            /// <summary>
            /// white
            /// </summary>
            public const string white_png = "wordstepprogressbar.seg/ui/white.png";
            /// <summary>
            /// 汽泡小红花
            /// </summary>
            public const string _qi_pao_xiao_hong_hua_png = "wordstepprogressbar.seg/ui/汽泡小红花.png";
            /// <summary>
            /// 确认
            /// </summary>
            public const string _que_ren_png = "wordstepprogressbar.seg/ui/确认.png";
            /// <summary>
            /// 全部 ui 资源的相对路径列表
            /// </summary>
            public static readonly string[] all = new string[]
            {
                wordstepprogressbar_seg.ui.white_png,
                wordstepprogressbar_seg.ui._qi_pao_xiao_hong_hua_png,
                wordstepprogressbar_seg.ui._que_ren_png,
            };
        }
        #endregion
    }
}
