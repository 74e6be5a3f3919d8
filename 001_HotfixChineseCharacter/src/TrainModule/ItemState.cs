namespace Hotfix.ChineseCharacter.TrainModule
{
    /// <summary>
    /// State of a review tile: Normal can be played, 待下载 still needs its segments, 未解锁 is
    /// locked for non-VIP users. TrItemBaseWidget shows the flower, the download icon or the lock
    /// from it.
    /// </summary>
    public enum ItemState
    {
        Normal,
        待下载,
        未解锁,
    }
}
