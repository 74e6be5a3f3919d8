/*
 * Story map 5 scene: builds its view on init, then on awake clears GoBackManager and records this
 * map's scene path as current.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public sealed class StoryMap05Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.MainScene;

        protected override string SceneName() { return "StoryMap05"; }

        protected override void OnInit()
        {
            // The constructor registers everything itself, so the result is discarded.
            new StoryMap05SceneView(this);
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            GoBackManager.SetCurrentScene("storymap05.seg/storymap05.unity", LoadFrom.Dependency, SceneTag);
        }
    }
}
