/*
 * Bridge styles and bridge positions; in BridgeType, 中 is 2 because it comes after 左 and 右.
 */
namespace Hotfix.ChineseCharacter.OpenGift
{
    public enum BridgeTypes
    {
        WoodBridge,
        FlowerBridge,
        PianoBridge,
        DessertBridge
    }

    public enum BridgeType
    {
        左, 右, 中
    }
}
