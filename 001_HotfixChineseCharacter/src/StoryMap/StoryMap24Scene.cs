/*
 * Story map 24 scene, tagged as a world map: OnInit builds its view, whose constructor wires up
 * the mediator, and OnAwake resets GoBackManager before recording this scene.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap24Scene》
    /// </summary>
    public sealed class StoryMap24Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.WorldMap;

        protected override string SceneName() => "StoryMap24";

        protected override void OnInit()
        {
            new StoryMap24SceneView(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            // This bundle path matches StoryMap24SceneView.AB, so keep the two in step.
            GoBackManager.SetCurrentScene("storymap24.seg/storymap24.unity", LoadFrom.Assets, SceneTag);
        }
    }
}
