// Stand-in for the platform's audio channels (XPI.Aud): playbacks timed on the frame loop, no sound.
// Each playback holds an AudioSource under one kept object, counts its clip's length in unscaled
// time and then ends.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

namespace XPI
{
    public static partial class Aud
    {
        static readonly List<Playback> _playing = new List<Playback>();
        static GameObject _sourceRoot;

        static Aud()
        {
            EngineLoop.Update += Tick;
        }

        static void Tick()
        {
            foreach (var playback in _playing.ToArray())
            {
                playback.Advance(Time.unscaledDeltaTime);
            }
        }

        /// <summary>A scene switch stops the playbacks not marked to go across scenes.</summary>
        internal static void StopSceneAudio()
        {
            foreach (var playback in _playing.ToArray())
            {
                if (!playback.CrossScene)
                {
                    playback.Stop();
                }
            }
        }

        sealed class Channel : IAudioChannel
        {
            readonly PlayPolicy _policy;
            readonly List<Playback> _playbacks = new List<Playback>();

            public Channel(string name, IAudioLoader loader, PlayPolicy policy)
            {
                Name = name;
                Loader = loader;
                _policy = policy;
            }

            public string Name { get; }
            public IAudioLoader Loader { get; }
            public bool Mute { get; set; }
            public float Volume { get; set; } = 1f;
            public bool IsPaused { get; private set; }
            public IAudioPlaybackInfo CurrentAudio => _playbacks.LastOrDefault();
            public IEnumerable<IAudioPlaybackInfo> AudioList => _playbacks.ToArray();

            public IAudioPlaybackInfo Play(string key, bool loop = false) => Play(key, new PlayOptions { Loop = loop });

            public IAudioPlaybackInfo Play(string key, PlayPolicy policy, bool loop = false) => Play(key, new PlayOptions { PlayPolicy = policy, Loop = loop });

            public IAudioPlaybackInfo Play(string key, PlayOptions options)
            {
                var kept = Keep(key, options);
                return kept ?? Start(key, Loader?.Load(key, Sys.Info.Language), options);
            }

            public IAudioPlaybackInfo Play(string key, AudioClip clip, PlayOptions options = null)
            {
                var kept = Keep(key, options);
                return kept ?? Start(key, clip, options);
            }

            public Task<IAudioPlaybackInfo> PlayAsync(string key, CancellationToken token, bool loop = false)
            {
                return PlayAsync(key, new PlayOptions { Loop = loop }, token);
            }

            public async Task<IAudioPlaybackInfo> PlayAsync(string key, PlayOptions options, CancellationToken token = default)
            {
                var clip = Loader != null ? await Loader.LoadAsync(key, Sys.Info.Language, token) : null;
                token.ThrowIfCancellationRequested();
                var kept = Keep(key, options);
                return kept ?? Start(key, clip, options);
            }

            public IAudioPlaybackInfo PlaySequence(IList<(string key, PlayOptions options)> sequence) => PlayFrom(sequence, 0, new Sequence());

            /// <summary>Plays one entry; when it plays to its end, the next one starts.</summary>
            Playback PlayFrom(IList<(string key, PlayOptions options)> sequence, int index, Sequence state)
            {
                if (index >= sequence.Count)
                {
                    return null;
                }
                var playback = (Playback)Play(sequence[index].key, sequence[index].options);
                if (playback == null)
                {
                    return null;
                }
                playback.Sequence = state;
                state.Current = playback;
                if (index == 0)
                {
                    state.First = playback;
                }
                playback.PlaybackComplete.AddListener(_ =>
                {
                    if (playback.Finished)
                    {
                        PlayFrom(sequence, index + 1, state);
                    }
                });
                return playback;
            }

            public IAudioPlaybackInfo GetInfo(string key) => _playbacks.LastOrDefault(p => p.Key == key);

            /// <summary>Nothing sounds here, so a fade-out ends at once as well.</summary>
            public void StopAll(bool fade, bool immediate = false) => StopAll();

