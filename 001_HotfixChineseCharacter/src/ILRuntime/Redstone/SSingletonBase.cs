#nullable enable

using XPI;

namespace ILRuntime.Redstone
{
    /// <summary>
    /// 抽象意义上的单例类，
    /// 继承后在逻辑脚本中通过类命访问单例对象，
    /// 方便资源释放：切换单例对象所属区域/实体/场景、释放
    /// </summary>
    public abstract class SSingletonBase : SObject
    {
        /// <summary>
        /// 是否允许new单例类，false则禁止new
        /// 静态类/单例类构造时会构造此类的对象
        /// </summary>
        protected static bool _ctorEnable = false;

        protected SSingletonBase()
        {
        }
    }
}
