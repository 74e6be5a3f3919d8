/*
 * None is zero; the rest run from weekly to quarterly tests.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 阶段闯关的时间周期
    /// </summary>
    public enum RoomStageTimeType
    {
        None,
        一周一测,
        两周一测,
        一月一测,
        三月一测,
    }
}
