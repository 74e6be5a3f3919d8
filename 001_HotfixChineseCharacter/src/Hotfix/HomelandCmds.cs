namespace Hotfix
{
    /// <summary>
    /// Shared cross-scene message names with the "homelandcmds_" prefix. The challenge tower also
    /// reuses this prefix for some values, so a new value here must not collide with those strings.
    /// </summary>
    public static class HomelandCmds
    {
        /// <summary>
        /// 系统命令
        /// </summary>
        public const string HOMELAND = "homelandcmds_homeland";
        /// <summary>
        /// 显示工具UI
        /// </summary>
        public const string SHOW_TOOL_UI = "homelandcmds_show_tool_ui";
        /// <summary>
        /// 隐藏工具UI
        /// </summary>
        public const string HIDE_TOOL_UI = "homelandcmds_hide_tool_ui";

        /// <summary>
        /// 晃动花朵
        /// </summary>
        public const string SHAKE_FLOWER_TITLE = "homelandcmds_shake_flower_title";
        /// <summary>
        /// 展示花朵.需要增加花朵数量
        /// </summary>
        public const string SHOW_FLOWER_TITLE = "homelandcmds_show_flower_title";
        /// <summary>
        /// 隐藏花朵
        /// </summary>
        public const string HIDE_FLOWER_TITLE = "homelandcmds_hide_flower_title";
        /// <summary>
        /// 更新花朵
        /// </summary>
        public const string UPDATE_FLOWER_TITLE = "homelandcmds_update_flower_title";
        /// <summary>
        /// 展示玩家信息
        /// </summary>
        public const string SHOW_PLAYERINFO = "homelandcmds_show_playerinfo";
        /// <summary>
        /// 隐藏玩家信息
        /// </summary>
        public const string HIDE_PLAYERINFO = "homelandcmds_hide_playerinfo";

        /// <summary>
        /// 展示加花
        /// </summary>
        public const string SHOW_ADD_FLOWER_WITH_SETTLEMENT = "homelandcmds_show_add_flower_with_settlement";
        /// <summary>
        /// 加花
        /// </summary>
        public const string ADD_FLOWER_TITLE_FLOWER_COUNT = "homelandcmds_add_flower_title_flower_count";
        /// <summary>
        /// 消耗花朵
        /// </summary>
        public const string REDUCE_FLOWER_TITLE_FLOWER_COUNT = "homelandcmds_reduce_flower_title_flower_count";
        /// <summary>
        /// 飞花返回结算
        /// </summary>
        public const string PLAY_FLY_FLOWER_TO_FLOWER_BAR = "homelandcmds_play_fly_flower_to_flower_bar";
        /// <summary>
        /// 飞花产生结算
        /// </summary>
        public const string PLAY_FLY_FLOWER_TO_PLAYERINFO = "homelandcmds_play_fly_flower_to_playerinfo";
        /// <summary>
        /// 跟随轨迹的花朵消失效果
        /// </summary>
        public const string PLAY_COST_AND_TRAIL_EFFECT = "homelandcmds_play_cost_and_trail_effect";
        /// <summary>
        /// 查看花牌按钮的图标位置
        /// </summary>
        public const string GET_FLOWER_TITLE_ICON_TRANS = "homelandcmds_get_flower_title_icon_trans";
        /// <summary>
        /// 检查花朵是不是足够
        /// </summary>
        public const string CHECK_FLOWER_IS_ENOUGH = "homelandcmds_check_flower_is_enough";

        /// <summary>
        /// 展示spriteBar
        /// </summary>
        public const string SHOW_SPRITEBAR = "homelandcmds_show_sprite_bar";
        /// <summary>
        /// 隐藏spriteBar
        /// </summary>
        public const string HIDE_SPRITEBAR = "homelandcmds_hide_sprite_bar";
        /// <summary>
        /// 重置角色在UI中的位置
        /// </summary>
        public const string RESET_SPRITE_TO_UI_BAR = "homelandcmds_reset_sprite_to_ui_bar";

        /// <summary>
        /// 直接进入夜晚
        /// </summary>
        public const string DIRECT_ENTER_NIGHT = "homelandcmds_direct_enter_night";
        /// <summary>
        /// 进入夜晚时间
        /// </summary>
        public const string ENTER_NIGHT = "homelandcmds_enter_night";
        /// <summary>
        /// 强行检查是否进入夜晚
        /// </summary>
        public const string FORCE_ENTER_NIGHT_CHECK = "homelandcmds_force_enter_night_check";
        /// <summary>
        /// check
        /// </summary>
        public const string ENTER_SCENE_CHECK = "homelandcmds_enter_scene_check";
        /// <summary>
        /// Counterpart of ENTER_SCENE_CHECK, fired when leaving a scene.
        /// </summary>
        public const string EXIT_SCENE_CHECK = "homelandcmds_exit_scene_check";
        /// <summary>
        /// 退出夜晚
        /// </summary>
        public const string EXIT_NIGHT = "homelandcmds_exit_night";
        /// <summary>
        /// 点击推刷新退出夜晚
        /// </summary>
        public const string EXIT_NIGHT_FROM_CLICK_PUSH = "homelandcmds_exit_night_from_click_push";
        /// <summary>
        /// 隐藏并退出夜晚
        /// </summary>
        public const string HIDE_AND_EXIT_NIGHT = "homelandcmds_hide_and_exit_night";

        /// <summary>
        /// 重置时间到晚上十二点
        /// </summary>
        public const string RESET_DAY_NIGHT_TIME = "homelandcmds_reset_day_night_time";
        /// <summary>
        /// 退出昼夜物品设定面板
        /// </summary>
        public const string EXIT_DAY_NIGHT_DURATION_SET = "homelandcmds_exit_day_night_duration_set";
        /// <summary>
        /// 打开昼夜物品设定面板
        /// </summary>
        public const string OPEN_DAY_NIGHT_DURATION_SET_PANEL = "homelandcmds_open_day_night_duration_set_panel";
        /// <summary>
        /// 从横版UI返回
        /// </summary>
        public const string IS_SET_DURATION_MOVE_IN = "homelandcmds_is_set_duration_move_in";
        /// <summary>
        /// 是否展示手动设置天数按钮
        /// </summary>
        public const string IS_SHOW_DAY_NIGHT_DURATION_SET_BTN = "homelandcmds_is_show_day_night_duration_set_btn";
        /// <summary>
        /// 昼夜设定按钮是否可以点击
        /// </summary>
        public const string DAY_NIGHT_DURATION_SET_BTN_IS_CAN_CLICK = "homelandcmds_day_night_duration_set_btn_is_can_click";
        /// <summary>
        /// 暂停天数计算
        /// </summary>
        public const string SET_DAY_COUNT_PAUSE = "homelandcmds_set_day_count_pause";
        /// <summary>
        /// 是否显示夜晚游戏暂停界面
        /// </summary>
        public const string IS_SHOW_NIGHT_PAUSE_GAME = "homelandcmds_is_show_night_pause_game";

        /// <summary>
        /// 关闭home系统
        /// </summary>
        public const string CLOSE_HOMELAND = "homelandcmds_close_homeland";

        /// <summary>
        /// 展示连续点击面板
        /// </summary>
        public const string SHOW_COMBO_PANEL = "homelandcmds_show_combo_panel";
        /// <summary>
        /// Shows the simple question panel. The string value spells "sinple".
        /// </summary>
        public const string SHOW_SIMPLE_QUESTION_PANEL = "homelandcmds_show_sinple_question_panel";
        /// <summary>
        /// 外部遮罩相应点击
        /// </summary>
        public const string SIMPLE_QUESTION_PANEL_CLICK_MASK = "homelandcmds_sinple_question_panel_click_mask";
        /// <summary>
        /// Hides the simple question panel. The value carries the same "sinple" spelling as the
        /// show message, so listeners must match it exactly.
        /// </summary>
        public const string HIDE_SIMPLE_QUESTION_PANEL = "homelandcmds_hide_sinple_question_panel";
    }
}
