/*
 * Animation states valued 0 to 10, and the digits in names aren't values: Happy1 is 5 and Eat1 is
 * 8.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public enum SpriteAnimType
    {
        FlyIdle,
        Speak,
        Fly,
        EatShow,
        Hungry,
        Happy1,
        Happy2,
        Eat,
        Eat1,
        Eat2,
        WriteFeedBack,
    }
}
