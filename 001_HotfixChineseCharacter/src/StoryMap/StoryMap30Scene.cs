/*
 * Story map 30 scene, tagged as a world map: OnInit builds its view, whose constructor wires up
 * the mediator, and OnAwake resets GoBackManager before recording this scene.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap30Scene》
    /// </summary>
    public sealed class StoryMap30Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.WorldMap;

        protected override string SceneName() => "StoryMap30";

        protected override void OnInit()
        {
            new StoryMap30SceneView(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            // This bundle path matches StoryMap30SceneView.AB, so keep the two in step.
            GoBackManager.SetCurrentScene("storymap30.seg/storymap30.unity", LoadFrom.Assets, SceneTag);
        }
    }
}
