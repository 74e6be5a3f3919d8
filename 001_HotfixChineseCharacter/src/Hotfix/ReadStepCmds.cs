namespace Hotfix {
    /// <summary>
    /// 自定义命令名目录
    /// 字段命名规则：{文件名小写}_{操作目标}_{交互动词}
    /// </summary>
    public static class ReadStepCmds {
        // 开始跟读步骤
        // 操作目标：read_step = 互动项目步骤
        // 交互动词：开始 = start
        public const string START_READ_STEP = "readstepcmds_start_read_step";
        
        // 跟读步骤完毕
        // 操作目标：read_step = 互动项目步骤
        // 交互动词：结束 = finish
        public const string READ_STEP_FINISH = "readstepcmds_read_step_finish";
        
        // 跳过跟读步骤
        // 操作目标：read_step = 互动项目步骤
        // 交互动词：跳过 = skip
        public const string SKIP_READ_STEP = "readstepcmds_skip_read_step";

        // 页面项目配置完成
        // 操作目标：page_item = 页面项目
        // 交互动词：配置完成 = configuration_complete
        public const string PAGE_ITEMS_CONFIGURATION_COMPLETE = "readstepcmds_page_items_configuration_complete";
        
        // 互动环节环境处理完成
        // 操作目标：interaction_environment = 互动环境
        // 交互动词：准备完成 = ready
        public const string INTERACTION_ENVIRONMENT_READY = "readstepcmds_interaction_environment_ready";
        
        // 显示角色选择面板
        // 操作目标：character_panel = 角色选择面板
        // 交互动词：显示 = show
        public const string SHOW_CHARACTER_PANEL = "readstepcmds_show_character_panel";
        
        // 隐藏角色选择面板
        // 操作目标：character_panel = 角色选择面板
        // 交互动词：隐藏 = hide
        public const string HIDE_CHARACTER_PANEL = "readstepcmds_hide_character_panel";
        
        // 角色换色
        // 操作目标：character = 角色
        // 交互动词：换色 = changecolor
        public const string CHANGE_CHARACTER_COLOR = "readstepcmds_change_character_color";
        
        // 初始化角色选择面板数据
        // 操作目标：character_panel = 角色选择面板
        // 交互动词：初始化 = init
        public const string INIT_CHARACTER_PANEL_DATA = "readstepcmds_init_character_panel_data";
        
        // 跟读准备：图片已准备完成·
        // 操作目标：page_item = 页面项目
        // 交互动词：准备 = ready
        public const string READY_INTERACTION_PAGE_TEX = "readstepcmds_ready_interaction_page_tex";
        
        // 显示进度条
        // 操作目标：progress = 进度条
        // 交互动词：显示 = show
        public const string SHOW_PROGRESS = "readstepcmds_show_progress";
        
        // 隐藏进度条
        // 操作目标：progress = 进度条
        // 交互动词：隐藏 = hide
        public const string HIDE_PROGRESS = "readstepcmds_hide_progress";

        // 进度条播放一个转圈
        // 操作目标：progress = 进度条
        // 交互动词：播放 = play
        public const string PLAY_EFFECT_SHOW = "readstepcmds_play_effect_show";

        // 进度条隐藏时一个转圈
        // 操作目标：progress = 进度条
        // 交互动词：播放 = play
        public const string PLAY_EFFECT_HIDE = "readstepcmds_play_effect_hide";
        
        //点击框子后的特效
        // 操作目标：progress = 进度条
        // 交互动词：播放 = play
        public const string PLAY_TAIL_FEEDBACK_EFFECT = "readstepcmds_play_tail_feedback_effect";
        
        //隐藏点击特效
        public const string HIDE_TAIL_FEEDBACK_EFFECT = "readstepcmds_hide_tail_feedback_effect";

        //终点边界线隐藏
        public const string HIDE_CHARACTER = "readstepcmds_hide_character";
        
        //播放边界特效
        public const string PLAY_TAIL_EFFECT = "readstepcmds_play_tail_effect";
        
        //关闭特效
        public const string HIDE_TAIL_EFFECT = "readstepcmds_hide_tail_effect";
        
        //失败结算面板
        public const string SHAKE_AND_HIDE_PANEL = "readstepcmds_shake_and_hide_panel";
        //点击开启休息功能
        public const string OPEN_REST_SYS = "readstepcmd_open_rest_sys";
        //点击关闭休息功能
        public const string CLOSE_REST_SYS = "readstepcmd_close_rest_sys";
        
        // 跟读条件检测。
        public const string PRECHECK = "readstepcmd_precheck";
        
        // 检查麦克风权限状态（主动检查）
        public const string CHECK_MICROPHONE_PERMISSION = "readstepcmd_check_microphone_permission";
        
        // 强制跳过跟读（点击结算面板“继续”强制跳过触发，跳过后开始读表）。
        public const string FORCE_SKIP = "readstepcmd_force_skip";
        
        // 开始跟读发音。
        public const string START_TALK_AND_READ = "readstepcmd_start_talk_and_read";
        
        // 读完一组词语。
        public const string READ_WORD_END = "readstepcmd_read_word_end";
        
        // 强制结束跟读（不跳过读表流程）。
        public const string BREAK_READ = "readstepcmd_break_read";
        
        //中断了tween协程 重新开始协程
        public const string INTERRUPT_TWEEN_COROUTINE = "readstepcmd_interrupt_tween_coroutine";
        
        //点击允许,自动触发请求权限
        public const string AUTO_SEND_REQUEST_PERMISSION = "readstepcmd_auto_send_permission";

        //未允许状态 点击再想想
        public const string CANCEL_REQUEST_PERMISSION = "readstepcmd_cancel_request_permission";
      
        //点击进入跟读步骤配置界面
        public const string READ_STEP_CONFIG_OPENED = "readstepcmd_read_step_config_opened";
        
        //关闭跟读步骤配置界面
        public const string READ_STEP_CONFIG_CLOSED = "appcmd_close_read_step_config_closed";
        
        //没有权限跟读该词语。
        public const string HAS_NO_PREMISSION_TO_READ_WORD = "readstepcmd_has_no_permission_to_read_word";
        
        /// <summary>
        /// 点击一下跟读无权限的文字提示框
        /// 只作为埋点触发
        /// </summary>
        public const string CLICK_READ_PERMISSION_TIP = "readstepcmd_click_read_permission_tip";
        
        
        /// <summary>
        /// 移动端点击跳转系统应用设置(Android跳到系统设置-应用)
        /// </summary>
        public const string SHOW_READ_PERMISSION_SETTING = "readstepcmd_show_read_permission_setting";
        
    }
}
