/*
 * A plain data row that pairs an obstacle type with a base spawn probability and a divide number.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public class MapObatacleRuleItem
    {
        public ObstacleForSkiType type;//物体类型
        public float baseNumber;//基础生成概率
        public int divideNumber;//分割物
    }
}
