/*
 * Story map 12 scene: creates its view on init and, on awake, resets GoBackManager before
 * recording this map's scene path as current.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public sealed class StoryMap12Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.MainScene;

        protected override string SceneName() { return "StoryMap12"; }

        protected override void OnInit()
        {
            // The view wires itself in its constructor, so the instance is discarded.
            new StoryMap12SceneView(this);
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            GoBackManager.SetCurrentScene("storymap12.seg/storymap12.unity", LoadFrom.Dependency, SceneTag);
        }
    }
}
