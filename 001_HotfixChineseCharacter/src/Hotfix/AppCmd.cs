/*
 * Collects the application-wide command names as string constants, grouped by area: pause and
 * resource failure, permissions, parent center, parental and download verification, waiting and
 * mask screens, login, offline tips, data transition, messages, skip and back buttons, guides, map
 * download, links, online messages, cursors, input listening and operation shielding. Nearly every
 * value is appcmd_ followed by a snake-case form of the name, and the few that differ are noted
 * where they occur. Because the fields are const, code in other assemblies keeps the old string
 * until it is rebuilt after a value changes.
 */
namespace Hotfix
{
	public static class AppCmd
	{
		//中文资源读取失败
		public const string APPLICATION_PAUSE = "appcmd_application_pause";
		/// <summary>
		/// Like APPLICATION_PAUSE above, this value is appcmd_ plus the snake-case name, while the
		/// permission group below inserts application_ after the prefix.
		/// </summary>
		public const string RES_LOAD_FAIL = "appcmd_res_load_fail";

		// 家长权限相关，NDK，请求权限
		public const string REQUEST_PERMISSION = "appcmd_application_request_permission";
		// 直接请求权限，不判断已授权情况
		public const string REQUEST_PERMISSION_UNCHECK = "appcmd_application_request_permission_uncheck";
		/// <summary>
		/// Third of the permission strings built as appcmd_application_ plus a suffix; any text
		/// matched against them must include that infix.
		/// </summary>
		public const string REQUEST_PERMISSION_RESULT = "appcmd_application_request_permission_result";

		//打开家长中心
		public const string OPEN_PARENT_CENTER = "appcmd_open_parent_center";
		//点击家长中心功能入口，如：V 课，会员；
		public const string CLICK_PARENT_CENTER_MENU = "appcmd_click_parent_center_menu";
		//进入家长中心
		public const string ENTER_PARENT_CENTER = "appcmd_enter_parent_center";
		//退出家长中心
		public const string EXIT_PARENT_CENTER = "appcmd_exit_parent_center";

		//开始离线定时器
		public const string START_OFFLINE_TIMER = "appcmd_start_offline_timer";
		//暂停离线定时器
		public const string PAUSE_OFFLINE_TIMER = "appcmd_pause_offline_timer";

		//显示家长中心
		public const string ON_SHOW_PARENT = "appcmd_on_show_parent";
		//上传数据
		public const string UPLOAD_DATA = "appcmd_upload_data";
		/// <summary>
		/// Paired by name with ON_SHOW_PARENT, with UPLOAD_DATA declared between the two.
		/// </summary>
		public const string ON_CLOSE_PARENT = "appcmd_on_close_parent";
		// 同步登录状态最新数据
		public const string UPDATE_ACCOUNT_INFO = "appcmd_update_account_info";

		// 退出登录
		public const string PARENT_CENTER_LOGINOUT = "appcmd_parent_center_login_out";

		//打开家长认证
		public const string OPEN_VERIFICATION = "appcmd_open_verification";
		//添加宝宝认证
		public const string ADD_BABY_VERIFY = "appcmd_add_baby_verify";

		// 强制隐藏验证界面
		public const string FORCE_HIDE_VERIFICATION = "appcmd_force_hide_verification";
		//重新打开家长认证 , 用于变更家长密码
		public const string REOPEN_VERIFICATION = "appcmd_reopen_verification";
		// 显示修改密码界面
		public const string OPEN_CHANGE_VERIFY_PASSWORD = "appcmd_open_change_verify_password";
		// 修改密码成功
		public const string CHANGE_VERIFY_PASSWORD_SUCCESS = "appcmd_change_verify_password_success";
		// 修改密码失败
		public const string CHANGE_VERIFY_PASSWORD_FAIL = "appcmd_change_verify_password_fail";
		//记录当前密码
		public const string SAVE_VERIFY_PASSWORD = "appcmd_save_verify_password";
		//关闭家长认证
		public const string CLOSE_VERIFICATION = "appcmd_close_verification";

		//显示家长认证
		public const string SHOW_VERIFICATION = "appcmd_show_verification";
		//隐藏家长认证
		public const string HIDE_VERIFICATION = "appcmd_hide_verification";

