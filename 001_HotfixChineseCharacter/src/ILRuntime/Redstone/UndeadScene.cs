/*
 * Scene kept as a single instance: Awake throws if another is already registered, creates a
 * "Disposer" entity carrying an SObjectDieTogether exposed as FinalCleanup, and clears _autoReady
 * so Assemble does not call Ready. OnDispose releases the singleton slot.
 */
using System;

namespace ILRuntime.Redstone
{
    /// <summary>
    ///     <para>
    ///         用于需要跨热更重启存活的场景
    ///         注意事项：
    ///         1、该场景不允许执行创建动作
    ///         2、该场景会作为移除前最后一个清理动作
    ///     </para>
    /// </summary>
    public class UndeadScene : SScene
    {
        static UndeadScene _singleton;

        public SObjectDieTogether FinalCleanup;

        protected override void Awake()
        {
            if (_singleton == null)
            {
                _singleton = this;
            }
            else
            {
                throw new InvalidOperationException("热更程序中不允许存在多个UndeadScene!");
            }

            var e = AddEntity("Disposer");
            _autoReady = false;
            FinalCleanup = e.AddComp<SObjectDieTogether>();
        }

        protected override void OnDispose()
        {
            _singleton = null;
        }
    }
}
