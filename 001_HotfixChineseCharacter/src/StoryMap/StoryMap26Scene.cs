/*
 * Story map 26 scene, tagged as a world map: OnInit builds its view, whose constructor wires up
 * the mediator, and OnAwake resets GoBackManager before recording this scene.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap26Scene》
    /// </summary>
    public sealed class StoryMap26Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.WorldMap;

        protected override string SceneName() => "StoryMap26";

        protected override void OnInit()
        {
            new StoryMap26SceneView(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            // This bundle path matches StoryMap26SceneView.AB, so keep the two in step.
            GoBackManager.SetCurrentScene("storymap26.seg/storymap26.unity", LoadFrom.Assets, SceneTag);
        }
    }
}
