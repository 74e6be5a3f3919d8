/*
 * Grades a voice evaluation from 优 down to 差, with Null at zero.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public enum VoiceEvaluateResult 
    {
        Null,
        优,
        良,
        中,
        差
    }
}
