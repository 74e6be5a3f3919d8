/*
 * Story map 28 scene, tagged as a world map: OnInit builds its view, whose constructor wires up
 * the mediator, and OnAwake resets GoBackManager before recording this scene.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap28Scene》
    /// </summary>
    public sealed class StoryMap28Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.WorldMap;

        protected override string SceneName() => "StoryMap28";

        protected override void OnInit()
        {
            new StoryMap28SceneView(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            // This bundle path matches StoryMap28SceneView.AB, so keep the two in step.
            GoBackManager.SetCurrentScene("storymap28.seg/storymap28.unity", LoadFrom.Assets, SceneTag);
        }
    }
}
