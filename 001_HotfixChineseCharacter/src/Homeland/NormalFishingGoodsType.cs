namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 普通钓鱼钓上来的物品. Saved in HParkFishingGoodsData; decoration members are also parsed from
    /// object names ("Decoration_" + two name parts), so their spelling follows the prefabs. The
    /// guide boards and the flower pots each stay contiguous: HomelandProxy filters saved goods by
    /// those ranges.
    /// </summary>
    public enum NormalFishingGoodsType
    {
        Fish,
        Card,
        Fruit,
        Rubbish_1,
        Rubbish_2,
        Rubbish_3,
        Decoration_FlowerPot_1,
        Decoration_FlowerPot_2,
        Decoration_FlowerPot_3,
        Decoration_GuideBoard_1,
        Decoration_GuideBoard_2,
        Decoration_GuideBoard_3,
        Decoration_BrownRoad_Right,
        Decoration_YellowRoad_Left,
        Decoration_YellowRoad_Right,
        Decoration_Flowerpot_Left,
        Decoration_Flowerpot_Middle,
        Decoration_Flowerpot_Right,
    }
}
