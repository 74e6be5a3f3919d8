/*
 * Story map 29 scene, tagged as a world map: OnInit builds its view, whose constructor wires up
 * the mediator, and OnAwake resets GoBackManager before recording this scene.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap29Scene》
    /// </summary>
    public sealed class StoryMap29Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.WorldMap;

        protected override string SceneName() => "StoryMap29";

        protected override void OnInit()
        {
            new StoryMap29SceneView(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            // This bundle path matches StoryMap29SceneView.AB, so keep the two in step.
            GoBackManager.SetCurrentScene("storymap29.seg/storymap29.unity", LoadFrom.Assets, SceneTag);
        }
    }
}
