/*
 * Story map 11 scene: builds its view on init, then on awake clears GoBackManager and records this
 * map's scene path as current.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public sealed class StoryMap11Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.MainScene;

        protected override string SceneName() { return "StoryMap11"; }

        protected override void OnInit()
        {
            // The constructor wires everything, so no reference is kept.
            new StoryMap11SceneView(this);
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            GoBackManager.SetCurrentScene("storymap11.seg/storymap11.unity", LoadFrom.Dependency, SceneTag);
        }
    }
}