		//打开下载解锁认证
		public const string OPEN_DOWNLOAD_VERIFICATION = "appcmd_open_download_verification";
		//重新打开 , 用于变更密码
		public const string REOPEN_DOWNLOAD_VERIFICATION = "appcmd_reopen_download_verification";
		//打开下载解锁认证并提示失败 , 用于变更密码
		public const string OPEN_DOWNLOAD_VERIFICATION_WITH_FAIL = "appcmd_open_download_verification_with_fail";

		//显示下载解锁认证
		public const string SHOW_DOWNLOAD_VERIFICATION = "appcmd_show_download_verification";
		//隐藏下载解锁认证
		public const string CLOSE_DOWNLOAD_VERIFICATION = "appcmd_close_download_verification";

		//打开等待界面
		public const string OPEN_WAITING_UI = "appcmd_open_waiting_ui";
		//关闭等待界面
		public const string CLOSE_WAITING_UI = "appcmd_close_waiting_ui";
		//立即关闭等待界面
		public const string CLOSE_WAITING_UI_IMMEDIATELY = "appcmd_close_waiting_ui_immediately";
		//计数打开关闭等待界面
		public const string COUNT_WAITING_UI = "appcmd_count_waiting_ui";

		// 打开登录界面
		public const string OPEN_LOGIN = "appcmd_open_login";
		// 取消登录
		public const string CANCEL_LOGIN = "appcmd_cancel_login";
		// 打开阻止操作遮罩界面
		public const string OPEN_MASK_UI = "appcmd_open_mask_ui";
		// 关闭阻止操作遮罩界面
		public const string CLOSE_MASK_UI = "appcmd_close_mask_ui";

		// 打开黑色半透明阻止操作遮罩界面
		public const string OPEN_BLACK_BACKGROUND_MASK_UI = "appcmd_open_black_background_mask_ui";
		// 关闭黑色半透明阻止操作遮罩界面
		public const string CLOSE_BLACK_BACKGROUND_MASK_UI = "appcmd_close_black_background_mask_ui";

		//手动登录
		public const string LOGIN = "appcmd_login";
		//自动登录
		public const string AUTO_LOGIN_CACHE = "appcmd_auto_login_cache";
		//登录成功
		public const string LOGIN_SUCCESS = "appcmd_login_success";
		//退出登录
		public const string LOGIN_LOGOUT = "appcmd_login_logout";
		//关闭保存数据
		public const string CLOSE_DATA_SAVE = "appcmd_close_data_save";
		// 清除baby表现层数据
		public const string CLEAR_BABY_DATA = "appcmd_clear_baby_data";
		// 他处登录，强制退出
		public const string FORCE_LOGOUT = "appcmd_force_logout";

		//离线宝先提现-显示离线宝先提现按钮
		public const string OFFLINE_TIP = "appcmd_offline_tip";
		/// <summary>
		/// Three values start with appcmd_offline_tip. The two cheat values below contain
		/// offline_tip further in, so a substring search for offline_tip finds all five.
		/// </summary>
		public const string OFFLINE_TIP_SHOWED = "appcmd_offline_tip_showed";
		//离线宝先提现-隐藏离线宝先提现按钮
		public const string OFFLINE_TIP_HIDE = "appcmd_offline_tip_hide";
		//作弊cmd-强制展开
		public const string CHEAT_SHOW_OFFLINE_TIP = "appcmd_cheat_show_offline_tip";
		//作弊cmd-恢复正常
		public const string STOP_CHEAT_SHOW_OFFLINE_TIP = "appcmd_stop_cheat_show_offline_tip";

		//检查角色信息是否变化，刷新场景
		public const string NEED_REFRESH_SCENE = "appcmd_need_refresh_scene";

		//把无用户信息的数据转为指定指定hardwareId用户的数据
		public const string TRANSITIONAL_DATA = "appcmd_transition_data"; 
		//强制把无用户信息的数据转为指定指定hardwareId用户的数据
		public const string FORCE_TRANSITIONAL_DATA = "appcmd_force_transition_data";
		//检查是否需要强制独为指定hardwareId用户的数据
		public const string CHECK_FORCE_TRANSITIONAL_DATA = "appcmd_check_force_transition_data";
		// 检查是否需要强制独为指定hardwareId用户的数据成功
		public const string CHECK_FORCE_TRANSITIONAL_DATA_SUCCESS = "appcmd_check_force_transition_data_success";
		//转换旧版本的数据为支持多用户的数据
		public const string CORVERT_OLD_VERSION_DATA = "appcmd_corvert_old_version_data";

