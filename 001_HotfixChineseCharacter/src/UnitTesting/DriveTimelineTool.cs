/*
 * Binds an object to a timeline track found by output stream name: it scans the director's
 * playable asset outputs and binds only the first match, and nothing is bound when no name
 * matches.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public static class DriveTimelineTool
    {
        public static void SetBinding( this PlayableDirector playableDirector, string name, Object target)
        {
            foreach (var item in playableDirector.playableAsset.outputs)
            {
                if (item.streamName != name)
                    continue;
                playableDirector.SetGenericBinding(item.sourceObject, target);
                break;
            }
        }
    }
}
