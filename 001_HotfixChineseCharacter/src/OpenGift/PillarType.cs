/*
 * Seven kinds valued 0 to 6, so default(PillarType) is 火车.
 */
namespace Hotfix.ChineseCharacter.OpenGift
{
    /// <summary> 拼图类型 </summary>
    public enum PillarType
    {
        火车,
        桥,
        飞行球,
        滑冰,
        冲浪,
        机械手,
        绳子,
    }
}
