/*
 * Event keys for the weapon part: pool display, initialisation, weapon choice and its movement.
 */
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// Movement uses four distinct keys: start, finished, stop and continue.
    /// </summary>
    public static class WeaponPartCmds
    {
        //控制武器池显示
        public const string WEAPON_POOL = "weaponpartcmds_weapon_pool";
        // 初始化武器部
        public const string INIT_WEAPON_PART = "weaponpartcmds_init_weapon_part"; // 初始化武器部
        // 选择武器
        public const string CHOOSE_WEAPON = "weaponpartcmds_choose_weapon";
    
        // 武器部开始移动
        public const string MOVE_WEAPON = "weaponpartcmds_move_weapon";
        // 武器部移动结束
        public const string MOVE_WEAPON_OVER = "weaponpartcmds_move_weapon_over";
        // 停止武器部移动
        public const string STOP_WEAPON_MOVE = "weaponpartcmds_stop_weapon_move";    
        //继续武器部移动
        public const string CONTINUE_WEAPON_MOVE = "weaponpartcmds_continue_weapon_move";
    }
}
