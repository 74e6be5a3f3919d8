/*
 * Declares the Transit scene. On awake it sets _autoReady to false and subscribes Ready to the
 * READY cast on AppCore.Caster. OnDispose runs the base cleanup and then removes that same
 * listener.
 */
using XPI;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter
{
    public sealed class TransitScene : HotfixScene
    {
        public const string READY = "TransitScene.Ready";
        public override Tag SceneTag => Tag.Transit;

        protected override string SceneName()
        {
            return "Transit";
        }

        protected override void OnInit()
        {
            new TransitSceneView(this);
        }

        protected override void OnAwake()
        {
            _autoReady = false;
            AppCore.Caster.Add(READY, Ready);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.Caster.Remove(READY, Ready);
        }
    }
}
