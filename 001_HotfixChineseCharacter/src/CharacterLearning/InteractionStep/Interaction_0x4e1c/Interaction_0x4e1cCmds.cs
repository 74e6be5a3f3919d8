/*
 * Holds the single message key that asks the interaction to show its compass.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1c
{
    public static class Interaction_0x4e1cCmds 
    {
        /// <summary>
        /// 显示指南针
        /// </summary>
        public const string SHOW_COMPASS = "interaction_0x4e1ccmds_show_compass";
    }
}
