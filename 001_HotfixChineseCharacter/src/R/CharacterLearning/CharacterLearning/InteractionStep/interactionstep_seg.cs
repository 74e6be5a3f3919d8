namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep
{
    /// <summary>
    /// Shared prefabs for the interaction steps, under "interactionstep.seg". The story
    /// interactions below each keep their own segment folder. prefab.all holds all 6, including the
    /// three option bar windows. Loading these does not load any single interaction's own prefab.
    /// </summary>
    public static class interactionstep_seg
    {
        /// <summary>
        /// 程序控制的资源<br/>
        /// [prefab] &#160;&#160;共6个
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string commonoptionitem_prefab = "interactionstep.seg/prefab/commonoptionitem.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string optionitemobjbase_prefab = "interactionstep.seg/prefab/optionitemobjbase.prefab";

            /// <summary>
            /// 程序控制的物体<br/>
            /// [prefab] 1个
            /// </summary>
            public const string scrolloptionitem_prefab = "interactionstep.seg/prefab/scrolloptionitem.prefab";

            /// <summary>
            /// 常规选项界面<br/>
            /// [prefab] 1个
            /// </summary>
            public const string ui_wnd_commonoptionbar_prefab = "interactionstep.seg/prefab/ui_wnd_commonoptionbar.prefab";

            /// <summary>
            /// [prefab] 1个
            /// </summary>
            public const string ui_wnd_interactioncharacter_prefab = "interactionstep.seg/prefab/ui_wnd_interactioncharacter.prefab";

            /// <summary>
            /// [prefab] 1个
            /// </summary>
            public const string ui_wnd_scrolloptionbar_prefab = "interactionstep.seg/prefab/ui_wnd_scrolloptionbar.prefab";
            
            /// <summary>
            /// 全部 [prefab] 6个
            /// </summary>
            public static readonly string[] all = new string[] {
                commonoptionitem_prefab,
                optionitemobjbase_prefab,
                scrolloptionitem_prefab,
                ui_wnd_commonoptionbar_prefab,
                ui_wnd_interactioncharacter_prefab,
                ui_wnd_scrolloptionbar_prefab,
            };
        }
    }
}
