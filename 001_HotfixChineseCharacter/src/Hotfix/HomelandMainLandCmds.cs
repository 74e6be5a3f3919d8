/*
 * Defines string keys for the main homeland map. The keys cover a general key for scene objects,
 * camera shake and move, the flower trail effect, sprite and building set-up and clicks, and
 * placing sprites on buildings and holiday entrances. They also cover button containers, click
 * masks, page moves, the unlock display, hiding scene items during a boss attack, the holiday
 * entrance performance, building downloads and automatic entry, and verification results for each
 * destination. The class holds only const strings, so it has no state and sets no call order.
 */
namespace Hotfix
{
    /// <summary>
    /// Verification results come in matching complete and fail keys for the same five targets:
    /// house, supermarket, tower, park and holiday entrance. A new target therefore needs both
    /// keys. Every value starts with homelandmainlandcmds_, but some differ from their field names.
    /// PRE_PINIT_SPRITE holds ..._pre_init_sprite. START_HOLIDAY_PREFORM and HOLIDAY_PREFORM_END
    /// spell perform. FORCE_MOVE_TO_TARGET_PAGE and CANCLE_FORCE_MOVE_TO_TARGET_PAGE contain movet.
    /// </summary>
    public static class HomelandMainLandCmds
    {

        /// <summary>
        /// 首页系统(用于场景中对象直接发送消息)
        /// </summary>
        public const string HOMELAND_MAIN_LAND = "homelandmainlandcmds_homeland_main_land";
        /// <summary>
        /// 使相机震动
        /// </summary>
        public const string SHAKE_CAMERA = "homelandmainlandcmds_shake_camera";
        /// <summary>
        /// Sits with SHAKE_CAMERA. HomelandCandySpriteCmds also defines SHAKE_CAMERA, but its value
        /// begins homelandcandyspritecmds_, so the two camera shakes are distinct keys and a
        /// reference must name its class.
        /// </summary>
        public const string MOVE_CAMERA = "homelandmainlandcmds_move_camera";

        /// <summary>
        /// 跟踪花移动开始
        /// </summary>
        public const string START_FLOWER_TRAIL_EFFECT_MOVE = "homelandmainlandcmds_start_flower_trail_effect_move";
        /// <summary>
        /// 跟踪花移动完成
        /// </summary>
        public const string FLOWER_TRAIL_EFFECT_MOVE_END = "homelandmainlandcmds_flower_trail_effect_move_end";

        /// <summary>
        /// 选择框展示改变角色是否可点击
        /// </summary>
        public const string SET_SPRITE_IS_CAN_CLICK = "homelandmainlandcmds_set_sprite_is_can_click";
        /// <summary>
        /// 初始化spriteBar
        /// </summary>
        public const string INIT_SPRITE = "homelandmainlandcmds_init_sprite";
        /// <summary>
        /// 开始初始化sprite
        /// </summary>
        public const string PRE_PINIT_SPRITE = "homelandmainlandcmds_pre_init_sprite";
        /// <summary>
        /// 初始化引导sprite
        /// </summary>
        public const string INIT_GUIDE_SPRITE = "homelandmainlandcmds_init_guide_sprite";
        /// <summary>
        /// 初始化建筑列表
        /// </summary>
        public const string INIT_BUILDING = "homelandmainlandcmds_init_building";
        /// <summary>
        /// 启动需要
        /// </summary>
        public const string START_BUILDING = "homelandmainlandcmds_start_building";
        /// <summary>
        /// 设置建筑是否展示
        /// </summary>
        public const string SET_BUILDING_IS_CAN_CLICK = "homelandmainlandcmds_set_building_is_can_click";
        /// <summary>
        /// 点击到了建筑
        /// </summary>
        public const string CLICK_TO_BUILDING = "homelandmainlandcmds_click_to_building";
        /// <summary>
        /// 放置角色到建筑
        /// </summary>
        public const string PUT_SPRITE_TO_BUILDING = "homelandmainlandcmds_put_sprite_to_building";
        /// <summary>
        /// 放置角色到节日入口
        /// </summary>
        public const string PUT_SPRITE_TO_HOLIDAY_ENTRANCE = "homelandmainlandcmds_put_sprite_to_holiday_entrance";
        /// <summary>
        /// 点击超链接进入
        /// </summary>
        public const string CLICK_POP_TO_BUILDING = "homelandmainlandcmds_click_pop_to_building";
        /// <summary>
        /// 点击超链接进入
        /// </summary>
        public const string CLICK_POP_TO_HOLIDAY_ENTRANCE = "homelandmainlandcmds_click_pop_to_holiday_entrance";
        /// <summary>
        /// 重置建筑物状态
        /// </summary>
        public const string RESET_BUILDING = "homelandmainlandcmds_reset_building";
        /// <summary>
        /// 设置按钮状态
        /// </summary>
        public const string SET_BUTTON_IS_CAN_CLICK = "homelandmainlandcmds_set_button_is_can_click";

        /// <summary>
        /// 展示按钮容器
        /// </summary>
        public const string SHOW_BUTTON_CONTAINER = "homelandmainlandcmds_show_button_container";
        /// <summary>
        /// 隐藏按钮容器
        /// </summary>
        public const string HIDE_BUTTON_CONTAINER = "homelandmainlandcmds_hide_button_container";

        /// <summary>
        /// 展示遮罩
        /// </summary>
        public const string SHOW_MASK_CLICK = "homelandmainlandcmds_show_mask_click";
        /// <summary>
        /// 隐藏遮罩
        /// </summary>
        public const string HIDE_MASK_CLICK = "homelandmainlandcmds_hide_mask_click";

