/*
 * Lists the training mini-games, each tagged through DescriptionAttribute with its play type and a
 * game name, joined by a hyphen. Values follow declaration order, so ScarecrowHit is 0 and
 * ClimbTree is 22. Games of one play type are scattered, as RoastChicken at 12 shows, so a play
 * type cannot be derived from a value range.
 */
using System.ComponentModel;
namespace Hotfix.ChineseCharacter {
    public enum TrainingItemType
    {
        [Description("听音辨字-打稻草人")]
        ScarecrowHit,
        [Description("听音辨字-打靶")]
        Archery,
        [Description("看图识字-踢球")]
        KickTheBall,
        [Description("看图识字-捕鱼")]
        CatchFish,
        [Description("听音组词-过河")]
        RiverCrossing,
        [Description("听音组词-摘水果")]
        PickFruit,
        [Description("组句-拼路")]
        BridgeCrossing,
        [Description("组句-糖葫芦")]
        FruitString,
        [Description("读字-拆礼物")]
        OpenGit,
        [Description("读字-跳舞")]
        Dance,
        [Description("写字-变东西")]
        GenerateThing,
        [Description("写字-打气球")]
        BalloonHit,
        [Description("听音辨字-烤鸡")]
        RoastChicken,
        [Description("写字-开锁")]
        Unlocking,
        [Description("听音组词-跳云朵")]
        JumpCloud,
        [Description("看图识字-点灯笼")]
        LightLantern,
        [Description("组句-修城墙")]
        RepairWall,
        [Description("读字-开城门")]
        OpenDoor,
        [Description("读字-演奏乐器")]
        Zither,
        [Description("听音辨字-捉迷藏")]
        HideSeek,
        [Description("听音组词-敲鼓")]
        PlayDrum,
        [Description("看图识字-挖宝藏")]
        DigTreasures,
        [Description("写字-登神树")]
        ClimbTree
    }
}
