/*
 * Command keys to begin an instance, show or hide the option bar, and register or unregister
 * option buttons; the register and unregister keys are paired by name but differ in value.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532
{
    public static class Z_0x7532Cmds
    {
        public const string BEGIN_INSTANCE          = "z_0x7532cmds_begin_instance";
        
        public const string SHOW_OPTION_BAR         = "z_0x7532cmds_show_option_bar";
        public const string HIDE_OPTION_BAR         = "z_0x7532cmds_hide_option_bar";
        public const string REGISTER_OPTION_BUTTON  = "z_0x7532cmds_register_option_button";
        public const string UNREGISTER_OPTION_BUTTON  = "z_0x7532cmds_unregister_option_button";
    }
}
