/*
 * Holds one static task runner, named after the simple name of the assembly containing
 * TaskController and created by the static constructor on first use of the class. Dispose calls
 * AsyncVoidMethodBuilder.Dispose, then marks the runner disposed.
 */
using System.Runtime.CompilerServices;
using Talmenix.TaskUtils;

namespace Hotfix
{
    /// <summary>
    /// 热更新类中注册的任务调度管理
    /// </summary>
    public static class TaskController
    {
        /// <summary>
        /// 全局任务执行者
        /// </summary>
        public static TaskRunnerController TaskRunner { get; }

        /// <summary>
        /// 静态构造参数，进行初始化
        /// </summary>
        static TaskController()
        {
            TaskRunner = new TaskRunnerController(typeof(TaskController).Assembly.GetName().Name);
        }

        /// <summary>
        /// 释放任务线程相关资源
        /// </summary>
        public static void Dispose()
        {
            AsyncVoidMethodBuilder.Dispose();
            TaskRunner.SetDisposed();
        }
    }
}
