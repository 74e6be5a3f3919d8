// Stand-in for the engine's UnityEngine.Video: nothing is decoded, so every video is zero length and ends as soon as it starts.
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public enum VideoRenderMode
    {
        RenderTexture = 2
    }

    public enum VideoAudioOutputMode
    {
        None,
        AudioSource
    }

    public enum VideoAspectRatio
    {
        FitInside = 3
    }

    public enum VideoTimeUpdateMode
    {
        GameTime = 1
    }

    public sealed class VideoClip : Object
    {
    }

    /// <summary>
    /// Prepare makes the player ready on the next frame (prepareCompleted); Play does the same if
    /// needed, then raises started and, the video having no length, loopPointReached, after which
    /// a player that does not loop stops. errorReceived is never raised.
    /// </summary>
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        static readonly List<VideoPlayer> _pending = new List<VideoPlayer>();
        static bool _hooked;
        bool _preparing;
        bool _starting;
        bool _paused;

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;
        public event EventHandler seekCompleted;
        public event ErrorEventHandler errorReceived;

        public string url { get; set; }
        public VideoClip clip { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool skipOnDrop { get; set; } = true;
        public VideoRenderMode renderMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Camera targetCamera { get; set; }
        public VideoAspectRatio aspectRatio { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public VideoTimeUpdateMode timeUpdateMode { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Setting time only stores it; Unity seeks and raises seekCompleted, which nothing here
        /// raises.
        /// </summary>
        public double time { get; set; }
        /// <summary>The video has no frames here, so a seek to any frame lands at the start.</summary>
        public long frame
        {
            get => 0;
            set => time = 0d;
        }

        public ulong frameCount => 0;
        public float frameRate => 0f;
        public double length => 0d;

        /// <summary>A copy starts stopped, with no listeners.</summary>
        internal override void OnCopied()
        {
            Stop();
            prepareCompleted = null;
            started = null;
            loopPointReached = null;
            seekCompleted = null;
            errorReceived = null;
        }

        /// <summary>
        /// Ignores both arguments; Unity sends the given audio track to the source.
        /// </summary>
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
        }

        public void Prepare()
        {
            if (!isPrepared)
            {
                _preparing = true;
                Schedule();
            }
        }

        public void Play()
        {
            Debug.Log($"[VideoPlayer] Play '{url ?? clip?.name}': no video decoding here, zero length");
            isPlaying = true;
            _paused = false;
            _preparing = !isPrepared;
            _starting = true;
            Schedule();
        }

        public void Pause()
        {
            if (isPlaying)
            {
                // isPlaying stays true while paused here, whereas Unity's isPlaying reads false
                // and isPaused reads true.
                _paused = true;
            }
        }

        public void Stop()
        {
            isPlaying = false;
            _paused = false;
            isPrepared = false;
            _starting = false;
            _preparing = false;
            time = 0d;
        }

        void Schedule()
        {
            if (!_hooked)
            {
                _hooked = true;
                EngineLoop.Update += Tick;
            }
            if (!_pending.Contains(this))
            {
                _pending.Add(this);
            }
        }

        static void Tick()
        {
            var due = _pending.ToArray();
            _pending.Clear();
            foreach (var player in due)
            {
                if (player)
                {
                    player.Raise();
                }
            }
        }

        void Raise()
        {
            if (_preparing)
            {
                _preparing = false;
                isPrepared = true;
                EngineLoop.Safe(() => prepareCompleted?.Invoke(this));
            }
            if (_starting && isPlaying)
            {
                _starting = false;
                EngineLoop.Safe(() => started?.Invoke(this));
                EngineLoop.Safe(() => loopPointReached?.Invoke(this));
                if (!isLooping)
                {
                    isPlaying = false;
                }
            }
        }
    }
}
