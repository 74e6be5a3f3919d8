/*
 * Runs the homeland park scene. Init creates the view, which builds the mediator. Awake turns off
 * automatic readiness and registers Ready for the READY message, which the mediator sends after
 * its first area loads. Dispose unregisters it.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.Homeland
{
    public sealed class HomelandParkScene : HotfixScene
    {
        public const string READY = "HomelandPark.Ready";

        public override Tag SceneTag => Tag.HomelandPark;

        protected override string SceneName()
        {
            return "HomelandPark";
        }

        protected override void OnInit()
        {
            new HomelandParkSceneView(this);
        }

        protected override void OnAwake()
        {
            _autoReady = false;
            AppCore.Caster.Add(READY, Ready);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.Caster.Remove(READY);
        }
    }
}
