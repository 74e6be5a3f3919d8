// Stand-in for the engine's UnityEngine.Timeline: timeline assets with their tracks; a blank one has none.
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public abstract class TrackAsset : PlayableAsset
    {
    }

    public class AudioTrack : TrackAsset
    {
    }

    public class TimelineAsset : PlayableAsset
    {
        /// <summary>The asset has no file here, so it has no tracks.</summary>
        public TrackAsset[] GetOutputTracks() => new TrackAsset[0];
    }
}
