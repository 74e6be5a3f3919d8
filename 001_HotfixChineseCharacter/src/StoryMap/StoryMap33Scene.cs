/*
 * Story map 33 scene, tagged as a world map: OnInit builds its view, whose constructor wires up
 * the mediator, and OnAwake resets GoBackManager before recording this scene.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap33Scene》
    /// </summary>
    public sealed class StoryMap33Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.WorldMap;

        protected override string SceneName() => "StoryMap33";

        protected override void OnInit()
        {
            new StoryMap33SceneView(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            // This bundle path matches StoryMap33SceneView.AB, so keep the two in step.
            GoBackManager.SetCurrentScene("storymap33.seg/storymap33.unity", LoadFrom.Assets, SceneTag);
        }
    }
}
