/*
 * Declares the StartVideo scene. On init it builds the scene view, whose constructor creates the
 * mediator. On awake it clears the go-back history and records the start-video asset-bundle scene
 * as the current one.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter
{
    public sealed class StartVideoScene : HotfixScene
    {
        public override Tag SceneTag => Tag.StartVideo;

        protected override string SceneName()
        {
            return "StartVideo"; 
        }

        protected override void OnInit()
        {
            new StartVideoSceneView(this);
        }

        protected override void OnAwake()
        {
            GoBackManager.Clear(); 
            GoBackManager.SetCurrentScene(R.Main.startvideo_seg.startvideo_unity, LoadFrom.AssetBundle, SceneTag);
        }

        protected override void OnDispose()
        {
        }
    }
}
