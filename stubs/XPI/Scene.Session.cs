// Stand-in for the platform's additive scene sessions (XPI.Scene): no scene bundle loads here, so a
// session waits a frame, runs its middlewares at their phase and hands back a handle to dispose.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace XPI
{
    public static partial class Scene
    {
        public enum MiddlewareProcessPhase
        {
            AfterSceneActivated,
        }

        public sealed class ActionMiddleware
        {
            readonly Action _action;

            public ActionMiddleware(Action action, MiddlewareProcessPhase phase)
            {
                _action = action;
                Phase = phase;
            }

            public MiddlewareProcessPhase Phase { get; }

            internal void Process() => _action();
        }

        public sealed class Session
        {
            readonly List<ActionMiddleware> _middlewares = new List<ActionMiddleware>();

            internal Session(string key)
            {
                Key = key;
            }

            public string Key { get; }

            public void AddMiddleware(ActionMiddleware middleware) => _middlewares.Add(middleware);

            /// <summary>Loads the scene beside the current one; the handle unloads it when disposed.</summary>
            public async Task<Res.ISceneRes> BeginAdditive()
            {
                await Frames.Next();
                _sessions.Remove(Key);
                foreach (var m in _middlewares)
                {
                    if (m.Phase == MiddlewareProcessPhase.AfterSceneActivated)
                    {
                        m.Process();
                    }
                }
                return new AdditiveScene(Key);
            }
        }

        sealed class AdditiveScene : Res.ISceneRes
        {
            readonly string _key;

            public AdditiveScene(string key)
            {
                _key = key;
            }

            public void Dispose() => Log.Info("[Scene] additive scene unloaded: " + _key);
        }

        static readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();

        public static Session GetOrCreateSession(string sceneResKey, ISwitchSceneAnimation animation = null)
        {
            if (!_sessions.TryGetValue(sceneResKey, out var session))
            {
                _sessions[sceneResKey] = session = new Session(sceneResKey);
            }
            return session;
        }
    }
}
