/*
 * Lists fifteen settings items, from 学习速度 at 0 to 护眼模式 at 14.
 */
namespace Hotfix.ChineseCharacter
{
    public enum SetItemType
    {
        学习速度,//0
        学习跳过,
        学习环节,
        跟读评测,
        写字设置,
        课外拓展,
        使用时长,
        夜间休息,
        背景音乐,
        流量保护,
        汉字动画,
        跳字设置,
        家长验证,
        精灵岛,
        护眼模式
    }
}
