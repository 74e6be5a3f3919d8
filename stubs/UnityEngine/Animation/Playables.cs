// Stand-in for the engine's UnityEngine.Playables: a PlayableDirector that runs its asset's time on the frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public struct PlayableBinding
    {
        public string streamName { get; }
        public Object sourceObject { get; }
        public Type outputTargetType { get; }
    }

    /// <summary>An asset a director plays; with no file here it has no length and no outputs.</summary>
    public abstract class PlayableAsset : ScriptableObject
    {
        public double duration => 0d;

        public IEnumerable<PlayableBinding> outputs => new PlayableBinding[0];
    }

    /// <summary>
    /// Plays nothing visible: Play starts the clock, which advances with Time.deltaTime; when it
    /// reaches the asset's duration (a blank asset's is 0, so on the next frame) the director
    /// stops and raises stopped.
    /// </summary>
    public class PlayableDirector : Behaviour
    {
        static readonly List<PlayableDirector> _playing = new List<PlayableDirector>();
        static bool _hooked;
        Dictionary<Object, Object> _bindings = new Dictionary<Object, Object>();
        bool _isPlaying;
        bool _paused;

        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset { get; set; }
        public double time { get; set; }
        public double initialTime { get; set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0d;

        /// <summary>A copy keeps the bindings but starts stopped, with no listeners.</summary>
        internal override void OnCopied()
        {
            _bindings = new Dictionary<Object, Object>(_bindings);
            _isPlaying = false;
            _paused = false;
            stopped = null;
        }

        public void Play()
        {
            if (!_isPlaying)
            {
                time = initialTime;
            }
            _isPlaying = true;
            _paused = false;
            if (!_hooked)
            {
                _hooked = true;
                EngineLoop.Update += Tick;
            }
            if (!_playing.Contains(this))
            {
                _playing.Add(this);
            }
        }

        public void Pause()
        {
            _paused = true;
        }

        public void Resume()
        {
            _paused = false;
        }

        public void Stop()
        {
            if (!_isPlaying)
            {
                return;
            }
            _isPlaying = false;
            _paused = false;
            time = initialTime;
            _playing.Remove(this);
            var handlers = stopped;
            if (handlers != null)
            {
                EngineLoop.Safe(() => handlers(this));
            }
        }

        public void Evaluate()
        {
        }

        public void SetGenericBinding(Object key, Object value)
        {
            if (!ReferenceEquals(key, null))
            {
                _bindings[key] = value;
            }
        }

        public Object GetGenericBinding(Object key) => !ReferenceEquals(key, null) && _bindings.TryGetValue(key, out var value) ? value : null;

        static void Tick()
        {
            foreach (var director in _playing.ToArray())
            {
                if (!director)
                {
                    _playing.Remove(director);
                }
                else if (!director._paused && director.isActiveAndEnabled)
                {
                    director.Advance(Time.deltaTime);
                }
            }
        }

        void Advance(float dt)
        {
            time += dt;
            if (time >= duration)
            {
                Stop();
            }
        }
    }
}
