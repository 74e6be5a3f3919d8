/*
 * Material sizes S and L, matchable ingredients, P_001 prefab identifiers and book page names, all
 * implicitly numbered from 0.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    /// <summary>
    /// 复制素材大小
    /// </summary>
    public  enum MaterialSizeType
    {
        S,
        L,
    }
    public enum MatchMaterialGameItemType
    {
        牛奶,

        面粉,

        鸡蛋
    }
    /// <summary>
    /// Values follow declaration order, Timeline_02_01 = 0 through Timeline_09_02 = 13, so an
    /// inserted member shifts every later one.
    /// </summary>
    public enum P001PrefabType //会影响prefabs的读取
    { 
        Timeline_02_01, GetCakeMaterialsGame, Timeline_04_01, MatchMaterialGame, Timeline_04_02,Timeline_04_03, 
        Timeline_05_01,DecorationCakeGame ,Timeline_07_01,Timeline_07_02,
        Timeline_08_01, CompareSizeGame,Timeline_08_02,
        Timeline_09_02
    }

    public enum P001BookPageName
    {
        BookPage_1, BookPage_3
    }
}
