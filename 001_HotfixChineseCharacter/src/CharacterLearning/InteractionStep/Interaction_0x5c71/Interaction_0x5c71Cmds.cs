/*
 * Command keys that initialise, update and hide a blood bar; as const strings, their values
 * compile into every caller.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c71
{
    public static class Interaction_0x5c71Cmds
    {
        public const string INIT_BLOOD_BAR   = "interaction_0x5c71cmds_init_blood_bar";
        public const string HIDE_BLOOD_BAR   = "interaction_0x5c71cmds_hide_blood_bar";
        public const string UPDATE_BLOOD_BAR = "interaction_0x5c71cmds_update_blood_bar";
    }   
   
}
