/*
 * Command names for story combat: showing, hinting or hiding a thought bubble, the boss health
 * bar's lifecycle, the settlement panel, the TV player movement switch, the sprite name, hitting a
 * sprite box, a cheat finish, a white flash state, resetting the last term index, and showing
 * finished content.
 */
namespace Hotfix {
    public static class StoryCombatCmds {

        public const string SHOW_IMAGINE_BOX = "storycombatcmds_show_imagine_box";
        public const string TIPS_IMAGINE_BOX = "storycombatcmds_tips_imagine_box";
        public const string HIDE_IMAGINE_BOX = "storycombatcmds_hide_imagine_box";

        /// <summary>
        /// The boss HP bar has init, show, update and hide commands, each a distinct string.
        /// </summary>
        public const string SHOW_BOSS_HP_BAR = "storycombatcmds_show_boss_hp_bar";

        public const string HIDE_BOSS_HP_BAR = "storycombatcmds_hide_boss_hp_bar";

        public const string UPDATE_BOSS_HP_BAR = "storycombatcmds_update_boss_hp_bar";

        public const string INIT_BOSS_HP_BAR = "storycombatcmds_init_boss_hp_bar";

        public const string SHOW_SETTLEMENT_PANEL = "storycombatcmds_show_settlement_panel";

        public const string TV_PLAYER_MOVE_SWITCH = "storycombatcmds_tv_player_move_switch";

        public const string SHOW_SPRITE_NAME = "storycombatcmds_show_sprite_name";

        public const string HIDE_SPRITE_NAME = "storycombatcmds_hide_sprite_name";

        public const string HIT_SPRITE_BOX = "storycombatcmds_hit_sprite_box";

        //作弊
        public const string CHEAT_FINISH = "storycombatcmds_cheat_finish";

        //背景闪光
        public const string FLASH_WHITE_STATE = "storycombatcmds_flash_white_state";
        
        public const string RESET_LAST_TERM_INDEX = "storycombatcmds_reset_last_term_index";
        
        public const string SHOW_FINISH_CONTENT = "storycombatcmds_show_finish_content";
    }
}
