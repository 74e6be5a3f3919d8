/*
 * Command keys for the game's init, enter and finish, lighting stones, gem tips, the think box,
 * the end display and selecting a gem stone to move, followed by the gem colours. The keys are
 * const strings, so their values compile into every caller.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77f3
{
    public static class Interaction_0x77f3Cmds
    {
        public const string FINISH_GAME = "interaction_0x77f3cmds_finish_game";
        public const string INIT_GAME   = "interaction_0x77f3cmds_init_game";
        public const string ENTER_GAME = "interaction_0x77f3cmds_enter_game";
        public const string LIGHT_STONE = "interaction_0x77f3cmds_light_stone";

        public const string HIDE_GEM_TIP = "interaction_0x77f3cmds_hide_gem_tip";
        public const string INVOKE_GEM_TIP = "interaction_0x77f3cmds_invoke_gem_tip";
        
        public const string THINK_BOX_SCALE = "interaction_0x77f3cmds_think_box_scale";
        public const string SHOW_THINK_OBJ = "interaction_0x77f3cmds_show_think_obj";
        public const string SET_END_SHOW = "interaction_0x77f3cmds_set_end_show";
        public const string HIDE_SHOW = "interaction_0x77f3cmds_hide_show";
        public const string SELECT_GEM_STONE_TO_MOVE = "interaction_0x77f3cmds_select_gem_stone_to_move";
    }

    public enum GemType
    {
        Red =0,
        Purple =1,
        Yellow =2,
        /// <summary>
        /// Null = 3 sits after the three gem colours, which keep 0 to 2.
        /// </summary>
        Null =3,
    }
}
