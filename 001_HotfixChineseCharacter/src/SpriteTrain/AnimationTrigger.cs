/*
 * Animation triggers as an enum with explicit values running without gaps from Idle = 0 to Walk1 =
 * 16, so the next free number is 17.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// 动画参数 type = trigger
    /// </summary>
    public enum AnimationTrigger
    {
        Idle = 0,
        Walk = 1,
        Run = 2,
        Despair = 3,
        Happy2 = 4,
        Faint = 5,
        Eat = 6,
        Gush = 7,
        Magic = 8,
        Dance1 = 9,
        Dance2 = 10,
        Dance3 = 11,
        Jump = 12,
        JumpOver = 13,
        PlayBall = 14,
        FlyOver = 15,
        Walk1 = 16,
    }
}
