// Stand-in for ILRuntime.Redstone's disposable-object contract: ISObject and the plain SObjectInternal.
using System;
using UnityEngine;

namespace ILRuntime.Redstone
{
    /// <summary>An object whose life the Redstone runtime tracks; timers and coroutines of a destroyed owner stop.</summary>
    public interface ISObject : IDisposable
    {
        bool Destroyed { get; }
    }

    /// <summary>A bare owner object; disposing it once marks it destroyed.</summary>
    public class SObjectInternal : ISObject
    {
        public bool Destroyed { get; private set; }

        public void Dispose()
        {
            if (Destroyed)
            {
                return;
            }
            Destroyed = true;
            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }
    }

    public static class SObjectExtensionsInternal
    {
        /// <summary>True for a destroyed ISObject, IDestroyable or engine object; any other object counts as alive.</summary>
        public static bool CheckObjectDestroyed(this object obj)
        {
            switch (obj)
            {
                case null:
                    return true;
                case ISObject so:
                    return so.Destroyed;
                case Babybus.Uno.IDestroyable d:
                    return d.Destroyed;
                case UnityEngine.Object uo:
                    return !uo;
                default:
                    return false;
            }
        }
    }
}
