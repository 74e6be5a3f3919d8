/*
 * Lists twelve training games; the trailing comments give each value, from 射击 at 0 to 海底抓鱼 at 11.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 训练类型
    /// </summary>
    public enum RoomStageTrainType
    {
        射击,//0
        找食物,//1
        烤串,//2
        打地精,//3
        钓鱼,//4
        极速飞车,//5
        冰淇淋机,//6
        救小滴答,//7
        跳沙地,//8
        爬梯踩怪,//9
        躲避小熊,//10
        海底抓鱼,//11
    }
}
