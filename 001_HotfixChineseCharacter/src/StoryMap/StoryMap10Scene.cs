/*
 * Story map 10 scene: creates its view on init and, on awake, empties GoBackManager then sets this
 * map's scene path as current.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public sealed class StoryMap10Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.MainScene;

        protected override string SceneName() { return "StoryMap10"; }

        protected override void OnInit()
        {
            // The view's constructor registers itself, so the reference is dropped.
            new StoryMap10SceneView(this);
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            GoBackManager.SetCurrentScene("storymap10.seg/storymap10.unity", LoadFrom.Dependency, SceneTag);
        }
    }
}
