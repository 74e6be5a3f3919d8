// Stand-in for the platform's default audio loader (XPI.Impl.Aud.Default): clips through a resource manager.
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using static XPI.Res;

namespace XPI.Impl.Aud.Default
{
    public class DefaultAudioLoader : global::XPI.Aud.IAudioLoader
    {
        readonly IResourceManager _resources;

        public DefaultAudioLoader(IResourceManager resources)
        {
            _resources = resources;
        }

        /// <summary>The clip of the key, or null when it does not load.</summary>
        public AudioClip Load(string key, string language, bool releaseWithScene = true)
        {
            var res = _resources.Load<AudioClip>(key, releaseWithScene ? ReleasePolicy.Scene : ReleasePolicy.Manual);
            return res != null && res.IsLoaded ? res.Result : null;
        }

        public async Task<AudioClip> LoadAsync(string key, string language, CancellationToken token)
        {
            var res = await _resources.LoadAsync<AudioClip>(key, token);
            return res != null && res.IsLoaded ? res.Result : null;
        }
    }
}
