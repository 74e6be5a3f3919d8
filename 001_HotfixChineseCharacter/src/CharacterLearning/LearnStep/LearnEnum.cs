/*
 * Option background shapes, card kinds and card animations, each implicitly numbered from 0 in
 * declaration order.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{

    public enum OptionBgType
    {
        云朵形,
        圆形,
        屋顶形,
        方形,
        
    }


    public enum CardType
    {
        图片卡,
        字卡,
        组词卡,
        句子卡,
    }
    
    public enum CardAnimationType
    {
        皮球,
        飞机,
        瓢虫,
    }
}
