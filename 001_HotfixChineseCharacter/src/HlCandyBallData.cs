using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Holds table-driven tuning for one candy ball; the values are read from a table and not
    /// computed here.
    /// </summary>
    public class HlCandyBallData
    {
        /// <summary> 这是糖果球 </summary>
        public HlCandyBallType type;

        /// <summary>
        /// 表格数据
        /// 行走时，碰撞到道具的距离，小于这个距离就把碗撞飞
        /// </summary>
        public float crushDistance;

        /// <summary>
        /// 表格数据
        /// 撞飞碗后掉落碗内糖果的数量
        /// </summary>
        public int fallOutCandyCount;

        /// <summary>
        /// 表格数据
        /// 行走速度
        /// </summary>
        public float maxSpeed;

        /// <summary>
        /// 表格数据
        /// 行走从静止到速度满的时长
        /// </summary>
        public float acceleration;

        /// <summary>
        /// 表格数据
        /// 行走时长 AB不同也不造
        /// </summary>
        public float moveDuration;

        /// <summary>
        /// 表格数据
        /// 停留时长
        /// </summary>
        public float idleDuration;
    }
}
