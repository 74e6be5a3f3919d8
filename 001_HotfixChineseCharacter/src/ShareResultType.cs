/*
 * Share outcome: 成功 is zero, and the rest are failure reasons.
 */
namespace Hotfix.ChineseCharacter
{
    public enum ShareResultType
    {
        成功,
        失败网络,
        失败已领取,
        失败其他
    }
}
