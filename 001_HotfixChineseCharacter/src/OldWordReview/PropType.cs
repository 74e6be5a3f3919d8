/*
 * Four prop kinds valued 0 to 3, so default(PropType) is 红辣椒.
 */
namespace Hotfix.ChineseCharacter.OldWordReview
{
    public enum PropType
    {
        红辣椒,
        绿辣椒,
        闪电,
        锤子,
    }
}
