/*
 * Holds a sprite count limit and name fragments that drag handling matches against raycast-hit
 * object names.
 */
namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandConstName
    {
        public const int MAX_MAP_SPRITE_COUNT = 8;
        //存在时就可以拖动精灵进行自动进入
        public const string SPRITEBUILDINGAREA = "点击检测";
        public const string SPRITEHOLIDAYAREA = "节日点击管理";
        public const string SPRITEWALKAREA = "精灵岛行走区";
    }
}
