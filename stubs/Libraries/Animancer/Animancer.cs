// Stand-in for Animancer (animation playing components and states): states keep time on the frame loop and fire their events; nothing is animated.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Animancer
{
    public enum FadeMode
    {
        FixedSpeed,
        /// <summary>Plays from the start even when the state is already playing.</summary>
        FromStart,
    }

    /// <summary>
    /// Plays animation clips, mixers and transitions: one current state at a time (fades are instant here).
    /// The current state's time advances each frame while the component runs, firing its events.
    /// </summary>
    public class AnimancerComponent : MonoBehaviour
    {
        Animator _animator;
        AnimancerPlayable _playable;

        public Animator Animator
        {
            get => _animator != null ? _animator : _animator = GetComponent<Animator>();
            set => _animator = value;
        }

        public AnimancerPlayable Playable => _playable ?? (_playable = new AnimancerPlayable());

        public AnimancerPlayable.StateDictionary States => Playable.States;

        public AnimancerState Play(AnimationClip clip) => Play(clip, 0f);

        public AnimancerState Play(AnimationClip clip, float fadeDuration, FadeMode mode = FadeMode.FixedSpeed) =>
            Play(Playable.States.GetOrCreate(clip), fadeDuration, mode);

        public AnimancerState Play(AnimancerState state, float fadeDuration, FadeMode mode = FadeMode.FixedSpeed)
        {
            if (state == null)
            {
                return null;
            }
            var states = Playable.States;
            if (states.Current != state)
            {
                states.Current?.Stop();
                state.Events.Clear();
            }
            else if (mode == FadeMode.FromStart)
            {
                state.Time = 0f;
            }
            states.Current = state;
            state.IsPlaying = true;
            return state;
        }

        public AnimancerState Play(ClipTransition transition) => Play(transition, 0f);

        /// <summary>Plays the transition's clip with the transition's events (and start time, when set).</summary>
        public AnimancerState Play(ClipTransition transition, float fadeDuration, FadeMode mode = FadeMode.FixedSpeed)
        {
            if (transition == null)
            {
                return null;
            }
            var state = Play(Playable.States.GetOrCreate(transition.Clip), fadeDuration, mode);
            state.Events.CopyFrom(transition.Events);
            if (!float.IsNaN(transition.NormalizedStartTime))
            {
                state.NormalizedTime = transition.NormalizedStartTime;
            }
            return state;
        }

        /// <summary>Stops every state (time back to 0).</summary>
        public void Stop()
        {
            foreach (var state in Playable.States.All)
            {
                state.Stop();
            }
        }

        public bool IsPlayingClip(AnimationClip clip)
        {
            var current = Playable.States.Current as ClipState;
            return current != null && current.IsPlaying && current.Clip == clip;
        }

        void Update()
        {
            Playable.States.Current?.Advance(Time.deltaTime);
        }

        internal override void OnCopied()
        {
            _playable = null;
        }
    }

    /// <summary>An AnimancerComponent with a list of clips set in the scene (empty on a blank placeholder).</summary>
    public class NamedAnimancerComponent : AnimancerComponent
    {
        public AnimationClip[] Animations = new AnimationClip[0];
    }

    /// <summary>The states of one AnimancerComponent.</summary>
    public class AnimancerPlayable
    {
        public readonly StateDictionary States = new StateDictionary();

        public class StateDictionary
        {
            readonly Dictionary<AnimationClip, ClipState> _clipStates = new Dictionary<AnimationClip, ClipState>();
            readonly List<AnimancerState> _all = new List<AnimancerState>();
            AnimancerState _current;

            /// <summary>The state played last.</summary>
            public AnimancerState Current
            {
                get => _current;
                internal set
                {
                    _current = value;
                    if (value != null && !_all.Contains(value))
                    {
                        _all.Add(value);
                    }
                }
            }

            internal IEnumerable<AnimancerState> All => _all.ToArray();

            internal ClipState GetOrCreate(AnimationClip clip)
            {
                var key = clip ?? NullClip;
                if (!_clipStates.TryGetValue(key, out var state))
                {
                    state = new ClipState(clip);
                    _clipStates.Add(key, state);
                    _all.Add(state);
                }
                return state;
            }

            // A missing clip still gets one (zero-length) state.
            static readonly AnimationClip NullClip = new AnimationClip();
        }
    }

    /// <summary>
    /// Something playing: its time advances by deltaTime x Speed while playing, and the events at normalized times
    /// fire as they are passed (each loop again for a looping clip); a zero length ends at once.
    /// </summary>
    public abstract class AnimancerState
    {
        float _time;

        public float Speed { get; set; } = 1f;

        internal bool IsPlaying { get; set; }

        /// <summary>The length in seconds at a speed of 1.</summary>
        public abstract float Length { get; }

        internal virtual bool IsLooping => false;

        internal float Time
        {
            get => _time;
            set => _time = value;
        }

        public float NormalizedTime
        {
            get
            {
                var length = Length;
                return length > 0f ? _time / length : (_time > 0f ? 1f : 0f);
            }
            set => _time = value * Length;
        }

        internal AnimancerEvent.Sequence Events { get; } = new AnimancerEvent.Sequence();

        internal void Stop()
        {
            IsPlaying = false;
            _time = 0f;
        }

        internal void Advance(float deltaTime)
        {
            if (!IsPlaying)
            {
                return;
            }
            var length = Length;
            var before = NormalizedTime;
            _time += deltaTime * Speed;
            if (length <= 0f)
            {
                // Nothing to play: ends at once.
                _time = Math.Max(_time, 1e-6f);
            }
            var after = NormalizedTime;
            if (IsLooping && length > 0f)
            {
                Events.FireLooped(before, after);
            }
            else
            {
                Events.FireBetween(before, after);
            }
        }
    }

    internal sealed class ClipState : AnimancerState
    {
        public ClipState(AnimationClip clip)
        {
            Clip = clip;
        }

        public AnimationClip Clip { get; }

        public override float Length => Clip != null ? Clip.length : 0f;

        internal override bool IsLooping => Clip != null && Clip.isLooping;
    }

    /// <summary>Blends clips by Parameter between their thresholds; its length is the blend of their lengths.</summary>
    public class LinearMixerState : AnimancerState
    {
        readonly List<AnimationClip> _clips = new List<AnimationClip>();
        float[] _thresholds = new float[0];

        public float Parameter { get; set; }

        public void AddRange(IList<AnimationClip> clips)
        {
            if (clips != null)
            {
                _clips.AddRange(clips);
            }
        }

        public void SetThresholds(params float[] thresholds)
        {
            _thresholds = thresholds ?? new float[0];
        }

        public override float Length
        {
            get
            {
                var count = Math.Min(_clips.Count, _thresholds.Length);
                if (count == 0)
                {
                    return 0f;
                }
                if (Parameter <= _thresholds[0] || count == 1)
                {
                    return ClipLength(0);
                }
                for (var i = 1; i < count; i++)
                {
                    if (Parameter <= _thresholds[i])
                    {
                        var k = (Parameter - _thresholds[i - 1]) / Math.Max(1e-6f, _thresholds[i] - _thresholds[i - 1]);
                        return ClipLength(i - 1) + (ClipLength(i) - ClipLength(i - 1)) * k;
                    }
                }
                return ClipLength(count - 1);
            }
        }

        internal override bool IsLooping => _clips.Count > 0 && _clips.TrueForAll(c => c != null && c.isLooping);

        float ClipLength(int index) => _clips[index] != null ? _clips[index].length : 0f;
    }

    /// <summary>Plays a clip with its own settings and events.</summary>
    public class ClipTransition
    {
        public AnimationClip Clip { get; set; }

        /// <summary>Where playing starts (0..1 of the clip); NaN keeps the state's time.</summary>
        public float NormalizedStartTime { get; set; } = float.NaN;

        public AnimancerEvent.Sequence Events { get; } = new AnimancerEvent.Sequence();
    }

    /// <summary>Plays one clip on its object while enabled (the clip's time is not tracked here).</summary>
    public class SoloAnimation : MonoBehaviour
    {
    }

    public static class AnimancerEvent
    {
        /// <summary>Callbacks at normalized times of a state.</summary>
        public class Sequence
        {
            readonly List<(float time, Action callback)> _events = new List<(float, Action)>();

            public void Add(float normalizedTime, Action callback)
            {
                _events.Add((normalizedTime, callback));
            }

            internal void Clear()
            {
                _events.Clear();
            }

            internal void CopyFrom(Sequence other)
            {
                _events.Clear();
                _events.AddRange(other._events);
            }

            internal void FireBetween(float from, float to)
            {
                foreach (var (time, callback) in _events.ToArray())
                {
                    if (time > from && time <= to || from == 0f && time == 0f && to > 0f)
                    {
                        EngineLoop.Safe(callback);
                    }
                }
            }

            // For looping states: each loop passed fires the events again.
            internal void FireLooped(float from, float to)
            {
                var loopFrom = (float)Math.Floor(from);
                for (var loop = loopFrom; loop <= to && loop - loopFrom < 100f; loop += 1f)
                {
                    FireBetween(Math.Max(0f, from - loop), Math.Min(1f, to - loop));
                }
            }
        }
    }
}
