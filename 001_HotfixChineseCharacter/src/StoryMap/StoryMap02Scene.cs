/*
 * Story map 2 scene: creates its view on init and, on awake, empties GoBackManager before
 * recording this map's scene path as current.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public sealed class StoryMap02Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.MainScene;

        protected override string SceneName() { return "StoryMap02"; }

        protected override void OnInit()
        {
            // Constructing the view is enough, since its constructor wires the mediator.
            new StoryMap02SceneView(this);
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            GoBackManager.SetCurrentScene("storymap02.seg/storymap02.unity", LoadFrom.Dependency, SceneTag);
        }
    }
}
