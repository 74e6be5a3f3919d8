/*
 * Component holding objects that are disposed, in add order, when it is disposed; afterwards
 * AddObject disposes the object at once and RemoveObject does nothing.
 */
using System.Collections.Generic;

namespace ILRuntime.Redstone
{
    public class SObjectDieTogether : SComp
    {
        readonly List<SObject> _list = new List<SObject>();

        bool _disposed;

        public void AddObject(SObject so)
        {
            if (_disposed)
            {
                so.Dispose();
                return;
            }

            _list.Add(so);
        }

        public void RemoveObject(SObject so)
        {
            if (_disposed)
                return;
            _list.Remove(so);
        }

        /// <summary>
        /// _disposed stops the list from being disposed twice.
        /// </summary>
        protected override void OnDispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            for (var i = 0; i < _list.Count; i++)
            {
                _list[i].Dispose();
            }

            _list.Clear();
        }
    }
}
