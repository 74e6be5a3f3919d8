/*
 * Enumerates character effect kinds, with 无 as value zero.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public enum CharacterEffectType
    {
        无,
        叠字,
        少位移字
    }
}