		//显示消息提示
		public const string SHOW_MESSAGE_TIP = "appcmd_show_message_tip";
		//显示多选项消息提示
		public const string SHOW_MULTI_CHOICE_MESSAGE_TIP = "appcmd_show_multi_choice_message_tip";

		//触发跳过
		public const string SKIP = "appcmd_skip";
		//隐藏跳过
		public const string HIDE_SKIP_BUTTON = "appcmd_hide_skip_button";
		//显示隐藏跳过
		public const string SHOW_SKIP_BUTTON = "appcmd_show_skip_button";

		//触发返回
		public const string BACK = "appcmd_back";
		//显示返回的引导
		public const string SHOW_BACK_CLICK_GUIDE = "appcmd_show_back_click_guide";
		//显示返回
		public const string SHOW_BACK = "appcmd_show_back";
		//隐藏返回
		public const string HIDE_BACK = "appcmd_hide_back";
		//外部触发隐藏返回
		public const string HIDE_BACK_BUTTON = "appcmd_hide_back_button";
		//外部触发显示返回
		public const string SHOW_BACK_BUTTON = "appcmd_show_back_button";

		//暂停菜单界面更新
		public const string UPDATE_PAUSE_PANEL = "appcmd_update_pause_panel";
		/// <summary>
		/// This constant and the two click constants below follow the usual appcmd_ plus snake-case
		/// form, so their values can be read straight off the names.
		/// </summary>
		public const string SIMULATE_CLICK_CLOSE_WINDOW = "appcmd_simulate_click_close_window";
		public const string CLICK_PAUSE_BUTTON = "appcmd_click_pause_button";
		public const string CLICK_CONTINUE_BUTTON = "appcmd_click_continue_button";

		/// <summary>
		/// Separate from LOAD_MAP, UNLOCK_MAP_LOADING and OPEN_MAP_DOWNLOAD_VIEW further down, each
		/// of which has its own value.
		/// </summary>
		public const string OPEN_MAP = "appcmd_open_map";

		/// <summary>
		/// This value contains cheat_, as do the two offline-tip cheat values above, so searching
		/// for cheat_ finds all three.
		/// </summary>
		public const string CHEAT_CHANGE_TIME_SCALE = "appcmd_cheat_change_time_scale";

		/// <summary>
		/// Grouped with OPEN_MAP and OPEN_EXERCISE as an appcmd_open_ value.
		/// </summary>
		public const string OPEN_CHARACTER_USING = "appcmd_open_character_using";

		// 打开积分练习系统
		public const string OPEN_EXERCISE = "appcmd_open_exercise";

		//打开Vip购买窗口
		public const string OPEN_VIP_WINDOW = "appcmd_open_vip_window";
		//vip购买窗口行动点击去商城
		public const string VIP_WINDOW_TO_STORE = "appcmd_vip_window_to_store";
		//配置简易窗口点击进入会员中心
		public const string CONFIG_WINDOW_ENTER_MEMBER_CENTER = "appcmd_config_window_enter_member_center";
		// 开始选宝宝提示确认
		public const string CHOOSE_BABY_TIP_CONFIRM = "appcmd_choose_baby_tip_confirm";
		// 点击选宝宝相关 去登录
		public const string CHOOSE_BABY_TO_LOGIN = "appcmd_choose_baby_to_login";

