/*
 * Holds a building type and the id of the item stored there; no logic.
 */
namespace Hotfix.ChineseCharacter
{
    public class BuildingMissionData
    {
        //建筑类型
        public HlBuildingType buildingType;
        
        //建筑存放目标道具id
        public string spriteId;

        public BuildingMissionData()
        {
        }
    }
}
