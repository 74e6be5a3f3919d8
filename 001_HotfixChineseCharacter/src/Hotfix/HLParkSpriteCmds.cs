/*
 * Defines the string keys for messages about sprites in the park scene. The keys cover placing
 * sprites in the scene and in the UI sprite bar for the first time, moving sprites between the bar
 * and the scene, pausing and resuming movement, changing layers, furniture, feeding, fishing,
 * kites and tool hanging. The class holds only public const string fields, so it keeps no state,
 * needs no setup and sets no call order of its own. Each of its 26 values is hlparkspritecmds_
 * followed by the constant's name in lower case, and that prefix keeps each value apart from
 * same-named keys in other classes.
 */
namespace Hotfix
{
    /// <summary>
    /// Because these fields are const, C# copies each value into every calling assembly at compile
    /// time, so a changed string here only reaches code that is rebuilt against this class. Several
    /// names also appear in other classes with different values. RESET_SPRITE_TO_UI_BAR is
    /// hlparkspritecmds_reset_sprite_to_ui_bar here but homelandcmds_reset_sprite_to_ui_bar in
    /// HomelandCmds, and FIRST_INIT_SCENE_SPRITE and PUT_SUCCESS_CALLBACK also exist in
    /// HlSuperMarketSpriteCmds. A reference must therefore name the right class to send or match
    /// the park message.
    /// </summary>
    public static class HlParkSpriteCmds
    {
        /// <summary>
        /// sprite消息
        /// </summary>
        public const string HL_PARK_SPRITE = "hlparkspritecmds_hl_park_sprite";
        /// <summary>
        /// 把sprite放回ui中
        /// </summary>
        public const string RESET_SPRITE_TO_UI_BAR = "hlparkspritecmds_reset_sprite_to_ui_bar";
        /// <summary>
        /// 放置成功执行
        /// </summary>
        public const string PUT_SUCCESS_CALLBACK = "hlparkspritecmds_put_success_callback";
        /// <summary>
        /// 初始化场景中sprite
        /// </summary>
        public const string FIRST_INIT_SCENE_SPRITE = "hlparkspritecmds_first_init_scene_sprite";
        /// <summary>
        /// 初始化UI中spriteBar
        /// </summary>
        public const string FIRST_INIT_UI_SPRITE_BAR = "hlparkspritecmds_first_init_ui_sprite_bar";
        /// <summary>
        /// 暂停sprite移动
        /// </summary>
        public const string PAUSE_SPRITE_MOVE = "hlparkspritecmds_pause_sprite_move";
        /// <summary>
        /// 继续sprite移动
        /// </summary>
        public const string CONTINUE_SPRITE_MOVE = "hlparkspritecmds_continue_sprite_move";
        /// <summary>
        /// 设定层级
        /// </summary>
        public const string CHANGE_SPRITE_LAYER = "hlparkspritecmds_change_sprite_layer";
        /// <summary>
        /// 找到sprite的目标点
        /// </summary>
        public const string FIND_TARGET_SPRITE_WIDGET = "hlparkspritecmds_find_target_sprite_widget";
        /// <summary>
        /// 强行清除家具中的sprite
        /// </summary>
        public const string FORCE_REMOVE_SPRITE_IN_FURNITURE_WITH_BAR = "hlparkspritecmds_force_remove_sprite_in_furniture_with_bar";
        /// <summary>
        /// 强行让spirte移动到目标点
        /// </summary>
        public const string FORCE_SPRITE_MOVE_TO_TARGET_POINT = "hlparkspritecmds_force_sprite_move_to_target_point";
        /// <summary>
        /// 给sprite喂食
        /// </summary>
        public const string PUT_FOOD_TO_SPRITE = "hlparkspritecmds_put_food_to_sprite";
        /// <summary>
        /// 给sprite喂饮料
        /// </summary>
        public const string PUT_JUICE_TO_SPRITE = "hlparkspritecmds_put_juice_to_sprite";
        /// <summary>
        /// 强行让sprite上场景
        /// </summary>
        public const string PUT_SPRITE_TO_SCENE_FROM_UI = "hlparkspritecmds_put_sprite_to_scene_from_ui";
        /// <summary>
        /// 强行让sprite上场景椅子区域
        /// </summary>
        public const string PUT_SPRITE_TO_SCENE_SIT_AREA_FROM_UI = "hlparkspritecmds_put_sprite_to_scene_sit_area_from_ui";
        /// <summary>
        /// 强制销毁场景中的sprite
        /// </summary>
        public const string DESTROY_TARGET_SCENE_SPRITE = "hlparkspritecmds_destroy_target_scene_sprite";
        /// <summary>
        /// 把sprite放在target位置，不再随任何系统移动
        /// </summary>
        public const string SET_SPRITE_IN_FURNITURE_STATE = "hlparkspritecmds_set_sprite_in_furniture_state";
        /// <summary>
        /// 强制把sprite按照拖动方式回收
        /// </summary>
        public const string REVERT_SPRITE_BY_DRAG = "hlparkspritecmds_revert_sprite_by_drag";
        /// <summary>
        /// 强制把sprite按照点击方式回收
        /// </summary>
        public const string REVERT_SPRITE_BY_FORCE = "hlparkspritecmds_revert_sprite_by_force";
        /// <summary>
        /// 强制移动sprite到target位置
        /// </summary>
        public const string MOVE_SPRITE_BY_FORCE_JUDGE_LIMIT = "hlparkspritecmds_move_sprite_by_force_judge_limit";
        /// <summary>
        /// 设定sprtie的震动播放状态
        /// </summary>
        public const string SET_SPRITE_ENTER_SHAKE_STATE = "hlparkspritecmds_set_sprite_enter_shake_state";
        /// <summary>
        /// 使用鱼竿抓鱼
        /// </summary>
        public const string PUT_FISH_TO_SPRITE = "hlparkspritecmds_put_fish_to_sprite";
        /// <summary>
        /// 让sprite坐上风筝
        /// </summary>
        public const string PUT_KITE_TO_SPRITE = "hlparkspritecmds_put_kite_to_sprite";
        /// <summary>
        /// sprite离开风筝
        /// </summary>
        public const string SPRITE_LEAVE_KITE = "hlparkspritecmds_sprite_leave_kite";
        /// <summary>
        /// 进入工具悬挂状态
        /// </summary>
        public const string ENTER_TOOL_HANGING_STATE = "hlparkspritecmds_enter_tool_hanging_state";
        /// <summary>
        /// 退出工具悬挂状态
        /// </summary>
        public const string EXIT_TOOL_HANGING_STATE = "hlparkspritecmds_exit_tool_hanging_state";
    }
}
