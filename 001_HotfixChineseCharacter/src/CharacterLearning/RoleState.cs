/*
 * Lists the movement states of a role: idle, walk, catch, run.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public enum RoleState
    {
        Idle,
        Walk,
        Catch,
        Run
    }
}
