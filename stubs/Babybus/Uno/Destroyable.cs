// Stand-in for the platform's destroyable handles: an object that says when its owner is gone.
using System.Collections.Generic;
using ILRuntime.Redstone;

namespace Babybus.Uno
{
    public interface IDestroyable
    {
        bool Destroyed { get; }
    }

    /// <summary>Makes destroyables that follow a hot-fix object; disposing the pool ends them all.</summary>
    public sealed class ManagedDestroyablePool : System.IDisposable
    {
        readonly List<Handle> _handles = new List<Handle>();

        public IDestroyable CreateDestoryable(ISObject owner)
        {
            _handles.RemoveAll(h => h.Destroyed);
            var handle = new Handle(owner);
            _handles.Add(handle);
            return handle;
        }

        public void Dispose()
        {
            foreach (var handle in _handles)
            {
                handle.Released = true;
            }
            _handles.Clear();
        }

        sealed class Handle : IDestroyable
        {
            readonly ISObject _owner;

            public Handle(ISObject owner)
            {
                _owner = owner;
            }

            public bool Released { get; set; }

            public bool Destroyed => Released || _owner == null || _owner.Destroyed;
        }
    }
}
