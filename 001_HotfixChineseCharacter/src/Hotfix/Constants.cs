namespace Hotfix
{
    /// <summary>
    /// 车辆世界使用的常量
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// 复杂数据(ComplexData)中的曲线名，枚举名即曲线名
        /// </summary>
        public enum CurveName
        {
            PathCurve,
        }
    }
}
