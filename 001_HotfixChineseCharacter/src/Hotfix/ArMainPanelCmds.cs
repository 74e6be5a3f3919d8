/*
 * String constants for the AR-card main panel's commands. They cover the panel itself and its
 * anti-mistouch mask, menu items, the age and module choosers, search, the English and Chinese
 * detail and history panels, and the staged rebuild of the newest panel. Most values are
 * armainpanelcmds_ plus a snake-case form of the name.
 */
namespace Hotfix
{
	/// <summary>
	/// Most features come as SHOW_ and HIDE_ pairs. SELECT_ and CHANGE_..._STATE strings serve menu
	/// buttons, and UPDATE_ strings serve a choice or a data refresh. The Chinese history panel has
	/// a second show string with a _from_search suffix. The last three constants, PREPARE_, ADD_
	/// and COMPLETE_SHOW_NEW, form one sequence by name: start, add items, complete. Because the
	/// fields are const, changed values reach other assemblies only after those assemblies are
	/// rebuilt.
	/// </summary>
	public static class ArMainPanelCmds
	{
		//ar卡主面板
		public const string AR_MAIN_PANEL = "armainpanelcmds_ar_main_panel";

		//创建并显示ar卡主面板
		public const string SHOW_MAIN_PANEL = "armainpanelcmds_show_main_panel";
		//隐藏ar卡主面板
		public const string HIDE_MAIN_PANEL = "armainpanelcmds_hide_main_panel";

		//显示主面板防误触遮罩
		public const string SHOW_MAIN_PANEL_MASK_CLICK = "armainpanelcmds_show_main_panel_mask_click";
		//隐藏主面板防误触遮罩
		public const string HIDE_MAIN_PANEL_MASK_CLICK = "armainpanelcmds_hide_main_panel_mask_click";

		//点击ar菜单按钮
		public const string SELECT_MAIN_MENU_ITEM = "armainpanelcmds_select_main_menu_item";
		//改变ar菜单按钮的状态
		public const string CHANGE_MAIN_MENU_ITEM_STATE = "armainpanelcmds_change_main_menu_item_state";
		//播放主页面中间的列表内容
		public const string CLICK_MAIN_CONTENT_ITEM_TO_PLAY_PANEL = "armainpanelcmds_click_main_content_item_to_paly_panel";

		//显示活动年龄选择界面
		public const string SHOW_AGE_CHOOSE_PANEL = "armainpanelcmds_show_age_choose_panel";
		//隐藏活动年龄选择界面
		public const string HIDE_AGE_CHOOSE_PANEL = "armainpanelcmds_hide_age_choose_panel";
		//更新年龄选择
		public const string UPDATE_AGE_CHOOSE = "armainpanelcmds_update_age_choose";

		//显示活动模块选择界面
		public const string SHOW_MODULE_CHOOSE_PANEL = "armainpanelcmds_show_module_choose_panel";
		//隐藏活动模块选择界面
		public const string HIDE_MODULE_CHOOSE_PANEL = "armainpanelcmds_hide_module_choose_panel";
		//更新模块选择
		public const string UPDATE_MODULE_CHOOSE = "armainpanelcmds_update_module_choose";

		//显示搜索面板
		public const string SHOW_SEARCH_PANEL = "armainpanelcmds_show_search_panel";
		//隐藏搜索面板
		public const string HIDE_SEARCH_PANEL = "armainpanelcmds_hide_search_panel";

		//显示英文详情界面
		public const string SHOW_DETAIL_PANEL = "armainpanelcmds_show_detail_panel";
		//显示单个英文详情界面
		public const string SHOW_DETAIL_PANEL_IN_SINGLE = "armainpanelcmds_show_detail_panel_in_single";
		//隐藏英文详情界面
		public const string HIDE_DETAIL_PANEL = "armainpanelcmds_hide_detail_panel";
		//点击英文详情界面按钮
		public const string SELECT_DETAIL_MENU_ITEM = "armainpanelcmds_select_detail_menu_item";
		//改变英文详情界面按钮的状态
		public const string CHANGE_DETAIL_MENU_ITEM_STATE = "armainpanelcmds_change_detail_menu_item_state";

		//显示英文历史记录详情界面
		public const string SHOW_HISTORY_DETAIL_PANEL = "armainpanelcmds_show_history_detail_panel";
		//隐藏英文历史记录详情界面
		public const string HIDE_HISTORY_DETAIL_PANEL = "armainpanelcmds_hide_history_detail_panel";
		//点击英文历史记录详情界面按钮
		public const string SELECT_HISTORY_DETAIL_MENU_ITEM = "armainpanelcmds_select_history_detail_menu_item";
		//更新英文历史记录栏数据
		public const string UPDATE_HISTORY_PANEL_DATA = "armainpanelcmds_update_history_panel_data";

		//显示中文历史记录详情界面
		public const string SHOW_CHINESE_HISTORY_DETAIL_PANEL = "armainpanelcmds_show_chinese_history_detail_panel";
		//显示中文历史记录详情界面从搜索进入
		public const string SHOW_CHINESE_HISTORY_DETAIL_PANEL_FROM_SEARCH= "armainpanelcmds_show_chinese_history_detail_panel_from_search";
		//隐藏中文历史记录详情界面
		public const string HIDE_CHINESE_HISTORY_DETAIL_PANEL = "armainpanelcmds_hide_chinese_history_detail_panel";
		//点击中文历史记录详情界面按钮
		public const string SELECT_CHINESE_HISTORY_DETAIL_MENU_ITEM = "armainpanelcmds_select_chinese_history_detail_menu_item";
		//改变中文历史记录详情界面按钮的状态
		public const string CHANGE_CHINESE_HISTORY_DETAIL_MENU_ITEM_STATE = "armainpanelcmds_change_chinese_history_detail_menu_item_state";
		//点击具体某子项搜索
		public const string START_SEARCH_ITEM = "armainpanelcmds_start_search_item";

		//开始还原最新界面
		public const string PREPARE_SHOW_NEW_PANEL = "armainpanelcmds_prepare_show_new_panel";
		//加载最新界面逐步添加
		public const string ADD_SHOW_NEW_ITEM = "armainpanelcmds_add_show_new_item";
		//手机端完成ar卡列表的加载，让pad同步加载ar卡
		public const string COMPLETE_SHOW_NEW_PANEL = "armainpanelcmds_complete_show_new_panel";

	}
}
