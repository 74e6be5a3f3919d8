/*
 * Command names for the unit exam: setting up, showing and hiding the answer panel, the combos
 * panel, game scene setup, preparing to answer, showing and hiding the fight UI, soldier and enemy
 * attack, hit and death, game over, restart, and returning to the map.
 */
namespace Hotfix {
    public static class UnitExamCmds {

        public const string SHOW_ANSWER_PANEL = "unitexamcmds_show_answer_panel";
        
        public const string INIT_ANSWER_PANEL = "unitexamcmds_init_answer_panel";

        public const string HIDE_ANSWER_PANEL = "unitexamcmds_hide_answer_panel";

        public const string SHOW_COMBOS_PANEL = "unitexamcmds_show_combos_panel";

        public const string INIT_GAME_SCENE = "unitexamcmds_init_game_scene";

        public const string PREPARING_TO_ANSWER = "unitexamcmds_preparing_to_answer";

        public const string FIGHT_SHOW_UI = "unitexamcmds_fight_show_ui";

        public const string FIGHT_HIDE_UI = "unitexamcmds_fight_hide_ui";

        /// <summary>
        /// Soldier and enemy each have an attack, a hit and a die command, and all six strings are
        /// distinct.
        /// </summary>
        public const string SOLDIER_HIT = "unitexamcmds_soldier_hit";

        public const string SOLDIER_ATTACK = "unitexamcmds_soldier_attack";

        public const string ENEMY_ATTACK = "unitexamcmds_enemy_attack";

        public const string ENEMY_HIT = "unitexamcmds_enemy_hit";

        public const string SOLDIER_DIE = "unitexamcmds_soldier_die";

        public const string ENEMY_DIE = "unitexamcmds_enemy_die";

        /// <summary>
        /// Game over, restart and back-to-map are three separate commands.
        /// </summary>
        public const string UNIT_EXAM_GAME_OVER = "unitexamcmds_unit_exam_game_over";


        public const string GAME_RESTART = "unitexamcmds_game_restart";

        public const string BACK_MAP = "unitexamcmds_back_map";
    }
}
