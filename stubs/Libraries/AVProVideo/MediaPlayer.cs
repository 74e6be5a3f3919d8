// Stand-in for AVPro Video (RenderHeads.Media.AVProVideo): a media player that decodes nothing, so every video is zero length.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode
    {
        None,
        LoadFailed,
    }

    public enum MediaPathType
    {
        AbsolutePathOrURL,
    }

    public enum TransparencyMode
    {
        Opaque,
        Transparent,
    }

    public enum AlphaPacking
    {
        None,
        LeftRight,
    }

    /// <summary>How to read a video whose file does not say (here only kept).</summary>
    public struct MediaHints
    {
        public TransparencyMode transparency;
        public AlphaPacking alphaPacking;
    }

    public class MediaPath
    {
        public MediaPath(string path, MediaPathType pathType)
        {
            Path = path;
            PathType = pathType;
        }

        public string Path { get; }

        public MediaPathType PathType { get; }
    }

    /// <summary>The player's events: listeners get (player, event, error code).</summary>
    public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
    {
        public enum EventType
        {
            ReadyToPlay,
            Started,
            FirstFrameReady,
            FinishedPlaying,
            Closing,
            Error,
            Stalled,
            FinishedSeeking,
        }
    }

    /// <summary>
    /// Opens and plays nothing visible: an opened video reports ReadyToPlay on the next frame;
    /// Play reports Started, then FinishedPlaying (unless looping) on the next frame, as a video of zero length.
    /// No frame is ever decoded, so FirstFrameReady is not reported. Events go out from the player's Update, so
    /// only while its object is active.
    /// </summary>
    public class MediaPlayer : MonoBehaviour
    {
        MediaPlayerEvent _events = new MediaPlayerEvent();
        readonly List<MediaPlayerEvent.EventType> _pending = new List<MediaPlayerEvent.EventType>();
        PlaybackState _state;

        public MediaPlayer()
        {
            _state = new PlaybackState(this);
        }

        public bool AutoOpen { get; set; } = true;

        public bool AutoStart { get; set; } = true;

        public bool Loop
        {
            get => _state.Looping;
            set => _state.Looping = value;
        }

        public bool AudioMuted { get; set; }

        public MediaHints FallbackMediaHints { get; set; }

        public MediaPath MediaPath { get; private set; }

        public MediaPlayerEvent Events => _events;

        public IMediaControl Control => _state;

        public IMediaInfo Info => _state;

        public bool OpenMedia(MediaPathType pathType, string path, bool autoPlay = true) => OpenMedia(new MediaPath(path, pathType), autoPlay);

        public bool OpenMedia(MediaPath path, bool autoPlay = true)
        {
            MediaPath = path;
            Debug.Log($"AVPro Video: open {path?.Path} (no video is decoded here: zero length)");
            _state.Opened = path != null && !string.IsNullOrEmpty(path.Path);
            _state.Playing = false;
            _state.Paused = false;
            _state.Finished = false;
            if (!_state.Opened)
            {
                _pending.Add(MediaPlayerEvent.EventType.Error);
                return false;
            }
            _pending.Add(MediaPlayerEvent.EventType.ReadyToPlay);
            if (autoPlay)
            {
                Play();
            }
            return true;
        }

        public void CloseMedia()
        {
            if (_state.Opened)
            {
                _state.Opened = false;
                _state.Playing = false;
                _pending.Clear();
                Events.Invoke(this, MediaPlayerEvent.EventType.Closing, ErrorCode.None);
            }
        }

        public void Play()
        {
            if (!_state.Opened || _state.Playing)
            {
                return;
            }
            _state.Playing = true;
            _state.Paused = false;
            _state.Finished = false;
            _pending.Add(MediaPlayerEvent.EventType.Started);
        }

        public void Pause()
        {
            if (_state.Playing)
            {
                _state.Playing = false;
                _state.Paused = true;
            }
        }

        public void Stop()
        {
            _state.Playing = false;
            _state.Paused = false;
        }

        /// <summary>Back to the start (time is always 0 here); pause stops playing.</summary>
        public void Rewind(bool pause)
        {
            if (pause)
            {
                Pause();
            }
        }

        void Update()
        {
            if (_pending.Count == 0)
            {
                return;
            }
            var due = _pending.ToArray();
            _pending.Clear();
            foreach (var e in due)
            {
                if (e == MediaPlayerEvent.EventType.Started && !_state.Playing)
                {
                    continue;
                }
                Events.Invoke(this, e, e == MediaPlayerEvent.EventType.Error ? ErrorCode.LoadFailed : ErrorCode.None);
                if (e == MediaPlayerEvent.EventType.Started && !_state.Looping)
                {
                    _pending.Add(MediaPlayerEvent.EventType.FinishedPlaying);
                }
                else if (e == MediaPlayerEvent.EventType.FinishedPlaying)
                {
                    _state.Playing = false;
                    _state.Finished = true;
                }
            }
        }

        internal override void OnCopied()
        {
            _events = new MediaPlayerEvent();
            _state = new PlaybackState(this) { Looping = _state.Looping };
            MediaPath = null;
        }

        sealed class PlaybackState : IMediaControl, IMediaInfo
        {
            readonly MediaPlayer _player;

            public PlaybackState(MediaPlayer player)
            {
                _player = player;
            }

            public bool Opened;
            public bool Playing;
            public bool Paused;
            public bool Finished;
            public bool Looping;

            public bool IsPlaying() => Playing;

            public bool IsPaused() => Paused;

            public bool IsFinished() => Finished;

            public void SetLooping(bool looping) => Looping = looping;

            public void Seek(double time)
            {
                if (Opened)
                {
                    _player._pending.Add(MediaPlayerEvent.EventType.FinishedSeeking);
                }
            }

            /// <summary>The video has no frames here, so a frame seek lands at the start, as Seek does.</summary>
            public void SeekToFrame(int frame, float overrideFrameRate = 0f) => Seek(0.0);

            public double GetCurrentTime() => 0.0;

            public int GetCurrentTimeFrames(double offsetSeconds = 0.0) => 0;

            public double GetDuration() => 0.0;

            public int GetDurationFrames() => 0;

            public float GetVideoFrameRate() => 0f;
        }
    }

    public interface IMediaControl
    {
        bool IsPlaying();

        bool IsPaused();

        void SetLooping(bool looping);

        void Seek(double time);

        void SeekToFrame(int frame, float overrideFrameRate = 0f);

        double GetCurrentTime();

        int GetCurrentTimeFrames(double offsetSeconds = 0.0);
    }

    /// <summary>What is known of the opened video: nothing is decoded, so every length is 0.</summary>
    public interface IMediaInfo
    {
        double GetDuration();

        int GetDurationFrames();

        float GetVideoFrameRate();
    }

    /// <summary>Shows a player's video in the UI (nothing is drawn here).</summary>
    public class DisplayUGUI : MaskableGraphic
    {
        public MediaPlayer Player { get; set; }

        public MediaPlayer CurrentMediaPlayer
        {
            get => Player;
            set => Player = value;
        }

        public bool ApplyNativeSize { get; set; }
    }

    /// <summary>Puts a player's video on a mesh's material (nothing is drawn here).</summary>
    public class ApplyToMesh : MonoBehaviour
    {
        public MediaPlayer Player { get; set; }

        public Renderer MeshRenderer { get; set; }

        public Texture DefaultTexture { get; set; }
    }
}
