namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// Guide message ids; each variant is a separate string, so a listener must register for each
    /// one it handles.
    /// </summary>
    public static class GuideCmds
    {
        /// <summary>
        /// 设置点击的引导
        /// </summary>
        public const string SHOW_CLICK_GUIDE = "guidecmds_show_click_guide";
        /// <summary>
        /// 单击的引导(带有摄像机)
        /// </summary>
        public const string SHOW_CLICK_GUIDE_WITH_CAMERA = "guidecmds_show_click_guide_with_camera";
        /// <summary>
        /// 设置拖动的引导
        /// </summary>
        public const string SHOW_DRAG_GUIDE = "guidecmds_show_drag_guide";
        /// <summary>
        /// 设置拖动的引导(起点不是自己)
        /// </summary>
        public const string SHOW_DRAG_GUIDE_FROM_MIDDLE = "guidecmds_show_drag_guide_from_middle";
        /// <summary>
        /// 拖动带有path路径的引导
        /// </summary>
        public const string SHOW_DRAG_GUIDE_PATH = "guidecmds_show_drag_guide_path";
        /// <summary>
        /// 设置mask的引导
        /// </summary>
        public const string SHOW_MASK_GUIDE = "guidecmds_show_mask_guide";
        /// <summary>
        /// 设置mask的引导(不变颜色)
        /// </summary>
        public const string SHOW_MASK_GUIDE_WITHOUT_COLOR = "guidecmds_show_mask_guide_without_color";
        /// <summary>
        /// 关闭引导
        /// </summary>
        public const string HIDE_GUIDE = "guidecmds_hide_guide";
        /// <summary>
        /// 设置摄像机
        /// </summary>
        public const string SET_SCENE_CAMERA = "guidecmds_set_scene_camera";
    }
}
