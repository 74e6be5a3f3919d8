/*
 * Story map 8 scene: creates its view on init and, on awake, clears GoBackManager before recording
 * this map's scene path.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public sealed class StoryMap08Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.MainScene;

        protected override string SceneName() { return "StoryMap08"; }

        protected override void OnInit()
        {
            // The view constructor does the wiring; the result is discarded.
            new StoryMap08SceneView(this);
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            GoBackManager.SetCurrentScene("storymap08.seg/storymap08.unity", LoadFrom.Dependency, SceneTag);
        }
    }
}