            public void StopAll()
            {
                foreach (var playback in _playbacks.ToArray())
                {
                    playback.Stop();
                }
            }

            public void Pause(bool immediate) => Pause();

            public void Pause()
            {
                IsPaused = true;
                foreach (var playback in _playbacks)
                {
                    playback.Pause();
                }
            }

            public void UnPause()
            {
                IsPaused = false;
                foreach (var playback in _playbacks)
                {
                    playback.UnPause();
                }
            }

            public void Purge() => StopAll();

            internal void Ended(Playback playback) => _playbacks.Remove(playback);

            internal void Restarted(Playback playback)
            {
                _playbacks.Add(playback);
                Log.Info($"[Aud {Name}] play {playback.Key} again ({playback.Length:0.##}s)");
                GlobalEvents.RaiseAudioPlays(playback);
            }

            /// <summary>The playback that a NewSingleKeepTime play of a key already on keeps, else null.</summary>
            Playback Keep(string key, PlayOptions options)
            {
                var policy = options?.PlayPolicy ?? _policy;
                return policy == PlayPolicy.NewSingleKeepTime ? _playbacks.LastOrDefault(p => p.Key == key) : null;
            }

            static bool RefusesNew(MaxNumPlayStrategy strategy) => strategy == MaxNumPlayStrategy.IgnoreNew || strategy == MaxNumPlayStrategy.NoPlay;

            Playback Start(string key, AudioClip clip, PlayOptions options)
            {
                options = options ?? new PlayOptions();
                if (options.MaxNumAllowed > 0 && RefusesNew(options.MaxNumPlayStrategy)
                    && _playbacks.Count(p => p.Key == key) >= options.MaxNumAllowed)
                {
                    Log.Info($"[Aud {Name}] {key} already plays {options.MaxNumAllowed} time(s); not played");
                    return null;
                }
                var policy = options.PlayPolicy ?? _policy;
                if (policy != PlayPolicy.AlwaysNew && policy != PlayPolicy.全部播放)
                {
                    StopAll();
                }
                if (options.MaxNumAllowed > 0)
                {
                    var same = _playbacks.Where(p => p.Key == key).ToList();
                    for (var i = 0; i <= same.Count - options.MaxNumAllowed; i++)
                    {
                        same[i].Stop();
                    }
                }
                if (clip == null)
                {
                    Log.Warning($"[Aud {Name}] no clip for {key}");
                }
                var playback = new Playback(this, key, clip, options);
                _playbacks.Add(playback);
                _playing.Add(playback);
                Log.Info($"[Aud {Name}] play {key} ({playback.Length:0.##}s{(options.Loop ? ", loop" : "")})");
                GlobalEvents.RaiseAudioPlays(playback);
                if (IsPaused)
                {
                    playback.Pause();
                }
                return playback;
            }
        }

        /// <summary>The entries of one PlaySequence: the first one, and the one playing now.</summary>
        sealed class Sequence
        {
            public Playback First;
            public Playback Current;
        }

        sealed class Playback : IAudioPlaybackInfo
        {
            readonly Channel _channel;
            readonly AudioClip _clip;
            readonly PlayOptions _options;
            int _startFrame;
            float _elapsed;
            float? _stopAt;
            bool _paused;
            bool _ended;
            // Set by a stop that asks for no completion event.
            bool _silent;

            public Playback(Channel channel, string key, AudioClip clip, PlayOptions options)
            {
                _channel = channel;
                _clip = clip;
                _options = options;
                CrossScene = options.CrossScene;
                Key = key;
                Length = clip != null ? clip.length : 0f;
                Begin(options.Loop, options.FadeOptions?.Volume ?? 1f);
            }

            public string Key { get; }
            public float Length { get; }
            public AudioSource Source { get; private set; }
            public bool IsLoaded => _clip != null;
            public UnityEvent<IAudioPlaybackInfo> PlaybackComplete { get; } = new UnityEvent<IAudioPlaybackInfo>();
            public bool IsPlaying => !_ended && !_paused;
            public bool CrossScene { get; private set; }
            /// <summary>Played to its end rather than stopped.</summary>
            public bool Finished { get; private set; }