		//添加表现层引导
		public const string SHOW_GUIDE_FINGER_ANGLE = "appcmd_show_guide_finger_angle";
		/// <summary>
		/// Every value in this block starts with appcmd_show_ or appcmd_set_, and the matching hide
		/// strings follow in the next block.
		/// </summary>
		public const string SHOW_CLICK_GUIDE = "appcmd_show_click_guide";
		public const string SET_CLICK_GUIDE_POSITION = "appcmd_set_click_guide_position";
		public const string SHOW_DRAG_GUIDE = "appcmd_show_drag_guide";
		/// <summary>
		/// A separate value from SHOW_DRAG_GUIDE, which this one extends with _immediately.
		/// </summary>
		public const string SHOW_DRAG_GUIDE_IMMEDIATELY = "appcmd_show_drag_guide_immediately";
		public const string SHOW_MASK_GUIDE = "appcmd_show_mask_guide";
		/// <summary>
		/// SET_MASK_GUIDE_POSITION and SET_MASK_GUIDE_LOCAL_POSITION differ only by local_, which
		/// gives two distinct strings for the mask guide's position.
		/// </summary>
		public const string SET_MASK_GUIDE_POSITION = "appcmd_set_mask_guide_position";
		public const string SET_MASK_GUIDE_LOCAL_POSITION = "appcmd_set_mask_guide_local_position";
		public const string SHOW_MASK_GUIDE_WITHOUT_COLOR = "appcmd_show_mask_guide_without_color";

		/// <summary>
		/// Hide strings for the click, drag and mask guides, plus HIDE_GUIDE, which names no guide
		/// kind.
		/// </summary>
		public const string HIDE_CLICK_GUIDE = "appcmd_hide_click_guide";
		public const string HIDE_DRAG_GUIDE = "appcmd_hide_drag_guide";
		public const string HIDE_MASK_GUIDE = "appcmd_hide_mask_guide";
		public const string HIDE_GUIDE = "appcmd_hide_guide";

		/// <summary>
		/// UNLOCK_MAP_LOADING and LOAD_MAP both contain map, but their values are separate from
		/// OPEN_MAP above.
		/// </summary>
		public const string UNLOCK_MAP_LOADING = "appcmd_unlock_map_loading";
		public const string LOAD_MAP = "appcmd_load_map";

		/// <summary>
		/// Show and close names for the global window; the values use the short form wnd, as the
		/// names do.
		/// </summary>
		public const string SHOW_GLOBAL_WND = "appcmd_show_global_wnd";
		public const string CLOSE_GLOBAL_WND = "appcmd_close_global_wnd";

		/// <summary>
		/// SHOW_SIMPLE_TIP and SIMPLE_TIP_ENTER share simple_tip in their values, and
		/// SHOW_SIMPLE_TOAST further down is a separate string.
		/// </summary>
		public const string SHOW_SIMPLE_TIP = "appcmd_show_simple_tip";
		public const string SIMPLE_TIP_ENTER = "appcmd_simple_tip_enter";

		//是不是要取消跳过
		public const string SHOW_SKIP_WARNING = "appcmd_show_skip_warning";
		/// <summary>
		/// Cancel and confirm choices that follow SHOW_SKIP_WARNING; both values begin with
		/// appcmd_skip_warning_.
		/// </summary>
		public const string SKIP_WARNING_CANCEL_SKIP = "appcmd_skip_warning_cancel_skip";
		public const string SKIP_WARNING_CONFIRM_SKIP = "appcmd_skip_warning_confirm_skip";

		/// <summary>
		/// The value reads appcmd_skip_show_toast and contains a skip_ that the name lacks, so
		/// match on the constant instead of a string built from the name.
		/// </summary>
		public const string SHOW_TOAST = "appcmd_skip_show_toast";

		//条漫入口下载地图
		public const string OPEN_MAP_DOWNLOAD_VIEW = "appcmd_open_map_download_view";
		/// <summary>
		/// Unlike OPEN_MAP_DOWNLOAD_VIEW, this value and the next two omit map_. They read
		/// appcmd_close_, appcmd_finish_ and appcmd_hide_, each followed by download_view.
		/// </summary>
		public const string CLOSE_MAP_DOWNLOAD_VIEW = "appcmd_close_download_view";
		public const string FINISH_MAP_DOWNLOAD_VIEW = "appcmd_finish_download_view";
		public const string HIDE_MAP_DOWNLOAD_VIEW = "appcmd_hide_download_view";


		//进入某场景响应
		public const string SEND_ACTIVE_SCENE = "appcmd_send_active_scene";

		//打开线上客服页
		public const string OPEN_ONLINE_SERVICE = "appcmd_open_online_service";

