// Stand-in for the engine's AudioSettings and Microphone: there is no audio device; settings are kept.
namespace UnityEngine
{
    /// <summary>The audio output's settings; none are read here.</summary>
    public struct AudioConfiguration
    {
    }

    public sealed class AudioSettings
    {
        static AudioConfiguration _configuration;

        /// <summary>The audio clock: here the unscaled time since start.</summary>
        public static double dspTime => Time.unscaledTime;

        public static AudioConfiguration GetConfiguration() => _configuration;

        /// <summary>Keeps the configuration; there is no audio output to restart, so it answers false.</summary>
        public static bool Reset(AudioConfiguration config)
        {
            Debug.Log("[AudioSettings] Reset: no audio output here; configuration kept");
            _configuration = config;
            return false;
        }

        public static class Mobile
        {
            public static bool audioOutputStarted => false;
            public static bool muteState => false;
        }
    }

    /// <summary>No microphone: there are no devices and nothing records.</summary>
    public sealed class Microphone
    {
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            Debug.Log("[Microphone] Start: no microphone device");
            return null;
        }

        public static void End(string deviceName)
        {
        }

        public static bool IsRecording(string deviceName) => false;

        public static int GetPosition(string deviceName) => 0;
    }
}
