/*
 * Story map 3 scene: builds its view on init, then on awake clears GoBackManager and sets this
 * map's scene path as current.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public sealed class StoryMap03Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.MainScene;

        protected override string SceneName() { return "StoryMap03"; }

        protected override void OnInit()
        {
            // The view constructor does all wiring; the instance is not stored.
            new StoryMap03SceneView(this);
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            GoBackManager.SetCurrentScene("storymap03.seg/storymap03.unity", LoadFrom.Dependency, SceneTag);
        }
    }
}
