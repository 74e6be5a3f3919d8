/*
 * Positions 0 to 13 line up with WritingInteractionType members, so 画图 and Painting are both 8.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary> 练字步骤枚举 </summary>
    public enum WritingInteractionDescription
    {
        做蛋糕,
        钓鱼,
        吃东西,
        开礼物,
        组装玩具,
        喝果汁,
        拼玩具,
        开箱子,
        画图,
        刺绣,
        挖沙寻宝,
        魔法药水,
        冰淇淋,
        逛超市,
    }

}
