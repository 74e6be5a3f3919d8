using Babybus;
using UnityEngine;
namespace Hotfix
{
    /// <summary>
    /// DIYAssemblyProxy 数据
    /// </summary>
    public class DIYAssemblyProxy : BaseProxy
    {
        /// <summary>
        /// Kind of part being assembled; None is -1 so that 0 and 1 can stand for a real part type.
        /// </summary>
        public enum AssemblyItemType
        {
            /// <summary>
            /// 无
            /// </summary>
            None = -1,
            /// <summary>
            /// 车壳
            /// </summary>
            车壳 = 0,
            /// <summary>
            /// 轮子
            /// </summary>
            轮子 = 1,
        }

        public const string NAME = "DIYAssemblyProxy";

        /// <summary>
        /// 是否第一次一个手指旋转
        /// </summary>
        public bool isOneFinger;

        /// <summary>
        /// 构造Proxy
        /// </summary>
        public DIYAssemblyProxy() : base(NAME)
        {
            
        }

        /// <summary>
        /// 注册时
        /// </summary>
        protected override void OnRegistered()
        {

        }


        /// <summary>
        /// 移除时
        /// </summary>
        protected override void OnRemoved()
        {

        }
    }
}
