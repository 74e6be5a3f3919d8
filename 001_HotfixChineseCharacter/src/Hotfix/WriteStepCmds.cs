/*
 * Event keys for the writing step. They are grouped by concern: loading the writing interaction,
 * starting, finishing or skipping it, and preparing page items and resetting them for a new round.
 * Further keys run the interaction and its stroke panel, set options for the common writing UI and
 * for quick writing by screen tap, and save handwritten textures. The last group drives a card
 * gallery that is reinitialised, shown, read aloud, stopped and hidden.
 */
namespace Hotfix
{
    /// <summary>
    /// Every value is writestepcmds_ followed by the constant name in lowercase; because of that
    /// prefix, FREE_SAVE_WRITE_WORD_TEX here and the constant of the same name in
    /// WritingCharacterCmds are different keys.
    /// </summary>
    public static class WriteStepCmds
    {
        // 加载写字互动
        public const string LOAD_WRITE_INTERACTION = "writestepcmds_load_write_interaction";
        
        // 加载写字互动完成
        public const string COMPLETE_LOAD_WRITE_INTERACTION = "writestepcmds_complete_load_write_interaction";
        // 开始写字环节
        public const string START_WRITE_STEP = "writestepcmds_start_write_step";

        // 写字互动完成
        public const string WRITE_STEP_FINISH = "writestepcmds_write_step_finish";

        // 跳过写字互动
        public const string SKIP_WRITE_STEP = "writestepcmds_skip_write_step";

        // 出题配置完成
        public const string PAGE_ITEMS_CONFIGURATION_COMPLETE = "writestepcmds_page_items_configuration_complete";
        
        // 餐厅开始 加载资源 准备开始
        public const string READY_INTERACTION_PAGE_TEX = "writestepcmds_ready_interaction_page_tex";

        // 为新一轮重置所有pageitems
        public const string RESET_PAGEITEMS = "writestepcmds_reset_pageitems";
        // 初始化新一轮互动
        public const string RESET_INIT_INTERACTION = "writestepcmds_reset_init_interaction";
        
        // 加载写字图层
        public const string LOADED_WRITE_STEP_UI = "writestepcmds_loaded_write_step_ui";
        
        // 开始互动
        public const string START_INTERACTION = "writestepcmds_start_interaction";
        // 互动：更新显示笔顺界面
        public const string UPDATE_WRITING_PANEL = "writestepcmds_update_writing_panel";
        // 互动：环境准备完成
        public const string INTERACTION_ENVIRONMENT_READY = "writestepcmds_interaction_environment_ready";
        // 互动：设置完成描摹汉字动画需要的时间
        public const string SET_COMPLETE_A_STROKE_DELAY_TIME = "writestepcmds_set_complete_a_stroke_delay_time";

        // 互动完成
        public const string COMPLETE_INTERACTION = "writestepcmds_complete_interaction";
        
        // 是否显示通用写汉字交互的导学界面
        public const string IS_SHOW_COMMON_WRITE_UI = "writestepcmds_is_show_common_write_ui";
        
        // 是否直接显示通用写汉字交互的导学界面
        public const string IS_DIRECT_SHOW_COMMON_WRITE_UI = "writestepcmds_is_direct_show_common_write_ui";
        
        // 设置通用写汉字交互是否可以直接点击屏幕快速写字
        public const string SET_CAN_CLICK_SCREEN_QUICK_TO_WRITE = "writestepcmds_set_can_click_screen_quick_to_write";
        
        // 点击屏幕快速写字
        public const string CLICK_SCREEN_AND_SET_TO_WRITE = "writestepcmds_click_screen_and_set_to_write";
        
        //设置写字是否能出汉字
        public const string SET_CAN_WRITE_CHARACTER = "writestepcmds_set_can_write_character";
        
        //切换写字需要的物品
        public const string CHANGE_WRITE_NEED_THINGS = "writestepcmds_change_write_need_things";
        
        //保存手写字
        public const string FREE_SAVE_WRITE_WORD_TEX = "writestepcmds_free_save_write_word_tex";

        /// <summary>
        /// Keys from here on cover the voice tip, the card gallery with separate stop-and-reset and
        /// stop-and-hide keys, and course setting initialisation.
        /// </summary>
        public const string INTERACTION_VOICE_TIP = "writestepcmds_interaction_voice_tip";

        // 再次初始化图集
        public const string REINIT_CARDS = "writestepcmds_reinit_cards";

        // 显示图集
        public const string SHOW_CARDS = "writestepcmds_show_cards";

        // 朗读卡片并缩放
        public const string READ_AND_SCALE_CARDS = "writestepcmds_read_and_scale_cards";

        // 停止播放并重置
        public const string STOP_AND_RESET_CARDS = "writestepcmds_stop_and_reset_cards";

        // 终止播放并隐藏图集
        public const string STOP_AND_SCALE_HIDE_CARDS = "writestepcmds_stop_and_scale_hide_cards";

        // 初始化课程配置
        public const string INIT_COURSE_SETTING = "writestepcmds_init_course_setting";
    }
}
