/*
 * Groups several small enums for camera drag phases, park buildings, cake and candy difficulty,
 * candy balls, main-land buildings and decoration plots.
 */
namespace Hotfix.ChineseCharacter
{
    public enum CameraState
    {
        BeginDrag = 0,
        Drag = 1,
        EndDrag = 2
    }

    public enum BuildingType
    {
        公园_蛋糕店 = 0,
        公园_放屁花 = 1,
        公园_蜜蜂门,

        公园_普通钓鱼,

        公园_风筝机,

        //烧烤
        公园_烧烤区,
        //石头花
        公园_石头花,
        
    }

    public enum HlCakeLevelType
    {
        简单 = 0,
        中等 = 1,
        困难 = 2,
    }

    /// <summary>
    /// Unlike the cake levels, 0 here is an initial state and difficulty starts at 1.
    /// </summary>
    public enum HlCandyLollipopLevelType
    {
        初始状态 = 0,
        简单 = 1,
        中等 = 2,
        困难=3,
    }

    public enum HlCandyBallType
    {
        球1 = 0,
        球2 = 1,
        球3 = 2,
        球4 = 3,
        球5 = 4,
    }

    public enum HlBuildingType
    {
        餐厅 = 0,
        浴室 = 1,
        照相馆 = 2,
        厕所 = 3,
        公园 = 4,
        超市 = 5,
        精灵之家 = 6,
        挑战塔 = 7,
        主题 = 8,
        /// <summary>
        /// End of the main-land buildings (餐厅 up to 主题); None lies before them.
        /// </summary>
        Max = 9,
        /// <summary>
        /// Sits below 0, so it never matches a main-land building.
        /// </summary>
        None = -1,
        /// <summary>
        /// Jumps to 20, so these entries sit outside the 0 to 9 range closed by Max.
        /// </summary>
        蛋糕店 = 20,
        糖果屋 = 21,
        节日入口 = 22,
	}
    public enum HlDecorateAreaType
    {
        地块一 = 0,
        地块二 = 1,
        地块三 = 2,
        地块四 = 3,
    }
}
