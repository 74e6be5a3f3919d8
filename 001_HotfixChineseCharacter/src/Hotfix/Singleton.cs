/*
 * Creates one shared T per closed generic type the first time Instance is called, using
 * double-checked locking. Destroy drops the reference, so the next call builds a new instance.
 */
using XPI;

namespace Hotfix
{
    /// <summary>
    /// 单例模式
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static readonly object _syslock = new object();
        private static T _instance;

        /// <summary>
        /// 单例实例
        /// </summary>
        /// <returns></returns>
        public static T Instance()
        {
            if (_instance == null)
            {
                lock (_syslock)
                {
                    // The second check inside the lock stops two threads that both saw null from
                    // each creating an instance.
                    if (_instance == null)
                    {
                        _instance = new T();
                    }
                }
            }

            return _instance;
        }

        /// <summary>
        /// 销毁单例
        /// </summary>
        public static void Destroy()
        {
            // This is not locked, and it only clears the static reference; nothing is called on
            // the old instance.
            _instance = null;
        }
    }
}
