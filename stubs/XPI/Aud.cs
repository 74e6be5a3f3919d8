// Stand-in for the platform's audio service (XPI.Aud): named channels that play clips by key.
// No sound comes out; a playback raises GlobalEvents.AudioPlays, lasts its clip's length (a clip of
// unknown length ends on the next frame) and then fires its completion.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

namespace XPI
{
    public static partial class Aud
    {
        /// <summary>What a channel does with the playbacks it has when asked to play.</summary>
        public enum PlayPolicy
        {
            /// <summary>Every play starts a new playback beside the others.</summary>
            AlwaysNew,
            /// <summary>A play stops what the channel plays first.</summary>
            Single,
            /// <summary>As Single, but playing the key already playing keeps that playback.</summary>
            NewSingleKeepTime,

            // Other policies the code names; the channel treats each as Single.
            AcceptNew,
            All,
            AlwaysRestartAndRefreshPriority,
            Coexist,
            DelayImmediately,
            DoNotPlay,
            DuckOthers,
            Exclusive,
            Force,
            Immediately,
            Interrupt,
            Loop,
            MultiPart,
            OnlyOnce,
            Overlay,
            Override,
            PlayIfNotAlreadyExists,
            Prohibit,
            QueueIgnoreSame,
            Replace,
            Replaceable,
            Respectively,
            RestartIfSame,
            SameInterrupt,
            Slient_Coexist_Exclusive,
            Soft,
            Stop,
            StopAllAndPlay,
            StopAndPlay,
            StopCurrentAndPlay,
            StopThis,
            kSkipOverlap,
            不修改,

            /// <summary>"Play all": as AlwaysNew, the play sounds beside the others.</summary>
            全部播放,
        }

        /// <summary>What a play does when its key already sounds MaxNumAllowed times.</summary>
        public enum MaxNumPlayStrategy
        {
            /// <summary>The oldest playbacks of the key stop and the new one plays.</summary>
            StopEarliestSound,
            ReplaceOldest,
            StealOldest,
            Terminate,
            /// <summary>The new play is refused; what sounds goes on.</summary>
            IgnoreNew,
            NoPlay,
        }

        public class FadeOptions
        {
            public FadeOptions(float fadeInTime = 0f, float fadeOutTime = 0f, float volume = 1f)
            {
                FadeInTime = fadeInTime;
                FadeOutTime = fadeOutTime;
                Volume = volume;
            }

            public float FadeInTime { get; set; }
            public float FadeOutTime { get; set; }
            public float Volume { get; set; }
        }

        /// <summary>3D placement of a playback.</summary>
        public class SpatialSettings
        {
            public Transform Target { get; set; }
            public float SpatialBlend { get; set; }
            public AudioRolloffMode RollOffMode { get; set; }
            public float MinDistance { get; set; } = 1f;
            public float MaxDistance { get; set; } = 500f;
        }

        public class PlayOptions
        {
            /// <summary>Overrides the channel's policy when set.</summary>
            public PlayPolicy? PlayPolicy { get; set; }
            public bool Loop { get; set; }
            public FadeOptions FadeOptions { get; set; }
            public SpatialSettings SpacialSettings { get; set; }
            /// <summary>How many playbacks of the key may sound at once; MaxNumPlayStrategy says what a play beyond that does. 0: no limit.</summary>
            public int MaxNumAllowed { get; set; }
            public MaxNumPlayStrategy MaxNumPlayStrategy { get; set; }
            /// <summary>The playback goes on across a scene switch.</summary>
            public bool CrossScene { get; set; }
            /// <summary>Seconds before the clip starts; the playback ends that much later.</summary>
            public float Delay { get; set; }
        }

        /// <summary>Loads the clip of a key.</summary>
        public interface IAudioLoader
        {
            AudioClip Load(string key, string language, bool releaseWithScene = true);
            Task<AudioClip> LoadAsync(string key, string language, CancellationToken token);
        }

