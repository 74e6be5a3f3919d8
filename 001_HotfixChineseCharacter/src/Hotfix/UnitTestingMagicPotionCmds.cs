/*
 * Event keys for the magic potion test game. They cover the health bar, warning effects, camera
 * shake around boss movement and monster hits, the click guide and the heart spawn rate. Each
 * value is the lowercased class name plus an underscore and the event name.
 */
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// Starting, stopping and pausing the boss-move camera shake use three separate keys rather
    /// than one key with a flag.
    /// </summary>
    public static class UnitTestingMagicPotionCmds
    {
        // 生命值减没了，游戏结束
        public const string GAME_OVER_BY_HP_OUT = "unittestingmagicpotioncmds_game_over_by_hp_over";
        
        
        // 控制血量槽的显示隐藏
        public const string HP_BAR_SWITCH = "unittestingmagicpotioncmds_hp_bar_switch";
        
        
        // 血条扣血
        public const string HP_BAR_DEDUCTION_HP = "unittestingmagicpotioncmds_hp_bar_deduction_hp";
        
        
        // 血条增血
        public const string HP_BAR_ADD_HP = "unittestingmagicpotioncmds_hp_bar_add_hp";
        
        
        // 显示警告特效
        public const string SHOW_WARNING_EFFECT = "unittestingmagicpotioncmds_show_warning_effect";
        
        
        // 因boss开始移动开始振动镜头
        public const string START_SHAKE_CAMERA_BY_BOSS_MOVE = "unittestingmagicpotioncmds_start_shake_camera_by_boss_move";
        
        
        // 因boss移动结束停止镜头振动
        public const string STOP_SHAKE_CAMERA_BY_BOSS_MOVE = "unittestingmagicpotioncmds_stop_shake_camera_by_boss_move";
        
        // 因boss攻击暂定摄像机抖动
        public const string PAUSE_SHAKE_CAMERA_BY_BOSS_MOVE = "unittestingmagicpotioncmds_pause_shake_camera_by_boss_move";
        
        
        // 因怪物被打摄像机振动
        public const string SHAKE_CAMERA_BY_MONSTER_HIT = "unittestingmagicpotioncmds_shake_camera_by_monster_hit";
        
        // 显示游戏引导动画
        public const string SHOW_CLICK_GUIDE = "unittestingmagicpotioncmds_show_click_guide";
        
        //设置生命药剂生成概率
        public const string SET_HEART_STAR_SPAWN_POWER = "unittestingmagicpotioncmds_set_heart_star_spawn_power";
        
    }
}
