/*
 * States of the boss attack build-up, valued 0 to 2 in order.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Boss进攻累积量
    /// </summary>
    public enum BossAttackType
    {
        无,
        主动防御,
        boss进攻
    }
    
}