        /// <summary>
        /// 展示图集
        /// </summary>
        public const string SHOW_SPRITE_ATLAS = "homelandmainlandcmds_show_sprite_atlas";

        /// <summary>
        /// 强制移动到目标位置
        /// </summary>
        public const string FORCE_MOVE_TO_TARGET_PAGE = "homelandmainlandcmds_force_movet_to_target_page";      
        /// <summary>
        /// 取消强制移动到目标位置
        /// </summary>
        public const string CANCLE_FORCE_MOVE_TO_TARGET_PAGE = "homelandmainlandcmds_cancle_force_movet_to_target_page";

        /// <summary>
        /// 展示解锁菜单
        /// </summary>
        public const string SHOW_UNLOCK_TOOL = "homelandmainlandcmds_show_unlock_tool";
        /// <summary>
        /// 完成展示解锁菜单
        /// </summary>
        public const string COMPLETE_SHOW_UNLOCK_TOOL = "homelandmainlandcmds_complete_show_unlock_tool";


        /// <summary>
        /// 展示场景中sprite
        /// </summary>
        public const string SHOW_SCENE_SPRITE = "homelandmainlandcmds_show_scene_sprite";
        /// <summary>
        /// 隐藏场景中sprite
        /// </summary>
        public const string HIDE_SCENE_SPRITE = "homelandmainlandcmds_hide_scene_sprite";
        /// <summary>
        /// BOSS攻击动画时隐藏场景中物体
        /// </summary>
        public const string HIDE_SCENE_THING_DURING_BOSS_ATTACK = "homelandmainlandcmds_hide_scene_thing_during_boss_attack";
        /// <summary>
        /// BOSS攻击动画时显示场景中物体
        /// </summary>
        public const string SHOW_SCENE_THING_DURING_BOSS_ATTACK = "homelandmainlandcmds_show_scene_thing_during_boss_attack";
        /// <summary>
        /// 初始化节日数据
        /// </summary>
        public const string INIT_HOLIDAY_DATA = "homelandmainlandcmds_init_holiday_data";
        /// <summary>
        /// 开始节日入口表演(其实就是房子简单入场)
        /// </summary>
        public const string START_HOLIDAY_PREFORM = "homelandmainlandcmds_start_holiday_perform";
        /// <summary>
        /// 设置表演遮罩状态
        /// </summary>
        public const string SET_PERFORM_MASK_STATE = "homelandmainlandcmds_set_perform_mask_state";
        /// <summary>
        /// 节日入口表演结束
        /// </summary>
        public const string HOLIDAY_PREFORM_END = "homelandmainlandcmds_holiday_perform_end";
        /// <summary>
        /// 开始节日场景中npc互动
        /// </summary>
        public const string START_HOLIDAY_INTERACTIVE = "homelandmainlandcmds_start_holiday_interactive";
        /// <summary>
        /// 下载场景
        /// </summary>
        public const string START_DOWNLOAD_BUILDING = "homelandmainlandcmds_start_download_building";
        /// <summary>
        /// 强制发送进入房子指令
        /// </summary>
        public const string AUTO_ENTER_BUILDING = "homelandmainlandcmds_auto_enter_building"; 
        /// <summary>
        /// 强制发送进入节日入口指令
        /// </summary>
        public const string AUTO_ENTER_HOLIDAY_ENTRANCE = "homelandmainlandcmds_auto_enter_holiday_entrance";
        /// <summary>
        /// 开始临时下载资源
        /// </summary>
        public const string ADD_TEMP_DOWNLOAD_BUILDING = "homelandmainlandcmds_add_temp_download_building";
        /// <summary>
        /// 开始临时下载建筑资源
        /// </summary>
        public const string START_TEMP_DOWNLOAD_BUILDING = "homelandmainlandcmds_start_temp_download_building";
        /// <summary>
        /// 房子验证完毕
        /// </summary>
        public const string COMPLETE_HOUSE_VERIFICATION = "homelandmainlandcmds_complete_house_verification";
        /// <summary>
        /// 超市验证完毕
        /// </summary>
        public const string COMPLETE_SUPERMARKET_VERIFICATION = "homelandmainlandcmds_complete_supermarket_verification";
        /// <summary>
        /// 勇气之塔验证完毕
        /// </summary>
        public const string COMPLETE_TOWER_VERIFICATION = "homelandmainlandcmds_complete_tower_verification";
        /// <summary>
        /// 公园验证完毕
        /// </summary>
        public const string COMPLETE_PARK_VERIFICATION = "homelandmainlandcmds_complete_park_verification";
        /// <summary>
        /// 节日入口验证完毕
        /// </summary>
        public const string COMPLETE_HOLIDAY_VERIFICATION = "homelandmainlandcmds_complete_holiday_verification";
        /// <summary>
        /// 房子验证失败
        /// </summary>
        public const string FAIL_HOUSE_VERIFICATION = "homelandmainlandcmds_fail_house_verification";
        /// <summary>
        /// 超市验证失败
        /// </summary>
        public const string FAIL_SUPERMARKET_VERIFICATION = "homelandmainlandcmds_fail_supermarket_verification";
        /// <summary>
        /// 勇气之塔验证失败
        /// </summary>
        public const string FAIL_TOWER_VERIFICATION = "homelandmainlandcmds_fail_tower_verification";
        /// <summary>
        /// 公园验证失败
        /// </summary>
        public const string FAIL_PARK_VERIFICATION = "homelandmainlandcmds_fail_park_verification";
        /// <summary>
        /// 节日入口验证失败
        /// </summary>
        public const string FAIL_HOLIDAY_VERIFICATION = "homelandmainlandcmds_fail_holiday_verification";

    }
}
