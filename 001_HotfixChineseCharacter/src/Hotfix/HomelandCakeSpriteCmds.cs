/*
 * Defines string keys for the cake mini-game. The keys cover ending a round by success (then the
 * next level or a restart), by failure, or by a normal restart. They also cover setting up the
 * player's tool and the stick cake and stick tool, removing tool control or destroying the tool
 * during the mask, hiding or failing the tool, moving the cake into the play area, entering and
 * leaving settlement, and refreshing guide-sprite layers.
 */
namespace Hotfix
{
    /// <summary>
    /// Three restart keys do not repeat their field names. SUCCESS_RESTART_GAME, FAIL_RESTART_GAME
    /// and NORMAL_RESTART_GAME hold homelandcakespritecmds_success_start_game, ..._fail_start_game
    /// and ..._normal_start_game, so look them up by field rather than by the word restart.
    /// </summary>
    public static class HomelandCakeSpriteCmds 
    {
        /// <summary>
        /// 成功游戏.进入动画并且进入下个关卡   
        /// </summary>
        public const string SUCCESS_NEXT_LEVEL_GAME = "homelandcakespritecmds_success_next_level_game";
        /// <summary>
        /// 成功游戏.进入动画并且回到开始  
        /// </summary>
        public const string SUCCESS_RESTART_GAME = "homelandcakespritecmds_success_start_game";
        /// <summary>
        /// 失败游戏.进入动画并且回到开始
        /// </summary>
        public const string FAIL_RESTART_GAME = "homelandcakespritecmds_fail_start_game";
        /// <summary>
        /// 正常重新开始(播放重新游玩动画,回到开始动画)
        /// </summary>
        public const string NORMAL_RESTART_GAME = "homelandcakespritecmds_normal_start_game";
        /// <summary>
        /// 初始化场景中的玩家操作的工具
        /// </summary>
        public const string INIT_SCENE_WAN_TOOL = "homelandcakespritecmds_init_scene_wan_tool";
        /// <summary>
        /// 初始化场景中对象.蛋糕在盘子中   
        /// </summary>
        public const string INIT_SCENE_STICK_CAKE = "homelandcakespritecmds_init_scene_stick_cake";
        /// <summary>
        /// Set-up key paired by name with INIT_SCENE_STICK_CAKE above; its value is the class
        /// prefix plus the lower-case field name.
        /// </summary>
        public const string INIT_SCENE_STICK_TOOL = "homelandcakespritecmds_init_scene_stick_tool";
        /// <summary>
        /// 退出弄动画事件期间.关闭工具控制
        /// </summary>
        public const string EXIT_SCENE_TOOL_CONTROL = "homelandcakespritecmds_exit_scene_tool_control";
        /// <summary>
        /// 弄动画事件期间.销毁工具
        /// </summary>
        public const string DESTORY_SCENE_TOOL_DURING_MASK = "homelandcakespritecmds_destory_scene_tool_during_mask";
        /// <summary>
        /// HIDE_SCENE_TOOL and FAIL_SCENE_TOOL join EXIT_SCENE_TOOL_CONTROL and
        /// DESTORY_SCENE_TOOL_DURING_MASK as separate tool keys, each with its own value.
        /// </summary>
        public const string HIDE_SCENE_TOOL = "homelandcakespritecmds_hide_scene_tool";
        public const string FAIL_SCENE_TOOL = "homelandcakespritecmds_fail_scene_tool";
        /// <summary>
        /// 拖动蛋糕到玩法区域  
        /// </summary>
        public const string CAKE_ENTER_WAN = "homelandcakespritecmds_cake_enter_wan";
        /// <summary>
        /// 开始进入结算系统
        /// </summary>
        public const string START_CAKE_SETTLEMENT = "homelandcakespritecmds_start_cake_settlement";
        /// <summary>
        /// 退出结算系统
        /// </summary>
        public const string EXIT_CAKE_SETTLEMENT = "homelandcakespritecmds_exit_cake_settlement";
        /// <summary>
        /// 刷新引导sprite中的层级信息
        /// </summary>
        public const string REFLESH_SCENE_SPRITE = "homelandcakespritecmds_reflesh_scene_sprite";
    }
}
