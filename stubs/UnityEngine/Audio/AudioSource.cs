// Stand-in for the engine's AudioSource and AudioListener: nothing is heard; playback time runs on the frame loop.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear
    }

    /// <summary>
    /// Play starts the clock of the clip; each frame it advances by deltaTime times pitch, and a
    /// clip that is not looping stops once its length has passed (a blank clip at the next frame).
    /// </summary>
    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> _playing = new List<AudioSource>();
        static bool _hooked;
        bool _isPlaying;
        bool _paused;
        float _time;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool bypassReverbZones { get; set; }
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public bool isPlaying => _isPlaying && !_paused;

        public float time
        {
            get => _time;
            set => _time = Mathf.Max(0f, value);
        }

        /// <summary>A copy starts silent.</summary>
        internal override void OnCopied()
        {
            _isPlaying = false;
            _paused = false;
            _time = 0f;
        }

        public void Play()
        {
            _time = 0f;
            _paused = false;
            _isPlaying = true;
            Track();
        }

        public void Stop()
        {
            _isPlaying = false;
            _paused = false;
            _time = 0f;
        }

        public void Pause()
        {
            if (_isPlaying)
            {
                _paused = true;
            }
        }

        public void UnPause()
        {
            _paused = false;
        }

        void Track()
        {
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

        static void Tick()
        {
            foreach (var source in _playing.ToArray())
            {
                if (!source || !source.isActiveAndEnabled)
                {
                    // The engine stops a source whose object goes inactive or away.
                    source.Stop();
                    _playing.Remove(source);
                    continue;
                }
                source.Advance(Time.deltaTime * Mathf.Abs(source.pitch));
                if (!source._isPlaying)
                {
                    _playing.Remove(source);
                }
            }
        }

        void Advance(float dt)
        {
            if (!_isPlaying || _paused)
            {
                return;
            }
            var length = clip != null ? clip.length : 0f;
            _time += dt;
            if (_time < length)
            {
                return;
            }
            if (loop)
            {
                _time = length > 0f ? _time % length : 0f;
            }
            else
            {
                _isPlaying = false;
                _time = 0f;
            }
        }
    }

    public class AudioListener : Behaviour
    {
    }
}
