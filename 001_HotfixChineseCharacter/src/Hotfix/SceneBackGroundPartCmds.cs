/*
 * Command names for the scene background part: setting it up, lowering a turtle shell, and showing
 * or hiding a position effect.
 */
namespace Hotfix {
    public static class SceneBackGroundPartCmds {

        public const string SCENE_BACK_GROUND_PART = "scenebackgroundpartcmds_scene_back_ground_part";

        public const string INIT_SCENE_BACK_GROUND = "scenebackgroundpartcmds_init_scene_back_ground";

        public const string DOWN_TURTLE_SHELL = "scenebackgroundpartcmds_down_turtle_shell";

        public const string SHOW_POS_EFFECT = "scenebackgroundpartcmds_show_pos_effect";

        //无时间限制
        public const string SHOW_POS_EFFECT_WITHOUT_TIME_LIMIT = "scenebackgroundpartcmds_show_pos_effect_without_time_limit";

        /// <summary>
        /// Pairs with SHOW_POS_EFFECT_WITHOUT_TIME_LIMIT; because that show has no time limit, this
        /// hide is the command that ends it.
        /// </summary>
        public const string HIDE_POS_EFFECT_WITHOUT_TIME_LIMIT = "scenebackgroundpartcmds_hide_pos_effect_without_time_limit";
        
    }
}
