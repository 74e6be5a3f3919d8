/*
 * One command key that signals a change to the moon panel's shown state.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public static class Interaction_0x6708Cmds
    {
        public const string CHANGE_MOON_PANEL_SHOWED   = "interaction_0x6708cmds_change_moon_panel_showed";
    }
}
