/*
 * Same grades as the CharacterLearning enum of this name, with Null at zero.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 语音测评的结果类型
    /// </summary>
    public enum VoiceEvaluateResult
    {
        Null,//0

        优,
        良,
        中,
        差,
    }
}
