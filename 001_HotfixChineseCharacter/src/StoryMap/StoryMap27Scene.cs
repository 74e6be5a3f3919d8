/*
 * Story map 27 scene, tagged as a world map: OnInit builds its view, whose constructor wires up
 * the mediator, and OnAwake resets GoBackManager before recording this scene.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap27Scene》
    /// </summary>
    public sealed class StoryMap27Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.WorldMap;

        protected override string SceneName() => "StoryMap27";

        protected override void OnInit()
        {
            new StoryMap27SceneView(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            // This bundle path matches StoryMap27SceneView.AB, so keep the two in step.
            GoBackManager.SetCurrentScene("storymap27.seg/storymap27.unity", LoadFrom.Assets, SceneTag);
        }
    }
}
