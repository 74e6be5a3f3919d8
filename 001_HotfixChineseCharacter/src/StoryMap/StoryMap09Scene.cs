/*
 * Story map 9 scene: builds its view on init, then on awake resets GoBackManager and records this
 * map's scene path as current.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public sealed class StoryMap09Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.MainScene;

        protected override string SceneName() { return "StoryMap09"; }

        protected override void OnInit()
        {
            // All wiring is done inside the view's constructor, so nothing is kept.
            new StoryMap09SceneView(this);
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            GoBackManager.SetCurrentScene("storymap09.seg/storymap09.unity", LoadFrom.Dependency, SceneTag);
        }
    }
}
