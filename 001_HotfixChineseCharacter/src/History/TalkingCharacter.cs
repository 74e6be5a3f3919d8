/*
 * 多宝 is 0 in TalkingCharacter but 1 in TalkingCharacterCount, whose 0 is 多宝小滴答.
 */
namespace Hotfix.ChineseCharacter.History
{
    public enum TalkingCharacter
    {
        多宝,
        小滴答,
    }

    public enum TalkingCharacterCount
    {
        多宝小滴答,
        多宝,
        小滴答,
    }
}
