/*
 * Defines seven shelter kinds, 草丛 being zero, and three kinds of people.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    public enum ShelterType
    {
        草丛,//0
        雕像,
        椅子,
        蘑菇,
        滑滑梯,
        轮胎,
        大树
    }
    public enum PeopleType
    {
        Boy,
        Girl,
        Adult
    }
}
