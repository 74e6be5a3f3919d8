namespace Hotfix.ChineseCharacter.ParentCenter
{
    /// <summary>
    /// Writing style saved in WriteStyle: 1 follows the stroke arrows, 2 writes freely.
    /// </summary>
    public enum DisplayDrawStrokeChoice
    {
        跟箭头写 = 1,
        自己写 = 2
    }
}
