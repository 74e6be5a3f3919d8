/*
 * Story map 6 scene: creates its view on init and, on awake, empties GoBackManager then records
 * this map's scene path as current.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public sealed class StoryMap06Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.MainScene;

        protected override string SceneName() { return "StoryMap06"; }

        protected override void OnInit()
        {
            // Wiring happens inside the view's constructor, so no reference is kept.
            new StoryMap06SceneView(this);
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            GoBackManager.SetCurrentScene("storymap06.seg/storymap06.unity", LoadFrom.Dependency, SceneTag);
        }
    }
}
