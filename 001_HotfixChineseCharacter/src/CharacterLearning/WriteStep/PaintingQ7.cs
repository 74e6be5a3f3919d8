/*
 * Three separate four-member sets of painting items, each valued 0 to 3, so an int alone can't
 * tell which set it came from.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{

    public enum PaintingFixedItemType1
    {
        彩虹热气球,
        冰淇淋,
        大风车,
        星星
    }

    public enum PaintingFixedItemType2
    {
        小狐狸荡秋千,
        恐龙生日趴,
        海洋小世界,
        小猪吹泡泡,

    }

    public enum PaintingFixedItemType3
    {
        猫咪下午茶,
        动物音乐会,
        鸭鸭一家,
        滑雪兔兔
    }
}
