/*
 * Names the question machine kinds, with BalloonMachine at 0.
 */
namespace Hotfix.ChineseCharacter
{
    public enum QuestionMachineType
    {
        BalloonMachine = 0,
        KiteMachine,
        Television,
        Bubble,
        WheelBarrow
    }
}
