// Stand-in for the shell's transparent video player: it drives the engine's VideoPlayer (which
// decodes nothing here) and hands on its prepared event and target texture.
using System;
using UnityEngine;
using UnityEngine.Video;

namespace App.Main.TinyModule.Video
{
    public class TransparentVideoPlayer : MonoBehaviour
    {
        VideoPlayer _player;
        RenderTexture _texture;

        /// <summary>Raised when the video is prepared.</summary>
        public event Action OnPrepared;

        /// <summary>Raised with the texture the video is drawn into, once it exists.</summary>
        public event Action<Texture> OnSetupTexture;

        public VideoPlayer Player
        {
            get
            {
                if (_player == null)
                {
                    _player = GetComponent<VideoPlayer>() ?? gameObject.AddComponent<VideoPlayer>();
                    _player.prepareCompleted += OnPlayerPrepared;
                }
                return _player;
            }
        }

        public bool IsPrepared => Player.isPrepared;

        /// <summary>Sets the video to play and starts preparing it.</summary>
        public void Initialize(string url)
        {
            Player.url = url;
            Player.Prepare();
        }

        public void Play() => Player.Play();

        public void Pause() => Player.Pause();

        public void Stop() => Player.Stop();

        /// <summary>Stops the video and lets its texture go.</summary>
        public void Clear()
        {
            Player.Stop();
            _texture = null;
        }

        void OnPlayerPrepared(VideoPlayer source)
        {
            if (_texture == null)
            {
                _texture = new RenderTexture(16, 16, 0);
                source.targetTexture = _texture;
            }
            OnSetupTexture?.Invoke(_texture);
            OnPrepared?.Invoke();
        }
    }
}
