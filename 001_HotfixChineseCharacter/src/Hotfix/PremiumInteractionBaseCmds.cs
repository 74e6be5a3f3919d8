namespace Hotfix {
    /// <summary>
    /// 自定义命令名目录
    /// 字段命名规则：{文件名小写}_{操作目标}_{交互动词}
    /// </summary>
    public static class PremiumInteractionBaseCmds {
        // Timeline或交互预先准备
        // 操作目标：interaction_after_timeline = 交互环节
        // 交互动词：预先准备 = prepare
        public const string TIMELINE_AND_INTERACTION_PREPARE = "premiuminteractionbasecmds_timeline_and_interaction_prepare";
        
        // 开始交互环节
        // 操作目标：interaction_after_timeline = 交互环节
        // 交互动词：开始 = start
        public const string START_TIMELINE_OR_INTERACTION = "premiuminteractionbasecmds_start_timeline_or_interaction";
        
        // 跳过珍藏交互环节
        // 操作目标：interaction_after_timeline = 交互环节
        // 交互动词：跳过 = skip
        public const string SKIP_PREMIUM_INTERACTION = "premiuminteractionbasecmds_skip_premium_interaction";
        
        // 界面书写播放结束
        // 操作目标：interaction_after_timeline = 交互环节
        // 交互动词：结束 = finish
        public const string INTERACTION_OR_TIMELINE_COMPLETE = "premiuminteractionbasecmds_interaction_or_timeline_complete";
        
        // 进入书写环节
        // 操作目标：next_to_write_panel = 书写环节
        // 交互动词：进入 = next
        public const string NEXT_TO_WRITE_PANEL = "premiuminteractionbasecmds_next_to_write_panel";
        
        // 首次加载书写面板界面
        // 操作目标：write_panel = 书写面板
        // 交互动词：加载 = load
        public const string LOAD_WRITE_PANEL = "premiuminteractionbasecmds_load_write_panel";
        
        // 显示书写面板
        // 操作目标：write_panel = 书写面板
        // 交互动词：显示 = show
        public const string SHOW_WRITE_PANEL = "premiuminteractionbasecmds_show_write_panel";
        
        // 珍藏内容书写已经完成
        // 操作目标：premium_write = 珍藏内容书写
        // 交互动词：完成 = complete
        public const string PREMIUM_WRITE_READ_COMPLETE = "premiuminteractionbasecmds_premium_write_read_complete";
        
        // 直接显示书写面板
        // 操作目标：write_panel = 书写面板
        // 交互动词：直接显示 = show
        public const string DIRECT_SHOW_WRITE_PANEL = "premiuminteractionbasecmds_direct_show_write_panel";
        
        // 珍藏环节书写面板：隐藏笔触
        // 操作目标：stroke = 笔触
        // 交互动词：隐藏 = hide
        public const string WRITING_HIDE_PEN = "premiuminteractionbasecmds_write_hide_pen";
        
        // 跳过珍藏环节书写步骤
        // 操作目标：interaction_after_timeline = 交互环节
        // 交互动词：跳过 = skip
        public const string SKIP_PREMIUM_WRITE_STEP = "premiuminteractionbasecmds_skip_premium_write_step";
        
        // 进入跟读发音步骤
        // 操作目标：interaction_after_timeline = 交互环节
        // 交互动词：进入 = next
        public const string UPDATE_READ_STEP = "premiuminteractionbasecmds_update_read_step";
        
        // 跳过珍藏环节跟读步骤
        // 操作目标：interaction_after_timeline = 交互环节
        // 交互动词：跳过 = skip
        public const string SKIP_PREMIUM_READ_STEP = "premiuminteractionbasecmds_skip_premium_read_step";
        
        // 跟读步骤完毕
        // 操作目标：interaction_after_timeline = 交互环节
        // 交互动词：结束 = finish
        public const string FINISH_READ_STEP = "premiuminteractionbasecmds_finish_read_step";
        
        // 播放泰伊角色发声动画
        // 操作目标：taiyi = 泰伊
        // 交互动词：播放 = play
        public const string PLAY_TAIYI_SPEAK = "premiuminteractionbasecmds_play_taiyi_speak";
        
        // 播放泰伊角色待机动画
        // 操作目标：taiyi = 泰伊
        // 交互动词：播放 = play
        public const string PLAY_TAIYI_IDLE = "premiuminteractionbasecmds_play_taiyi_idle";
        
        // 显示泰伊口语所需能量值
        // 操作目标：taiyi_energy_bar = 泰伊能量条
        // 交互动词：显示 = show
        public const string SHOW_READ_ENERGY = "premiuminteractionbasecmds_show_read_energy";
        
        // 角色闪光；
        // 操作目标：character = 角色
        // 交互动词：闪光 = shine
        public const string SHINE_CHARACTER = "premiuminteractionbasecmds_shine_character";
        
        // 显示Timeline环节提示按钮
        // 操作目标：hint_button = 提示按钮
        // 交互动词：显示 = show
        public const string SHOW_TIMELINE_CLICK = "premiuminteractionstepcmds_show_timeline_click";
        
        // 点击Timeline环节提示按钮
        // 操作目标：hint_button = 提示按钮
        // 交互动词：点击 = click
        public const string CLICK_DOWN_TIMELINE = "premiuminteractionstepcmds_click_down_timeline";
        
        // 隐藏Timeline环节提示按钮
        // 操作目标：hint_button = 提示按钮
        // 交互动词：隐藏 = hide
        public const string HIDE_TIMELINE_CLICK = "premiuminteractionstepcmds_hide_timeline_click";
        
        // 关闭游戏界面
        // 操作目标：game = 游戏界面
        // 交互动词：关闭 = close
        public const string CLOSE_GAME_UI = "premiuminteractionstepcmds_close_game_ui";

    }
}
