/*
 * Defines the level and candy-color enums and the message keys for a candy interaction: resetting
 * the candy box queue and the selection list, sending a candy to its box, refreshing the candy
 * area, hiding the nine-grid UI, spawning candy models, picking a candy on the TV, and starting or
 * cancelling repeated voice tips and candy tips.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e5d
{
    public enum LevelType
    {
        LevelOne,
        LevelTwo
    }
    /// <summary>
    /// None is declared after the four colors, so it has value 4 rather than zero, and a default
    /// CandyType is Red.
    /// </summary>
    public enum CandyType
    {
        Red,
        Green,
        Orange,
        Blue,
        None
    }
    public static class Interaction_0x4e5dCmds
    {
        /// <summary>
        /// 重置糖果盒子队列
        /// </summary>
        public const string RESET_CANDY_BOX_COLLECT = "interaction_0x4e5dcmds_reset_candy_box_collect";
        /// <summary>
        /// 让糖果飞向糖果盒
        /// </summary>
        public const string FLY_TO_CANDY_BOX = "interaction_0x4e5dcmds_fly_to_candy_box";
        /// <summary>
        /// 重置糖果选择列表
        /// </summary>
        public const string RESET_CANDY_SELECT_LIST = "interaction_0x4e5dcmds_reset_candy_select_list";
        /// <summary>
        /// 刷新糖果区域
        /// </summary>
        public const string REFRESH_CANDY_AREA = "interaction_0x4e5dcmds_refresh_candy_area";
        /// <summary>
        /// 更新隐藏九宫格UI
        /// </summary>
        public const string HIDE_NINE_GRID_UI = "interaction_0x4e5dcmds_hide_nine_grid_ui";
        /// <summary>
        /// 语音提示
        /// </summary>
        public const string VOICE_TIP_INVOKE_REPEATING = "interaction_0x4e5dcmds_voice_tip_invoke_repeating";
        /// <summary>
        /// Pairs with VOICE_TIP_INVOKE_REPEATING and stops the repeating voice tip.
        /// </summary>
        public const string CANCEL_VOICE_TIP_INVOKE_REPEATING = "interaction_0x4e5dcmds_cancel_voice_tip_invoke_repeating";
        /// <summary>
        /// 糖果提示
        /// </summary>
        public const string CANDY_TIP_INVOKE = "interaction_0x4e5dcmds_candy_tip_invoke";
        /// <summary>
        /// Pairs with CANDY_TIP_INVOKE and cancels the candy tip.
        /// </summary>
        public const string CANCEL_CANDY_TIP_INVOKE = "interaction_0x4e5dcmds_cancel_candy_tip_invoke";
        /// <summary>
        /// 实例化糖果模型
        /// </summary>
        public const string INSTANTITE_CANDY_MODEL = "interaction_0x4e5dcmds_instantite_candy_model";
        /// <summary>
        /// 电视上选择糖果
        /// </summary>
        public const string SELECT_CANDY_TO_MOVE_ON_TV = "interaction_0x4e5dcmds_select_candy_to_move_on_tv";
    }
}
