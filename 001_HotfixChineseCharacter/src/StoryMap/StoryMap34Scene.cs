/*
 * Story map 34 scene, tagged as a world map: OnInit builds its view, whose constructor wires up
 * the mediator, and OnAwake resets GoBackManager before recording this scene.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap34Scene》
    /// </summary>
    public sealed class StoryMap34Scene : StoryMapBaseScene
    {
        public override Tag SceneTag => Tag.WorldMap;

        protected override string SceneName() => "StoryMap34";

        protected override void OnInit()
        {
            new StoryMap34SceneView(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            GoBackManager.Clear();
            // Clear runs first, then this bundle path is recorded with LoadFrom.Assets and the
            // WorldMap tag.
            GoBackManager.SetCurrentScene("storymap34.seg/storymap34.unity", LoadFrom.Assets, SceneTag);
        }
    }
}
