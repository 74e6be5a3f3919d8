/*
 * Animal kinds with None = 5 after the five animals, plus paired command keys that show and hide a
 * think box.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6765
{
    //动物类型
    public enum LaiAnimalType
    {
        Cat=0,
        Dog=1,
        Sheep=2,
        Monkey=3,
        Rabbit=4,
        None=5
    }
    public static class Interaction_0x6765Cmds
    {
        public const string SHOW_THINK_BOX = "interaction_0x6765cmds_show_think_box";
        public const string HIDE_THINK_BOX = "interaction_0x6765cmds_hide_think_box";
    }
}
