/*
 * Story map 31 scene, tagged as a world map: OnInit builds its view, whose constructor wires up
 * the mediator, and OnAwake resets GoBackManager before recording this scene.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap31Scene》
    /// </summary>
    public sealed class StoryMap31Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.WorldMap;

        protected override string SceneName() => "StoryMap31";

        protected override void OnInit()
        {
            new StoryMap31SceneView(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            // This bundle path matches StoryMap31SceneView.AB, so keep the two in step.
            GoBackManager.SetCurrentScene("storymap31.seg/storymap31.unity", LoadFrom.Assets, SceneTag);
        }
    }
}