        /// <summary>Dispose stops the playback at once.</summary>
        public interface IAudioControl : IDisposable
        {
            float Length { get; }
            bool IsPlaying { get; }
            bool Loop { get; set; }
            float Volume { get; set; }
            /// <summary>Goes on when paused; starts again when it has ended.</summary>
            void Play();
            /// <summary>As Play, fading in over fadeInTime seconds (nothing sounds here, so the fade changes nothing).</summary>
            void Play(float fadeInTime);
            /// <summary>With stopEvents set, PlaybackComplete is not fired for this stop.</summary>
            void Stop(bool fade = false, bool immediate = false, bool stopEvents = false);
            void Pause();
            /// <summary>As Pause; a fade-out would be skipped when immediate, and nothing sounds here.</summary>
            void Pause(bool immediate);
            void UnPause();
        }

        public interface IAudioPlaybackInfo : IAudioControl
        {
            string Key { get; }
            AudioSource Source { get; }
            /// <summary>The playback has its clip.</summary>
            bool IsLoaded { get; }
            /// <summary>Fired once, when the playback ends or is stopped.</summary>
            UnityEvent<IAudioPlaybackInfo> PlaybackComplete { get; }
            /// <summary>The playback goes on across a scene switch.</summary>
            void MarkAsCrossSceneAudio();
            bool AutoDispose { get; set; }
            /// <summary>On the info PlaySequence gives: plays the sequence again from its first entry.</summary>
            void RestartSequence(float fadeInTime);
        }

        public interface IAudioChannel
        {
            string Name { get; }
            IAudioLoader Loader { get; }
            bool Mute { get; set; }
            float Volume { get; set; }
            bool IsPaused { get; }
            /// <summary>The newest playback still on.</summary>
            IAudioPlaybackInfo CurrentAudio { get; }
            IEnumerable<IAudioPlaybackInfo> AudioList { get; }
            IAudioPlaybackInfo Play(string key, bool loop = false);
            /// <summary>The policy stands for the channel's own for this play.</summary>
            IAudioPlaybackInfo Play(string key, PlayPolicy policy, bool loop = false);
            IAudioPlaybackInfo Play(string key, PlayOptions options);
            IAudioPlaybackInfo Play(string key, AudioClip clip, PlayOptions options = null);
            Task<IAudioPlaybackInfo> PlayAsync(string key, CancellationToken token, bool loop = false);
            Task<IAudioPlaybackInfo> PlayAsync(string key, PlayOptions options, CancellationToken token = default);
            /// <summary>Plays the keys one after another; the info is the first one's.</summary>
            IAudioPlaybackInfo PlaySequence(IList<(string key, PlayOptions options)> sequence);
            /// <summary>The playback of that key still on, or null.</summary>
            IAudioPlaybackInfo GetInfo(string key);
            void StopAll();
            void StopAll(bool fade, bool immediate = false);
            void Pause();
            void Pause(bool immediate);
            void UnPause();
            /// <summary>Stops everything and forgets what was loaded.</summary>
            void Purge();
        }

        public static class GlobalEvents
        {
            /// <summary>Raised when any channel starts a playback.</summary>
            public static event Action<IAudioPlaybackInfo> AudioPlays;

            internal static void RaiseAudioPlays(IAudioPlaybackInfo info) => AudioPlays?.Invoke(info);
        }

        static readonly Dictionary<string, Channel> _channels = new Dictionary<string, Channel>();

        /// <summary>The channel of that name; a missing one is made when create is set, else null.</summary>
        public static IAudioChannel GetChannel(string name, bool create, IAudioLoader loader, PlayPolicy policy)
        {
            if (!_channels.TryGetValue(name, out var channel) && create)
            {
                channel = new Channel(name, loader, policy);
                _channels[name] = channel;
            }
            return channel;
        }

        public static void RemoveChannel(IAudioChannel channel)
        {
            if (channel is Channel own && _channels.Remove(own.Name))
            {
                own.StopAll();
            }
        }
    }
}
