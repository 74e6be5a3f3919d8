/*
 * Three prop kinds: Rock = 0, GoodThing = 1, ZongZi = 2.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x821f
{
    public enum PropType
    {
        Rock=0,
        GoodThing=1,
        ZongZi=2,
    }
}
