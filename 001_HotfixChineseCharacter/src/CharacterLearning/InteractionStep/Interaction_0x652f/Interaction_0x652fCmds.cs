/*
 * Command keys for entering to put candy and for the guide gesture, each with a unique value.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x652f
{
    public static class Interaction_0x652fCmds
    {
        public const string ENTER_TO_PUT_CANDY = "interaction_0x652fcmds_enter_to_put_candy";
        public const string GUIDE_GESTURE = "interaction_0x652fcmds_guide_gesture";
    }
}
