/*
 * Story map 1 scene: builds its view on init, then on awake resets GoBackManager and records this
 * map's scene path as current.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public sealed class StoryMap01Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.MainScene;

        protected override string SceneName() { return "StoryMap01"; }

        protected override void OnInit()
        {
            // The view's constructor wires itself up, so no reference is kept here.
            new StoryMap01SceneView(this);
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            GoBackManager.SetCurrentScene("storymap01/storymap01.unity", LoadFrom.Dependency, SceneTag);
        }
    }
}
