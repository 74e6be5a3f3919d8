namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f60
{
    /// <summary>
    /// None is last, not zero; a default-initialised value is Banana.
    /// </summary>
    public enum NiFruitType
    {
        Banana,
        Blueberries,
        Strawberry,
        Orange,
        None
    }
    /// <summary>
    /// 想象框
    /// </summary>
    public static class Z_0x4f60Cmds
    {
        /// <summary>
        /// 初始化想象框
        /// </summary>
        public const string INIT_THINK_BOX = "z_0x4f60cmds_init_think_box";
        /// <summary>
        /// 显示想象框
        /// </summary>
        public const string SHOW_THINK_BOX = "z_0x4f60cmds_show_think_box";
        /// <summary>
        /// 关闭想象框
        /// </summary>
        public const string HIDE_THINK_BOX = "z_0x4f60cmds_hide_think_box";
        /// <summary>
        /// 设置想象的上下文
        /// </summary>
        public const string SHOW_THINK_CONTEXT = "z_0x4f60cmds_show_think_context";
        /// <summary>
        /// 判断是否需要显示箭头图片
        /// </summary>
        public const string IS_SHOW_ARROW_IMAGE = "z_0x4f60cmds_is_show_arrow_image";
        /// <summary>
        /// 关闭显示
        /// </summary>
        public const string DISABLE_SHOW_ARROW_IMAGE = "z_0x4f60cmds_disable_show_arrow_image";
        /// <summary>
        /// 显示tips
        /// </summary>
        public const string SHOW_TIPS = "z_0x4f60cmds_show_tips";
    }
}
