/*
 * Routes into a story checkpoint, valued 0 to 3 in order.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 进入剧情关卡的方式
    /// </summary>
    public enum EnterStoryCheckpointMethod
    {
        课外拓展 = 0,
        汉字复习,
        随堂练习,
        识字表,
    }
}
