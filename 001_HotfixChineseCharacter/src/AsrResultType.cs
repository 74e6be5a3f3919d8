/*
 * Speech-recognition verdicts with fixed values, each tagged with a Description attribute text.
 */
using System.ComponentModel;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 语音识别结果
    /// </summary>
    public enum AsrResultType
    {
        [Description("判定正确")]
        识别正确 = 0,
        [Description("判定错误")]
        识别错误 = 1,
    }
}
