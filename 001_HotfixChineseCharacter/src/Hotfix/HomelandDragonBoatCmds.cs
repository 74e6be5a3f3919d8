/*
 * Defines string keys for the dragon-boat game. The keys cover the preparation stage, placing or
 * withdrawing sprites, finishing boat preparation, starting and restarting, the drag-guide pause
 * flag, tools, and the question round with its panel. They also cover settlement with or without
 * UI, sending sprites to the UI, the returned-items panel and closing the scene. The class holds
 * only const strings and keeps no state.
 */
namespace Hotfix
{
    /// <summary>
    /// Every value starts with homelanddragonboatcmds_, but two do not repeat their names.
    /// SET_IS_IN_DRAG_GUIDE_PAUSE holds ..._set_is_in_drag_guide_state, and START_SETTLEMENT_SCNNE
    /// holds ..._start_settlement_scene.
    /// </summary>
    public static class HomelandDragonBoatCmds
    {
        /// <summary>
        /// 游戏场景预备状态
        /// </summary>
        public const string START_PREPARE_STAGE = "homelanddragonboatcmds_start_prepare_stage";
        /// <summary>
        /// 点击遮罩开关
        /// </summary>
        public const string CLICK_MASK_SWITCH = "homelanddragonboatcmds_click_mask_switch";
        /// <summary>
        /// 放置娃娃入场景
        /// </summary>
        public const string PUT_SPRITE_SUCCESS_SCENE = "homelanddragonboatcmds_put_sprite_success_scene";
        /// <summary>
        /// 取消放置娃娃
        /// </summary>
        public const string RESET_SPRITE_TO_UI_BAR_SCENE = "homelanddragonboatcmds_reset_sprite_to_ui_bar_scene";
        /// <summary>
        /// 准备龙舟完成
        /// </summary>
        public const string COMPLETE_PREPARE_BOAT = "homelanddragonboatcmds_complete_prepare_boat";
        /// <summary>
        /// 开始游戏
        /// </summary>
        public const string START_GAME_BOAT = "homelanddragonboatcmds_start_game_boat";
        /// <summary>
        /// 设置是否在处于拖动指引期间暂停
        /// </summary>
        public const string SET_IS_IN_DRAG_GUIDE_PAUSE = "homelanddragonboatcmds_set_is_in_drag_guide_state";
        /// <summary>
        /// 重新开始游戏
        /// </summary>
        public const string RE_START_GAME_BOAT = "homelanddragonboatcmds_re_start_game_boat";
        /// <summary>
        /// A restart key separate from RE_START_GAME_BOAT, named for a restart during the mask.
        /// </summary>
        public const string RE_START_GAME_DURING_MASK = "homelanddragonboatcmds_re_start_game_during_mask";
        /// <summary>
        /// GENERATE_TOOL and HIDE_TOOL are a pair of tool keys with distinct values.
        /// </summary>
        public const string GENERATE_TOOL = "homelanddragonboatcmds_generate_tool";
        public const string HIDE_TOOL = "homelanddragonboatcmds_hide_tool";
        /// <summary>
        /// 进入问答
        /// </summary>
        public const string ENTER_QUESTION = "homelanddragonboatcmds_enter_question";
        /// <summary>
        /// 显示问答面板
        /// </summary>
        public const string SHOW_QUESTION_PANEL = "homelanddragonboatcmds_show_question_panel";
        /// <summary>
        /// 隐藏问答面板
        /// </summary>
        public const string HIDE_QUESTION_PANEL = "homelanddragonboatcmds_hide_question_panel";
        /// <summary>
        /// The exit counterpart to ENTER_QUESTION. It is a separate key from HIDE_QUESTION_PANEL,
        /// so leaving the question round and hiding its panel are distinct messages.
        /// </summary>
        public const string EXIT_QUESTION = "homelanddragonboatcmds_exit_question";
        /// <summary>
        /// 开始无界面结算
        /// </summary>
        public const string START_SETTLEMENT_SCNNE = "homelanddragonboatcmds_start_settlement_scene";
        /// <summary>
        /// 开始带界面结算
        /// </summary>
        public const string START_SETTLEMENT_UI = "homelanddragonboatcmds_start_settlement_ui";
        /// <summary>
        /// 把Sprite刷入界面
        /// </summary>
        public const string SEND_SPRITE_UI = "homelanddragonboatcmds_send_sprite_ui";
        /// <summary>
        /// 显示道具返还界面
        /// </summary>
        public const string SHOW_CHEAT_BACK_PANEL = "homelanddragonboatcmds_show_cheat_back_panel";
        /// <summary>
        /// 关闭
        /// </summary>
        public const string CLOSE_DRAGON_BOAT_SCENE = "homelanddragonboatcmds_close_dragon_boat_scene";
    }
}
