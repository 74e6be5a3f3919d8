/*
 * Orders the study steps, from 动画 at 0 to 下一个 at 6.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 学习的步骤
    /// </summary>
    public enum StudyStep
    {
        动画,//0
        词1,
        词2,
        句子,
        写字按钮,
        练习,
        下一个
    }
}
