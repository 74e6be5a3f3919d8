// Stand-in for the engine's AudioClip: a real sample array of the given size; its length is samples / frequency.
using System;

namespace UnityEngine
{
    public enum AudioType
    {
        MPEG = 13,
        OGGVORBIS = 14,
        WAV = 20
    }

    public sealed class AudioClip : Object
    {
        float[] _data = new float[0];

        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        int _frequency = 44100;

        public int frequency => _frequency;

        public float length => _frequency > 0 ? (float)samples / _frequency : 0f;

        /// <summary>A clip of lengthSamples silent samples a channel.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            var clip = new AudioClip
            {
                name = name,
                samples = Math.Max(0, lengthSamples),
                channels = Math.Max(1, channels),
                _frequency = frequency
            };
            clip._data = new float[clip.samples * clip.channels];
            return clip;
        }

        internal override void OnCopied()
        {
            _data = (float[])_data.Clone();
        }

        /// <summary>Copies interleaved samples from offsetSamples into data.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            var start = offsetSamples * channels;
            if (start < 0 || start > _data.Length)
            {
                return false;
            }
            Array.Copy(_data, start, data, 0, Math.Min(data.Length, _data.Length - start));
            return true;
        }

        /// <summary>Copies interleaved samples from data into the clip from offsetSamples on.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            var start = offsetSamples * channels;
            if (start < 0 || start > _data.Length)
            {
                return false;
            }
            Array.Copy(data, 0, _data, start, Math.Min(data.Length, _data.Length - start));
            return true;
        }

        /// <summary>The samples stay in memory here: there is nothing to unload.</summary>
        public bool UnloadAudioData() => true;
    }
}
