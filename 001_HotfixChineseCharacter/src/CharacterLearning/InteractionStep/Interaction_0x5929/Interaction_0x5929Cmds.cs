/*
 * Fly colours, where Null = 0 comes before the colours at 1 to 3, plus one elf-bamboo trigger
 * command key.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5929
{
    public enum FlyColorType
    {
        Null = 0,
        Purple = 1,
        Pink = 2,
        Orange = 3,
    }
    
    public static class Interaction_0x5929Cmds
    {
        public const string  ELF_TRIGGER_BAMBOO   = "interaction_0x5929cmds_elf_trigger_bamboo";
    }
}
