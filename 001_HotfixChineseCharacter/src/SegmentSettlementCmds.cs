/*
 * Holds message keys for the segment settlement flow: showing a single red-flower settlement,
 * sending that flower to its target, reporting that it has finished, deciding whether to show the
 * end panel, signalling that all settlement is over, and closing the settlement study window.
 * Every key here starts with an underscore, unlike the keys in the other command classes.
 */
namespace Hotfix.ChineseCharacter
{
    public static class SegmentSettlementCmds
    {
        /// <summary>
        /// 显示单朵小红花结算
        /// </summary>
        public const string SHOW_ONE_FLOWER_SETTLEMENT = "_segmentsettlementcmds_show_one_flower_settlement";
        /// <summary>
        /// 单朵小红花飞向目标
        /// </summary>
        public const string ONE_FLOWER_FLY_TO_TARGET = "_segmentsettlementcmds_one_flower_fly_to_target";
        /// <summary>
        /// 单朵小红花结算完成
        /// </summary>
        public const string ONE_FLOWER_SETTLEMENT_FINISH = "_segmentsettlementcmds_one_flower_settlement_finish";
        /// <summary>
        /// 是否显示结束面板
        /// </summary>
        public const string IS_SHOW_END_PANEL = "_segmentsettlementcmds_is_show_end_panel";
        /// <summary>
        /// 全部结算结束
        /// </summary>
        public const string ALL_SETTLEMENT_END = "_segmentsettlementcmds_all_settlement_end";
        /// <summary>
        /// 关闭结算学习窗口
        /// </summary>
        public const string CLOSE_SETTLEMENT_STUDY_WINDOW = "_segmentsettlementcmds_close_settlement_study_window";
    }
}
