/*
 * Story map 25 scene, tagged as a world map: OnInit builds its view, whose constructor wires up
 * the mediator, and OnAwake resets GoBackManager before recording this scene.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap25Scene》
    /// </summary>
    public sealed class StoryMap25Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.WorldMap;

        protected override string SceneName() => "StoryMap25";

        protected override void OnInit()
        {
            new StoryMap25SceneView(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            // This bundle path matches StoryMap25SceneView.AB, so keep the two in step.
            GoBackManager.SetCurrentScene("storymap25.seg/storymap25.unity", LoadFrom.Assets, SceneTag);
        }
    }
}
