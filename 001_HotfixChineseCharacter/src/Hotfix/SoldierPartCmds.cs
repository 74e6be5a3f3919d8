/*
 * Command names for a soldier: setup, being hit, idle, waiting for a weapon, changing model,
 * rotating, dying, stopping attacks, and guidance out of the weapon area.
 */
namespace Hotfix {
    public static class SoldierPartCmds {

        public const string INIT_SOLDIER = "soldierpartcmds_init_soldier";

        public const string HIT_SOLDIER = "soldierpartcmds_hit_soldier";

        public const string SOLDIER_IDLE = "soldierpartcmds_soldier_idle";

        public const string SOLDIER_WAIT_WEAPON = "soldierpartcmds_soldier_wait_weapon";
        
        public const string SOLDIER_CHANGE_MODEL = "soldierpartcmds_soldier_change_model";

        /// <summary>
        /// The value reads soldier_rotate while the field is named ROTATE; only the value is
        /// matched.
        /// </summary>
        public const string ROTATE = "soldierpartcmds_soldier_rotate";
        
        /// <summary>
        /// This string is separate from SOLDIER_DIE, so a handler registered for one does not
        /// receive the other.
        /// </summary>
        public const string SOLDIER_DIE_STOP_ATTACK = "soldierpartcmds_soldier_die_stop_attack";

        public const string SOLDIER_DIE = "soldierpartcmds_soldier_die";

        public const string CANCEL_NORMAL_ATTACK = "soldierpartcmds_cancel_normal_attack";

        public const string GUIDANCE_OUT_WEAPON_AREA = "soldierpartcmds_guidance_out_weapon_area";
        
        /// <summary>
        /// A distinct string from GUIDANCE_OUT_WEAPON_AREA through its _d ending, so the two are
        /// sent and handled independently.
        /// </summary>
        public const string GUIDANCE_OUT_WEAPON_AREA_D = "soldierpartcmds_guidance_out_weapon_area_d";
    }
}
