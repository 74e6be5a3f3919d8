/*
 * Thirteen sprite animation kinds valued 0 to 12, so default(SpriteAnimationType) is 训练_吃东西.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public enum SpriteAnimationType
    {
        训练_吃东西,
        训练_喷东西,
        泡泡糖,
        写字_踢球,
        哨子,
        萤火虫,
        螃蟹,
        小汽车,
        小猪头套,
        鸭子,
        气球,
        骨头,
        娃娃,
    }
}
