// Stand-in for the engine's MonoBehaviour: its messages and coroutines run on EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        bool _awoken;
        bool _enabledCalled;
        internal bool Started;

        internal bool IsRunning => !Destroyed && _awoken && enabled && gameObject != null && gameObject.activeInHierarchy;

        internal void ResetLifeCycle()
        {
            _awoken = false;
            _enabledCalled = false;
            Started = false;
        }

        /// <summary>Awake once, then OnEnable when the behaviour is enabled.</summary>
        internal void Wake()
        {
            if (!_awoken)
            {
                _awoken = true;
                Send("Awake");
            }
            if (enabled && !_enabledCalled && !Destroyed)
            {
                _enabledCalled = true;
                Send("OnEnable");
            }
        }

        /// <summary>OnDisable. When the object is deactivated (not when the behaviour is only disabled) its coroutines stop too.</summary>
        internal void Sleep(bool deactivated)
        {
            if (_enabledCalled)
            {
                _enabledCalled = false;
                Send("OnDisable");
            }
            if (deactivated)
            {
                StopAllCoroutines();
            }
        }

        internal void CallStart()
        {
            if (Started)
            {
                return;
            }
            Started = true;
            var result = Send("Start");
            if (result is IEnumerator routine)
            {
                StartCoroutine(routine);
            }
        }

        internal void CallUpdate() => Send("Update");
        internal void CallLateUpdate() => Send("LateUpdate");
        internal void CallFixedUpdate() => Send("FixedUpdate");

        internal void CallDestroy()
        {
            if (_awoken)
            {
                Send("OnDestroy");
            }
            StopAllCoroutines();
        }

        object Send(string message)
        {
            var method = Find(GetType(), message);
            object result = null;
            if (method != null)
            {
                EngineLoop.Safe(() => result = method.Invoke(this, null));
            }
            return result;
        }

        static MethodInfo Find(Type type, string message)
        {
            if (_messages.TryGetValue((type, message), out var found))
            {
                return found;
            }
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null)
                {
                    break;
                }
            }
            _messages[(type, message)] = found;
            return found;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A null routine gives null in this stub; Unity throws a NullReferenceException.
            if (routine == null)
            {
                return null;
            }
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            // A name with no matching method throws a NullReferenceException on the next line in
            // this stub; Unity logs that the coroutine couldn't be started instead.
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine) => Coroutine.Stop(this, c => c == routine);

        public void StopCoroutine(IEnumerator routine) => Coroutine.Stop(this, c => c.Routine == routine);

        public void StopAllCoroutines() => Coroutine.Stop(this, c => true);

        public static void print(object message) => Debug.Log(message);
    }
}
