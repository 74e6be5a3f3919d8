// Stand-in for the app's WavUtility script: 16-bit PCM wav bytes to and from AudioClips, and the
// peak and gain helpers the recordings are normalised with.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class WavUtility
{
    const int HeaderSize = 44;

    /// <summary>The clip as a 16-bit PCM wav file.</summary>
    public static byte[] FromAudioClip(AudioClip clip)
    {
        var samples = new float[clip.samples * clip.channels];
        clip.GetData(samples, 0);
        var dataSize = samples.Length * 2;
        using (var stream = new MemoryStream(HeaderSize + dataSize))
        using (var writer = new BinaryWriter(stream))
        {
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(HeaderSize - 8 + dataSize);
            writer.Write(Encoding.ASCII.GetBytes("WAVE"));
            writer.Write(Encoding.ASCII.GetBytes("fmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)clip.channels);
            writer.Write(clip.frequency);
            writer.Write(clip.frequency * clip.channels * 2);
            writer.Write((short)(clip.channels * 2));
            writer.Write((short)16);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(dataSize);
            foreach (var sample in samples)
            {
                writer.Write(ToShort(sample));
            }
            return stream.ToArray();
        }
    }

    /// <summary>The bytes of the wav file at that path.</summary>
    public static byte[] AudioBytesFormPath(string filePath) => File.ReadAllBytes(filePath);

    /// <summary>The largest absolute value among count samples from offset on.</summary>
    public static float GetMax(float[] samples, int offset, int count)
    {
        var max = 0f;
        for (var i = offset; i < offset + count && i < samples.Length; i++)
        {
            max = Math.Max(max, Math.Abs(samples[i]));
        }
        return max;
    }

    /// <summary>A copy of the 16-bit wav with every sample multiplied by scale (clipped to the 16-bit range).</summary>
    public static byte[] AdjustVolume(byte[] wav, float scale)
    {
        var format = ReadFormat(wav);
        var result = (byte[])wav.Clone();
        var end = format.dataStart + format.dataSize;
        for (var i = format.dataStart; i + 1 < end; i += 2)
        {
            var value = BitConverter.ToInt16(wav, i) / 32768f * scale;
            var bytes = BitConverter.GetBytes(ToShort(value));
            result[i] = bytes[0];
            result[i + 1] = bytes[1];
        }
        return result;
    }

    /// <summary>A clip of the wav file at that path.</summary>
    public static AudioClip ToAudioClip(string filePath) => ToAudioClip(File.ReadAllBytes(filePath), 0, Path.GetFileNameWithoutExtension(filePath));

    /// <summary>A clip of a 16-bit PCM wav, from offsetSamples (per channel) on.</summary>
    public static AudioClip ToAudioClip(byte[] wav, int offsetSamples = 0, string name = "wav")
    {
        var format = ReadFormat(wav);
        var total = format.dataSize / 2 / format.channels;
        var count = Math.Max(0, total - offsetSamples);
        var samples = new float[count * format.channels];
        var start = format.dataStart + offsetSamples * format.channels * 2;
        for (var i = 0; i < samples.Length; i++)
        {
            samples[i] = BitConverter.ToInt16(wav, start + i * 2) / 32768f;
        }
        var clip = AudioClip.Create(name, count, format.channels, format.frequency, false);
        clip.SetData(samples, 0);
        return clip;
    }

    static short ToShort(float sample) => (short)Math.Round(Math.Max(-1f, Math.Min(1f, sample)) * 32767f);

    /// <summary>The channels, rate and data chunk of a wav; only 16-bit PCM is read.</summary>
    static (int channels, int frequency, int dataStart, int dataSize) ReadFormat(byte[] wav)
    {
        if (wav == null || wav.Length < 12 || Encoding.ASCII.GetString(wav, 0, 4) != "RIFF" || Encoding.ASCII.GetString(wav, 8, 4) != "WAVE")
        {
            throw new FormatException("not a wav file");
        }
        int channels = 0, frequency = 0, bits = 0;
        var position = 12;
        while (position + 8 <= wav.Length)
        {
            var id = Encoding.ASCII.GetString(wav, position, 4);
            var size = BitConverter.ToInt32(wav, position + 4);
            var body = position + 8;
            if (id == "fmt ")
            {
                if (BitConverter.ToInt16(wav, body) != 1)
                {
                    throw new NotSupportedException("only PCM wav is read");
                }
                channels = BitConverter.ToInt16(wav, body + 2);
                frequency = BitConverter.ToInt32(wav, body + 4);
                bits = BitConverter.ToInt16(wav, body + 14);
            }
            else if (id == "data")
            {
                if (bits != 16 || channels <= 0)
                {
                    throw new NotSupportedException($"only 16-bit PCM wav is read (got {bits} bits, {channels} channels)");
                }
                return (channels, frequency, body, Math.Min(size, wav.Length - body));
            }
            position = body + size + (size & 1);
        }
        throw new FormatException("wav has no data");
    }
}
