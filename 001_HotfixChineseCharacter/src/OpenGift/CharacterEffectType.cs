/*
 * Three effect kinds; 无 is 0, so a zero value picks it.
 */
namespace Hotfix.ChineseCharacter.OpenGift
{
    public enum CharacterEffectType
    {
        无,
        叠字,
        少位移字
    }
}
