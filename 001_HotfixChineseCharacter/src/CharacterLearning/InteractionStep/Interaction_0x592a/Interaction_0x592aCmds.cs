/*
 * TaiMushRoomType shares TaiType's colour values 0 to 3 and adds Big = 4.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592a
{
    public enum TaiMushRoomType
    {
        Blue   = 0,
        Yellow = 1,
        Green  = 2,
        Purple = 3,
        Big = 4,
    }

    public enum TaiType
    {
        Blue   = 0,
        Yellow = 1,
        Green  = 2,
        Purple = 3,
    }
}
