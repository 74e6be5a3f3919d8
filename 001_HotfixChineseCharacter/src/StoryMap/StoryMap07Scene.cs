/*
 * Story map 7 scene: builds its view on init, then on awake clears GoBackManager and sets this
 * map's scene path as current.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public sealed class StoryMap07Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.MainScene;

        protected override string SceneName() { return "StoryMap07"; }

        protected override void OnInit()
        {
            // The view wires its own mediator, so the instance is not stored.
            new StoryMap07SceneView(this);
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            GoBackManager.SetCurrentScene("storymap07.seg/storymap07.unity", LoadFrom.Dependency, SceneTag);
        }
    }
}
