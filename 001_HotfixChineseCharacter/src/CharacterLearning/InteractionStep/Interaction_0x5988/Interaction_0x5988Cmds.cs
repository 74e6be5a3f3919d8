/*
 * Command keys to select one item, show a UI part and activate parts; each string is unique within
 * this class.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5988
{
    public static class Interaction_0x5988Cmds
    {
        public const string SELECT_ONE = "interaction_0x5988cmds_select_one";
        public const string SHOW_U_I_PART = "interaction_0x5988cmds_show_u_i_part";
        public const string ACTIVE_PARTS = "interaction_0x5988cmds_active_parts";
    }
}
