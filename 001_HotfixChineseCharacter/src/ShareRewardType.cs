/*
 * Share reward kinds; 优惠券, not 无, is the zero default.
 */
namespace Hotfix.ChineseCharacter
{
    public enum ShareRewardType
    {
        优惠券,
        vip天数,
        奖励金,
        无,
        奖励获取不到,
    }
}