            public bool Loop
            {
                get => Source.loop;
                set => Source.loop = value;
            }

            public float Volume
            {
                get => Source.volume;
                set => Source.volume = value;
            }

            public void MarkAsCrossSceneAudio() => CrossScene = true;

            /// <summary>The engine's source is let go when the playback ends; an ended playback can be played again here either way.</summary>
            public bool AutoDispose { get; set; } = true;

            /// <summary>The sequence this playback is an entry of, if any.</summary>
            internal Sequence Sequence;

            /// <summary>Stops the sequence's current entry and plays it again from its first entry (this one alone when it is no sequence's).</summary>
            public void RestartSequence(float fadeInTime)
            {
                var first = Sequence?.First ?? this;
                if (Sequence?.Current != null && Sequence.Current != first)
                {
                    Sequence.Current.Stop(false, true, true);
                }
                first.Stop(false, true, true);
                if (Sequence != null)
                {
                    Sequence.Current = first;
                }
                first.Play(fadeInTime);
            }

            /// <summary>Goes on when paused; starts again from the beginning when it has ended.</summary>
            public void Play()
            {
                if (!_ended)
                {
                    UnPause();
                    return;
                }
                Begin(Source.loop, Source.volume);
                _channel.Restarted(this);
                _playing.Add(this);
            }

            public void Play(float fadeInTime) => Play();

            public void Stop(bool fade = false, bool immediate = false, bool stopEvents = false)
            {
                if (stopEvents && !_ended)
                {
                    _silent = true;
                }
                var fadeOut = _options.FadeOptions?.FadeOutTime ?? 0f;
                if (fade && !immediate && fadeOut > 0f && !_ended)
                {
                    _stopAt = _elapsed + fadeOut;
                    return;
                }
                End();
            }

            public void Dispose() => Stop(false, true);

            public void Pause()
            {
                _paused = true;
                Source.Pause();
            }

            public void Pause(bool immediate) => Pause();

            public void UnPause()
            {
                _paused = false;
                Source.UnPause();
            }

            public void Advance(float deltaTime)
            {
                if (_paused || _ended || Time.frameCount <= _startFrame)
                {
                    return;
                }
                _elapsed += deltaTime;
                if (_stopAt.HasValue && _elapsed >= _stopAt.Value)
                {
                    End();
                }
                else if (!Loop && _elapsed >= Length)
                {
                    Finished = true;
                    End();
                }
            }

            /// <summary>Starts counting from zero on a new AudioSource under the kept object.</summary>
            void Begin(bool loop, float volume)
            {
                _startFrame = Time.frameCount;
                _elapsed = -_options.Delay;
                _stopAt = null;
                _paused = false;
                _ended = false;
                Finished = false;
                _silent = false;
                if (_sourceRoot == null)
                {
                    _sourceRoot = new GameObject("[XPI.Aud]");
                    Object.DontDestroyOnLoad(_sourceRoot);
                }
                Source = _sourceRoot.AddComponent<AudioSource>();
                Source.clip = _clip;
                Source.loop = loop;
                Source.volume = volume;
                Source.mute = _channel.Mute;
                var spatial = _options.SpacialSettings;
                if (spatial != null)
                {
                    Source.spatialBlend = spatial.SpatialBlend;
                    Source.rolloffMode = spatial.RollOffMode;
                    Source.minDistance = spatial.MinDistance;
                    Source.maxDistance = spatial.MaxDistance;
                }
                Source.Play();
            }

            void End()
            {
                if (_ended)
                {
                    return;
                }
                _ended = true;
                _playing.Remove(this);
                _channel.Ended(this);
                Source.Stop();
                Object.Destroy(Source);
                if (!_silent)
                {
                    PlaybackComplete.Invoke(this);
                }
            }
        }
    }
}
