// Stand-in for the engine's UnityEngine.Audio: every mixer has its "Master" group; nothing is mixed.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixer : Object
    {
        AudioMixerGroup _master;

        internal override void OnCopied()
        {
            _master = null;
        }

        /// <summary>The groups whose path contains subPath: only the mixer's "Master" group is here.</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (_master == null)
            {
                _master = new AudioMixerGroup { name = "Master" };
            }
            return string.IsNullOrEmpty(subPath) || "Master".Contains(subPath) ? new[] { _master } : new AudioMixerGroup[0];
        }
    }
}
