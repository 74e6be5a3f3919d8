/*
 * Holds the notice name that asks the window mediator for its ZhengUIControl.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6b63
{
    public class Z_0x6b63Cmds
    {
        public const string SET_UICAONTROL = "z_0x6b63cmds_set_uicaontrol";
    }
}
