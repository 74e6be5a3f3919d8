/*
 * Story map 23 scene, tagged as a world map: OnInit builds its view, whose constructor wires up
 * the mediator, and OnAwake resets GoBackManager before recording this scene.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap23Scene》
    /// </summary>
    public sealed class StoryMap23Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.WorldMap;

        protected override string SceneName() => "StoryMap23";

        protected override void OnInit()
        {
            new StoryMap23SceneView(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            // This bundle path matches StoryMap23SceneView.AB, so keep the two in step.
            GoBackManager.SetCurrentScene("storymap23.seg/storymap23.unity", LoadFrom.Assets, SceneTag);
        }
    }
}
