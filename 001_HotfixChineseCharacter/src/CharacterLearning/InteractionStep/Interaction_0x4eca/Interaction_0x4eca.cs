
/*
 * Declares Del_StartSupplication, a delegate taking no arguments and returning nothing.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eca
{
    public delegate void Del_StartSupplication();
}
