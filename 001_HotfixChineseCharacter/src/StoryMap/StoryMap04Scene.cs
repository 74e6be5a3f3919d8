/*
 * Story map 4 scene: creates its view on init and, on awake, resets GoBackManager before recording
 * this map's scene path.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public sealed class StoryMap04Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.MainScene;

        protected override string SceneName() { return "StoryMap04"; }

        protected override void OnInit()
        {
            new StoryMap04SceneView(this);
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
            // Clear runs first, so only this scene is set afterward.
            GoBackManager.Clear();
            GoBackManager.SetCurrentScene("storymap04.seg/storymap04.unity", LoadFrom.Dependency, SceneTag);
        }
    }
}
