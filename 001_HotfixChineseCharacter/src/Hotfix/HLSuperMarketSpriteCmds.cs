/*
 * Defines the string keys for messages about the shopper sprite in the supermarket scene. The keys
 * cover placing sprites from the UI bar into the scene, pausing and resuming their movement, and
 * adding, removing and showing tools in the wheelbarrow or changing its look. They also cover the
 * cashier entry check, wall layers while an item is dragged, several guides with show or begin
 * keys and stop keys, and finishing and saving the mission. The class holds only const strings, so
 * it carries no state and sets no call order.
 */
namespace Hotfix
{
    /// <summary>
    /// Every value starts with hlsupermarketspritecmds_ and mostly repeats the lower-case field
    /// name, but not always letter for letter. CHANGE_WHEEL_BARROW_OUTLOOK holds
    /// ..._change_wheel_barrow_out_look. STOP_CHSHIER_PART_GUIDE and STOP_CHSHIER_PART_FIRST_GUIDE
    /// hold ..._stop_cashier_part_guide and ..._stop_cashier_part_first_guide. A text search for
    /// one of these field names in the string values will not find the string it sends, so search
    /// for the field itself.
    /// </summary>
    public static class HlSuperMarketSpriteCmds
    {

        /// <summary>
        /// sprite小人消息
        /// </summary>
        public const string HOMELAND_SUPER_MARKET_SPRITE = "hlsupermarketspritecmds_homeland_super_market_sprite";
        /// <summary>
        /// 初始化场景中sprite
        /// </summary>
        public const string FIRST_INIT_SCENE_SPRITE = "hlsupermarketspritecmds_first_init_scene_sprite";
        /// <summary>
        /// 暂停sprite移动
        /// </summary>
        public const string PAUSE_SPRITE_MOVE = "hlsupermarketspritecmds_pause_sprite_move";
        /// <summary>
        /// 继续sprite移动
        /// </summary>
        public const string CONTINUE_SPRITE_MOVE = "hlsupermarketspritecmds_continue_sprite_move";
        /// <summary>
        /// 给小推车.添加工具
        /// </summary>
        public const string ADD_TOOL_IN_WHEEL_BARROW = "hlsupermarketspritecmds_add_tool_in_wheel_barrow";
        /// <summary>
        /// 移除小推车中的工具
        /// </summary>
        public const string REMOVE_TOOL_IN_WHEEL_BARROW = "hlsupermarketspritecmds_remove_tool_in_wheel_barrow";
        /// <summary>
        /// 检测出门.就更换推车
        /// </summary>
        public const string CHECK_IS_ALL_TOOL_OUT = "hlsupermarketspritecmds_check_is_all_tool_out";
        /// <summary>
        /// 回答正确.要在小推车上显示这种工具
        /// </summary>
        public const string SHOW_NEW_TOOL_IN_WHEEL_BARROW = "hlsupermarketspritecmds_show_new_tool_in_wheel_barrow";
        /// <summary>
        /// 更换小推车外观
        /// </summary>
        public const string CHANGE_WHEEL_BARROW_OUTLOOK = "hlsupermarketspritecmds_change_wheel_barrow_out_look";
        /// <summary>
        /// 完成任务.开始收银
        /// </summary>
        public const string FINISH_MISSION = "hlsupermarketspritecmds_finish_mission";
        /// <summary>
        /// 初始化UI中spriteBar
        /// </summary>
        public const string FIRST_INIT_UI_SPRITE_BAR = "hlsupermarketspritecmds_first_init_ui_sprite_bar";
        /// <summary>
        /// 强行让sprite上场景
        /// </summary>
        public const string PUT_SPRITE_TO_SCENE_FROM_UI = "hlsupermarketspritecmds_put_sprite_to_scene_from_ui";
        /// <summary>
        /// 放置成功执行
        /// </summary>
        public const string PUT_SUCCESS_CALLBACK = "hlsupermarketspritecmds_put_success_callback";
        /// <summary>
        /// 检查能不能进入收银台
        /// </summary>
        public const string CHECK_ENTER_CASHIER_STATE = "hlsupermarketspritecmds_check_enter_cashier_state";
        /// <summary>
        /// 拖动物体改变对应墙面的索引
        /// </summary>
        public const string DRAG_ITEM_CHANGE_WALL_LAYER = "hlsupermarketspritecmds_drag_item_change_wall_layer";
        /// <summary>
        /// 强行让spirte移动到目标点
        /// </summary>
        public const string FORCE_SPRITE_MOVE_TO_TARGET_POINT = "hlsupermarketspritecmds_force_sprite_move_to_target_point";
        /// <summary>
        /// 强制销毁场景中的sprite
        /// </summary>
        public const string DESTROY_TARGET_SCENE_SPRITE = "hlsupermarketspritecmds_destroy_target_scene_sprite";
        /// <summary>
        /// 找引导角色的位置
        /// </summary>
        public const string UPDATE_FOLLOW_SPRITE = "hlsupermarketspritecmds_update_follow_sprite";
        /// <summary>
        /// 展示手机引导
        /// </summary>
        public const string SHOW_PHONE_GUIDE = "hlsupermarketspritecmds_show_phone_guide";
        /// <summary>
        /// 停止手机引导
        /// </summary>
        public const string STOP_PHONE_GUIDE = "hlsupermarketspritecmds_stop_phone_guide";
        /// <summary>
        /// 收银部分开始引导
        /// </summary>
        public const string BEGIN_CASHIER_PART_GUIDE = "hlsupermarketspritecmds_begin_cashier_part_guide";
        /// <summary>
        /// 停止收银部分引导
        /// </summary>
        public const string STOP_CHSHIER_PART_GUIDE = "hlsupermarketspritecmds_stop_cashier_part_guide";
        /// <summary>
        /// 停止收银部分第一个引导
        /// </summary>
        public const string STOP_CHSHIER_PART_FIRST_GUIDE = "hlsupermarketspritecmds_stop_cashier_part_first_guide";
        /// <summary>
        /// Key named for stopping the buy-mission guide, with the value
        /// hlsupermarketspritecmds_stop_buy_mission_guide. The phone and cashier guides have both a
        /// show or begin key and a stop key, but this class defines only a stop key for this guide.
        /// </summary>
        public const string STOP_BUY_MISSION_GUIDE = "hlsupermarketspritecmds_stop_buy_mission_guide";
        /// <summary>
        /// 保存任务数据
        /// </summary>
        public const string SAVE_MISSION_DATA = "hlsupermarketspritecmds_save_mission_data";
    }
}
