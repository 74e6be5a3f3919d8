namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 碰碰车地图类型
    /// </summary>
    public enum LearnStepBumperCarType
    {
        /// <summary>
        /// The default member: LearnStepProxy starts its cheat type here, and only another member
        /// counts as a chosen cheat.
        /// </summary>
        Star,
        None,
        甜品,
        草地,
        冰面,
    }
}
