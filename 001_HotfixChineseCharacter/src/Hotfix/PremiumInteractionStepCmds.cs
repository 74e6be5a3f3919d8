namespace Hotfix {
    /// <summary>
    /// Message names for the premium interaction steps. Each value is the lowercased file name plus
    /// target and verb. Senders and listeners match on the string, so renaming a value breaks every
    /// listener that still uses the old text.
    /// </summary>
    public static class PremiumInteractionStepCmds {
        // 暂停Timeline
        // 操作目标：timeline = Timeline
        // 交互动词：暂停 = pause
        public const string PAUSE_TIMELINE = "premiuminteractionstepcmds_pause_timeline";
        
        // 取消暂停Timeline
        // 操作目标：timeline = Timeline
        // 交互动词：取消暂停 = unpause
        public const string UNPAUSE_TIMELINE = "premiuminteractionstepcmds_unpause_timeline";
        
        // 部分预制体与书本资源加载完成
        // 操作目标：prefab_and_bookpage = 预制体与书本资源
        // 交互动词：加载 = loaded
        public const string PART_PREFAB_AND_BOOKPAGE_LOADED = "premiuminteractionstepcmds_part_prefab_and_bookpage_loaded";
        
        // 所有预制体与书本资源加载完成
        // 操作目标：prefab_and_bookpage = 预制体与书本资源
        // 交互动词：加载 = loaded
        public const string ALL_PREFAB_AND_BOOKPAGE_LOADED = "premiuminteractionstepcmds_all_prefab_and_bookpage_loaded";
        
        // 互动项目步骤预先参数准备
        // 操作目标：premium_interaction_step = 互动项目步骤
        // 交互动词：预先参数准备 = prepare
        public const string PREMIUM_INTERACTION_STEP_PREPARE = "premiuminteractionstepcmds_premium_interaction_step_prepare";
        
        // 珍藏页面项目配置完成
        // 操作目标：premium_page_item = 珍藏页面项目
        // 交互动词：配置完成 = configuration_complete
        public const string PAGE_ITEMS_CONFIGURATION_COMPLETE = "premiuminteractionstepcmds_page_items_configuration_complete";
        
        // 互动环节环境处理完成
        // 操作目标：interaction_environment = 互动环境
        // 交互动词：准备完成 = ready
        public const string INTERACTION_ENVIRONMENT_READY = "premiuminteractionstepcmds_interaction_environment_ready";
        
        // 更新面板显示的书纸图片
        // 操作目标：book_page_texture = 书本纹理
        // 交互动词：更新 = update
        public const string UPDATE_CURRENT_BOOK_PAGE_TEXTURE = "premiuminteractionstepcmds_update_current_book_page_texture";
        
        // 播放角色读音
        // 操作目标：character_pronouncation = 角色读音
        // 交互动词：播放 = play
        public const string PLAY_CHARACTER_PRONOUNCIATION = "premiuminteractionstepcmds_play_charater_pronounciation";
        
        // 珍藏互动项目步骤完毕
        // 操作目标：premium_interaction_step = 互动项目步骤
        // 交互动词：完毕 = finish
        public const string PREMIUM_INTERACTION_STEP_FINISH = "premiuminteractionstepcmds_premium_interaction_step_finish";
        
        // 暂停书写面板声音播放
        // 操作目标：write_panel_sound = 书写面板声音
        // 交互动词：暂停 = pause
        public const string PAUSE_WRITE_PANEL_SOUND = "premiuminteractionstepcmds_pause_write_panel_sound";
        // 取消暂停书写面板声音播放
        // 操作目标：write_panel_sound = 书写面板声音
        // 交互动词：播放 = play
        public const string UNPAUSE_WRITE_PANEL_SOUND = "premiuminteractionstepcmds_unpause_write_panel_sound";
    }
}
