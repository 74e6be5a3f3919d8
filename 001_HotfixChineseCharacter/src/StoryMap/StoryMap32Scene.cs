/*
 * Story map 32 scene, tagged as a world map: OnInit builds its view, whose constructor wires up
 * the mediator, and OnAwake resets GoBackManager before recording this scene.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap32Scene》
    /// </summary>
    public sealed class StoryMap32Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.WorldMap;

        protected override string SceneName() => "StoryMap32";

        protected override void OnInit()
        {
            new StoryMap32SceneView(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            // This bundle path matches StoryMap32SceneView.AB, so keep the two in step.
            GoBackManager.SetCurrentScene("storymap32.seg/storymap32.unity", LoadFrom.Assets, SceneTag);
        }
    }
}
