/*
 * Plain value structs for one level's setup, where LevelData holds an EnemyData and a SoldierData
 * inline rather than as references.
 */
namespace Hotfix.ChineseCharacter.FinalFight
{
    /// <summary> 敌人数据结构</summary>
    public struct EnemyData
    {
        public int heartNum;
        public float moveSpeed;
        /// <summary>
        /// An array is a reference, so copies of an EnemyData share this array, and it stays null
        /// until assigned.
        /// </summary>
        public int[] heartStateArr;
    }

    /// <summary> 小兵数据结构</summary>
    public struct SoldierData
    {
        public int heartNum;
        public float attackInterval;
    }

    /// <summary> 关卡数据结构</summary>
    public struct LevelData
    {
        public int sceneNum;
        public int sceneBackGroundNum;
        public string bossName;
        public EnemyData enemyData;
        public SoldierData soldierData;
        public int levelNum;
    }

}
