/*
 * Tracks a page item's show cycle: hidden, showing, shown, hiding.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 用于讲义面板显示
    /// </summary>
    public enum PageItemState
    {
        隐藏,//0
        播放显示,
        显示,
        播放隐藏
    }
}
