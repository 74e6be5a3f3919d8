/*
 * Looks up a scene object by name during the finder step and exposes it to callers.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftBaseSceneView : SceneView
    {
        /// <summary>
        /// Only subclasses can set it, and it stays unset until InitFinder runs.
        /// </summary>
        public GameObject SceneCamera { get; protected set; }

        protected override void InitFinder()
        {
            this.SceneCamera = FindObject("OpenGiftSceneCam");
        }
    }
}
