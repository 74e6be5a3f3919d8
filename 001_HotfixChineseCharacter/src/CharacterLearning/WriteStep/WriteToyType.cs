/*
 * Five toy kinds valued 0 to 4, so the default value is Bear.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
   

    public enum WriteToyType 
    {
        Bear,
        Jean,
        Robot,
        PoliceCar,
        AirPlane,
    }
}
