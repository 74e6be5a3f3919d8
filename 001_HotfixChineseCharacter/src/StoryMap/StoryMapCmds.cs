/*
 * Holds notification names for story-map commands and mediators. Senders and listeners match on
 * the string value, not the constant name, so a changed value must also change every literal copy
 * of it. In these files, AutoTriggerCheckpointCmd sends HIDE_MAP_ACTIVITY, OPEN_LESSON_INFO and
 * OPEN_WORD_TESTING, and passes OPEN_MEMBER_CENTER to the super-VIP window.
 * StoryMapUIEntryManageBlock listens for OPEN_CONTROL, CLOSE_CONTROL, MOVE_OUT_UI, MOVE_IN_UI,
 * ENTRY_BUTTON_VERIFY and REFRESH_USER_HEAD.
 */
namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// Contains only public const strings, and every value starts with storymapcmds_. Two constants
    /// given the same value would reach the same handlers, so a new value must differ from all the
    /// others.
    /// </summary>
    public class StoryMapCmds
    {
        /// <summary>
        /// 初始化检测当前关卡完成情况
        /// </summary>
        public const string INIT_CHECKPOINT_FINISH = "storymapcmds_init_checkpoint_finish";
        /// <summary>
        /// 播放背景音乐
        /// </summary>
        public const string PLAY_BGM = "storymapcmds_play_bgm";
        
        /// <summary>
        /// 角色出现
        /// </summary>
        public const string CHARACTER_CREATED = "storymapcmds_character_created";
        
        /// <summary>
        /// 角色显示
        /// </summary>
        public const string CHARACTER_VISIBLE = "storymapcmds_character_visible";
        
        /// <summary>
        /// 角色隐藏
        /// </summary>
        public const string CHARACTER_INVISIBLE = "storymapcmds_character_invisible";

        /// <summary>
        /// 设置是否可以点击角色碰撞体
        /// </summary>
        public const string SET_CHARACTER_CAN_CLICK = "storymapcmds_set_character_can_clcik";

        /// <summary>
        /// Listeners compare whole strings, so this value has to be typed exactly as shown by
        /// anyone sending it by literal.
        /// </summary>
        public const string CHARACTER_TIP_SHOW = "storymapcmds_character_tip_show";
        
        /// <summary>
        /// 角色开始移动
        /// </summary>
        public const string MOVE_CHARACTER = "storymapcmds_move_character";
        
        /// <summary>
        /// Differs from MOVE_CHARACTER only by its _start suffix. Matching is exact, so a listener
        /// for one never receives the other.
        /// </summary>
        public const string MOVE_CHARACTER_START = "storymapcmds_move_character_start";
        
        /// <summary>
        /// 角色移动结束
        /// </summary>
        public const string MOVE_CHARACTER_END = "storymapcmds_move_character_end";

        /// <summary>
        /// 开启FinalFightBoss
        /// </summary>
        public const string OPEN_FINALFIGHT_BOSS = "storymapcmds_open_finalfight_boss";

        /// <summary>
        /// Has a different value from VISIBLE_BOSS further down, so a handler for one is not
        /// reached by sending the other.
        /// </summary>
        public const string SET_BOSS_VISIBLE = "storymapcmds_set_boss_visible";

        /// <summary>
        /// Its value carries no prefix beyond storymapcmds_ and matches only exactly.
        /// </summary>
        public const string MOVE_END_SHOW_ICON = "storymapcmds_move_end_show_icon";

        /// <summary>
        /// 自动移动角色到target的位置并通过dll打开界面
        /// </summary>
        public const string AUTO_MOVE_CHARACTER = "storymapcmds_auto_move_character";

        /// <summary>
        /// Paired by name with AUTO_MOVE_CHARACTER, but as a separate value it needs its own
        /// listener entry.
        /// </summary>
        public const string AUTO_MOVE_CHARACTER_END = "storymapcmds_auto_move_character_end";

        /// <summary>
        /// 打开dll dll内有chapter、testting、boss
        /// </summary>
        public const string OPEN_UI = "storymapcmds_open_ui";
        
        /// <summary>
        /// 进入会员中心
        /// </summary>
        public const string ENTER_MEMBER_CENTER = "storymapcmds_enter_member_center";
        /// <summary>
        /// 打开课程信息提示
        /// </summary>
        public const string OPEN_LESSON_INFO = "storymapcmds_open_lesson_info";
        
        /// <summary>
        /// 播放课程标题声音
        /// </summary>
        public const string PLAY_LESSON_TITLE_VOICE = "storymapcmds_play_lesson_tile_voice";
        
        /// <summary>
        /// 速度设置窗口
        /// </summary>
        public const string SHOW_LESSON_SPEED_WND = "storymapcmds_show_lesson_speed_wnd";
        
        /// <summary>
        /// 课前警示练习场景入口校验
        /// </summary>
        public const string LESSON_INFO_EXERCISE_VERIFY = "storymapcmds_lesson_info_exercise_verify";
        
        /// <summary>
        /// 课程计划，解除绑定
        /// </summary>
        public const string LESSON_PLANE_UNBIND = "storymapcmds_lesson_plane_unbind";
        
        /// <summary>
        /// 打开课程报告
        /// </summary>
        public const string OPEN_LESSON_REPORT = "storymapcmds_open_lesson_report";

        /// <summary>
        /// 课程报告进入家长中心
        /// </summary>
        public const string LESSON_REPORT_ENTER_PARENT = "storymapcmds_lesson_report_enter_parent";

        /// <summary>
        /// 停止播放声音特效
        /// </summary>
        public const string STOP_VOICE_EFFECT = "storymapcmds_stop_voice_effect";
        
        /// <summary>
        /// 课程报告打开书
        /// </summary>
        public const string REPORT_OPEN_READ = "storymapcmds_report_open_read";
        
        /// <summary>
        /// 报告发送请求权限特效
        /// </summary>
        public const string REPORT_SEND_REQUEST_PERMISSION = "storymapcmds_report_send_request_permission";
        
        /// <summary>
        /// 报告取消请求权限特效
        /// </summary>
        public const string REPORT_CANCEL_REQUEST_PERMISSION = "storymapcmds_report_cancel_request_permission";
        
        /// <summary>
        /// 词语检测两边是和否界面切换
        /// </summary>
        public const string OPEN_WORD_TESTING = "storymapcmds_open_word_testing";
        
        
        /// <summary>
        /// 设置相机不可见
        /// </summary>
        public const string SET_CAMERA_VISIBLE = "storymapcmds_set_camera_visible";
        /// <summary>
        /// 摄像机看向角色
        /// </summary>
        public const string CAMERA_LOOK_TO_CHARACTER = "storymapcmds_camera_look_to_character";
        
        /// <summary>
        /// 摄像机看向目标
        /// </summary>
        public const string CAMERA_LOOK_TO_TARGET = "storymapcmds_camera_look_to_target";
        /// <summary>
        /// 摄像机变换至角色
        /// </summary>
        public const string CAMERA_TWEEN_TO_CHARACTER = "storymapcmds_camera_tween_to_character";
        
        /// <summary>
        /// 摄像机变换至目标值
        /// </summary>
        public const string CAMERA_TWEEN_TO_TARGET = "storymapcmds_camera_tween_to_target";
        
        /// <summary>
        /// 打开视频播放界面
        /// </summary>
        public const string OPEN_STORY_VIDEO = "storymapcmds_open_story_video";
        /// <summary>
        /// 进入地图
        /// </summary>
        public const string ENTER_MAP = "storymapcmds_enter_map";
        
        /// <summary>
        /// 打开客服
        /// </summary>
        public const string OPEN_CUSTOM_SERVICE = "storymapcmds_open_custom_service";
        
        /// <summary>
        /// 开课计划：“我的课程”分期数校验
        /// </summary>
        public const string COURSE_PLAN_VERIFY = "storymapcmds_course_plan_verify";
        
        /// <summary>
        /// 开课计划：“确认学习”埋点通知
        /// </summary>
        public const string SURE_CLOSE_OLD_DATA_PANEL = "storymapcmds_sure_close_old_data_panel";
        
        /// <summary>
        /// 地图老数据迁移弹窗验证
        /// </summary>
        public const string OLD_DATA_PANEL_VERIFY = "storymapcmds_old_data_panel_verify";

        /// <summary>
        /// 地图boss出现动画播放结束
        /// </summary>
        public const string FIRST_DISPLAY_BOSS_AND_SPRITE_END = "storymapcmds_first_display_boss_and_sprite_end";

        /// <summary>
        /// 地图-boss地图内容下载
        /// </summary>
        public const string DISPLAY_MAP_BOSS = "storymapcmds_display_map_boss";
        /// <summary>
        /// 开启图片海岛精灵停止引导
        /// </summary>
        public const string DISPLAY_MAP_BOSS_FINISH = "storymapcmds_display_map_boss_finish";
        
        /// <summary>
        /// 引导第一关课程卡片
        /// </summary>
        public const string GUIDE_CLICK_FIRST_CHECKPOINT = "storymapcmds_guide_click_first_checkpoint";
        
        /// <summary>
        /// 地图boss海岛精灵内容下载校验  isPlay:是否自动播放3D表演,  dataId:boss对应的三个3d表演id  szmdataId:手指面对对应的3d表演id  szmhadataId :手指拍手对应的3d表演
        /// </summary>
        public const string MAP_BOSS_DOWNLOAD_VERITICATION = "storymapcmds_map_boss_download_verification";

        /// <summary>
        /// 地图boss海岛解锁海岛地图loading分段下载内容下载校验  isPlay:是否自动播放3D表演,  dataId:boss对应的三个3d表演id  szmdataId:手指面对对应的3d表演id  szmhadataId :手指拍手对应的3d表演
        /// </summary>
        public const string UNLOCK_MAP_LOADING_DOWNLOAD_VERITICATION = "storymapcmds_unlock_map_loading_download_verification";

        /// <summary>
        /// 地图界面打开会员中心
        /// </summary>
        public const string OPEN_MEMBER_CENTER = "storymapcmds_open_member_center";
        /// <summary>
        /// 角色说话
        /// </summary>
        public const string CHARACTER_TALK = "storymapcmds_character_talk";
        
        /// <summary>
        /// 角色停止说话
        /// </summary>
        public const string CHARACTER_STOP_TALK = "storymapcmds_stop_character_talk";
        
        /// <summary>
        /// 角色开心
        /// </summary>
        public const string CHARACTER_HAPPY = "storymapcmds_character_happy";
        /// <summary>
        /// 角色停止开心
        /// </summary>
        public const string CHARACTER_STOP_HAPPY = "storymapcmds_character_stop_happy";

        /// <summary>
        /// 打开图片海岛精灵
        /// </summary>
        public const string GUIDE_CLICK_SPRITE_ISLAND_UI = "storymapcmds_guide_click_sprite_island_ui";
        /// <summary>
        /// 开启图片海岛精灵停止引导
        /// </summary>
        public const string GUIDE_CLICK_SPRITE_ISLAND_STOP = "storymapcmds_guide_click_sprite_island_STOP";
        
        /// <summary>
        /// 图片海岛精灵气泡引导
        /// </summary>
        public const string TIP_CLICK_SPRITE_ISLAND_UI = "storymapcmds_tip_click_sprite_island_ui";
        /// <summary>
        /// 切换海岛精灵的渲染层级
        /// </summary>
        public const string CHANGE_SPRITE_LAYER = "storymapcmds_change_sprite_layer";
        /// <summary>
        /// 手指触碰
        /// </summary>
        public const string FINGER_TOUCH_DOWN = "storymapcmds_finger_touch_down";
        /// <summary>
        /// 手指放松
        /// </summary>
        public const string FINGER_UP = "storymapcmds_finger_up";
        
        /// <summary>
        /// 交叉确认 点击课程版本的时候，如果有海岛精灵，那就播放海岛精灵的废话，没有海岛精灵走老逻辑
        /// </summary>
        public const string START_GUIDE_CHECK = "storymapcmds_start_guide_check";
        
        /// <summary>
        /// 显示地图特效框架
        /// </summary>
        public const string SHOW_MAP_ACTIVITY = "storymapcmds_show_map_activity";
        
        /// <summary>
        /// 隐藏地图特效框架
        /// </summary>
        public const string HIDE_MAP_ACTIVITY = "storymapcmds_hide_map_activity";


        /// <summary>
        /// 播放英雄登场特效
        /// </summary>
        public const string PLAY_CHARACTER_ENTER_EFFECT = "storymapcmds_play_character_enter_effect";
        
        /// <summary>
        /// 设置老师识字故事界面是否可点击
        /// </summary>
        public const string SET_ENABLE_CONTORL = "storymapcmds_set_enable_contorl";
        
        /// <summary>
        /// 弹窗关闭后检查
        /// </summary>
        public const string POPUP_CHECK_FINISH = "storymapcmds_popup_check_finish";
        
        /// <summary>
        /// 老师引导打开按钮层和菜单信息
        /// </summary>
        public const string OPEN_MAP_UI = "storymapcmds_open_map_ui";
        
        /// <summary>
        /// 老师引导关闭按钮层和菜单信息
        /// </summary>
        public const string CLOSE_MAP_UI = "storymapcmds_close_map_ui";
        
        /// <summary>
        /// 开启识字故事界面的所有UI交互
        /// </summary>
        public const string OPEN_CONTROL = "storymapcmds_open_control";

        /// <summary>
        /// Super-VIP and renew-VIP web view entries use two distinct values, so a sender has to
        /// pick the one its intended handler listens for.
        /// </summary>
        public const string SUPER_VIP_ENTER_WEBVIEW = "storymapcmds_super_vip_enter_webview";

        public const string RENEW_VIP_ENTER_WEBVIEW = "storymapcmds_renew_vip_enter_webview";

        /// <summary>
        /// 关闭识字故事界面的所有UI交互
        /// </summary>
        public const string CLOSE_CONTROL = "storymapcmds_close_control";

        /// <summary>
        /// StoryMapUIEntryManageBlock handles this with no arguments. It kills its tweens, jumps
        /// the four corner groups off-screen with zero-duration tweens, then sends
        /// EntryMenuCmd.MOVE_OUT.
        /// </summary>
        public const string MOVE_OUT_UI = "storymapcmds_move_out_ui";

        /// <summary>
        /// An optional first argument gives the slide duration in seconds and must be a boxed
        /// float; an int or double throws InvalidCastException on unboxing. With no arguments the
        /// duration is 0.3.
        /// </summary>
        public const string MOVE_IN_UI = "storymapcmds_move_in_ui";
        
        /// <summary>
        /// Exact-match value; it shares no handler with MAP_DOWNLOAD_VERIFY or START_VIDEO_VERIFY
        /// despite the common _verify suffix.
        /// </summary>
        public const string CHECKPOINT_VERIFY = "storymapcmds_checkpoint_verify";

        public const string MAP_DOWNLOAD_VERIFY = "storymapcmds_map_download_verify";
        
        /// <summary>
        /// START_VIDEO_VERIFY and START_VIDEO_DOWNLOAD below are separate values, so verifying and
        /// downloading are reached independently.
        /// </summary>
        public const string START_VIDEO_VERIFY = "storymapcmds_start_video_verify";

        public const string START_VIDEO_DOWNLOAD = "storymapcmds_start_video_download";

        /// <summary>
        /// StoryMapUIEntryManageBlock starts the download on the map proxy's entry button widget,
        /// and does nothing when that widget is null.
        /// </summary>
        public const string ENTRY_BUTTON_VERIFY = "storymapcmds_entry_button_verify";

        /// <summary>
        /// Get and return of the word table UI use two values, each reaching only its own
        /// listeners.
        /// </summary>
        public const string GET_WORDTABLE_UI = "storymapcmds_get_wordtable_ui";
        
        public const string RETURN_WORDTABLE_UI = "storymapcmds_return_wordtable_ui";
        
        /// <summary>
        /// A separate value from MOVE_OUT_UI; the entry block does not handle this one.
        /// </summary>
        public const string HIDE_MAP_MENU_UI = "storymapcmds_hide_map_menu_ui";
        
        public const string SHOW_MAP_MENU_UI = "storymapcmds_show_map_menu_ui";
        
        /// <summary>
        /// Takes no arguments; StoryMapUIEntryManageBlock refreshes its player info widget on it.
        /// </summary>
        public const string REFRESH_USER_HEAD = "storymapcmds_refresh_user_head";
        
        /// <summary>
        /// Its value differs from any literal AutoTriggerCheckpointCmd sends, so that command does
        /// not trigger itself.
        /// </summary>
        public const string AUTO_TRIGGER_CHECKPOINT = "storymapcmds_auto_trigger_checkpoint";
        
        public const string SCRENE_ON_PREPARE_DISPOSE = "storymapcmds_screne_on_prepare_dispose";
        
        public const string CAMERA_SHAKE = "storymapcmds_camera_shake";

        public const string VISIBLE_CURRENT_CHECK_POINT = "storymapcmds_visible_current_check_point";
        
        /// <summary>
        /// See SET_BOSS_VISIBLE above: the two values are not interchangeable.
        /// </summary>
        public const string VISIBLE_BOSS = "storymapcmds_visible_boss";
        
        public const string AUTO_SUPER_VIP_POP_CLOSED = "storymapcmds_auto_super_vip_pop_closed";
        
        public const string CHECK_LEARNING_ICON_STATE = "storymapcmds_check_learning_icon_state";
        
        /// <summary>
        /// Like the other names, it starts with storymapcmds_ and is matched by its whole value.
        /// </summary>
        public const string BEGIN_VIP_BOSS_SHOW = "storymapcmds_begin_vip_boss_show";
    }
    
}