		//打开链接
		public const string OPEN_LINK = "appcmd_open_link";
		//打开链接完成
		public const string OPEN_LINK_COMPLETE = "appcmd_open_link_complete";
		//打开链接失败
		public const string OPEN_LINK_FAIL = "appcmd_open_link_fail";

		//打开页面适配，关掉上下黑边
		public const string OPEN_ENABLE_FULL_MODE = "appcmd_open_enable_full_mode";

		//显示下载失败提示（会弹出重新下载的提示，点击重新下载后会重新下载资源）
		public const string SHOW_DOWNLOAD_FAIL_TIP = "appcmd_show_download_fail_tip";

		//更新账户数据，pad使用，uno使用PARENT_CENTER_CMD的命令
		public const string UPDATE_ACCOUNT_DATA                 = "appcmd_update_account_data";

		//确认清除缓存
		public const string CONFIRM_CLEAR_CACHE                 = "appcmd_confirm_clear_cache";

		//弹出电视机不支持升级的提示
		public const string TV_NOT_SUPPORT_TIP                  = "appcmd_tv_not_support_tip";

		/// <summary>
		/// Pairs by name with CLEAR_ONLINE_MSG below; the extra spaces before the equals sign only
		/// align the column.
		/// </summary>
		public const string UPDATE_ONLINE_MSG                 = "appcmd_update_online_msg";
		// 清除界面注册的弹框
		public const string CLEAR_ONLINE_MSG                 = "appcmd_clear_online_msg";

		//动态箭头引导
		public const string SHOW_ARROW_GUIDE               = "appcmd_show_arrow_guide";
		/// <summary>
		/// Separate from the guide strings above; SHOW_ARROW_GUIDE and HIDE_ARROW_GUIDE form their
		/// own pair.
		/// </summary>
		public const string HIDE_ARROW_GUIDE               = "appcmd_hide_arrow_guide";

		// 关闭闪退保存数据
		public const string SAVE_GAME_DATA = "appcmd_save_game_data";

		// 显示简单toast
		public const string SHOW_SIMPLE_TOAST = "appcmd_show_simple_toast";

		//条漫使用的获取隐藏入口鼠标操作规则
		public const string CHANGE_TELEVISON_CURSOR = "appcmd_change_television_cursor";
		/// <summary>
		/// Second of the two television-cursor strings; the two values differ only in their change_
		/// and set_ words.
		/// </summary>
		public const string SET_TELEVISION_CURSOR = "appcmd_set_television_cursor";

		// 监听player触发InputAction
		public const string PLAYER_INPUT_BUTTON_LISTEN_SWITCH = "appcmd_player_input_button_listen_switch";
		// 清除所有监听player触发InputAction
		public const string CLEAR_PLAYER_INPUT_BUTTON_LISTEN = "appcmd_clear_player_input_button_listen";

		// 设置应用的AudioSession是否持久
		public const string SET_AUDIO_SESSION_ACTIVE = "appcmd_set_audio_session_active";

		// 更新家长提示版本
		public const string PARENTTIP_VER = "appcmd_parent_tip_ver";

		// 关卡里使用的key盒子开关
		public const string KEY_BOX_UI_SWITCH = "appcmd_show_key_box_ui_switch";
		/// <summary>
		/// The value of KEY_BOX_UI_SWITCH above contains a show_ that its name lacks, while this
		/// entry's value follows the usual appcmd_ plus snake-case form.
		/// </summary>
		public const string SET_SKIP_DEFAULT_CURSOR_ITEM = "appcmd_set_skip_default_cursor_item";
		
		/// <summary>
		/// The value GameReload has neither the appcmd_ prefix nor snake case, making it the only
		/// string in this class that does not start with appcmd_. Any text matched against it must
		/// use it exactly.
		/// </summary>
		public const string GAME_RELOAD                           = "GameReload";

		// 屏蔽所有操作
		public const string SHIELDING_ALL_OPERATION = "appcmd_shielding_all_operation";
		// 取消屏蔽所有操作
		public const string CANCEL_SHIELDING_ALL_OPERATION = "appcmd_cancel_shielding_all_operation";
	}
}
