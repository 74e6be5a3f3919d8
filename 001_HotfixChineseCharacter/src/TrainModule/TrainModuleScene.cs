/*
 * Registers the TrainModule scene under its tag and creates its view on init. OnAwake clears
 * _autoReady and subscribes Ready to the READY message on AppCore.Caster, so Ready runs when READY
 * is cast, and OnDispose removes that subscription.
 */
namespace Hotfix.ChineseCharacter.TrainModule
{
    public sealed class TrainModuleScene : HotfixScene
    {
        public const string READY = "TrainModuleScene.Ready";
        public override XPI.Scene.Tag SceneTag
        {
            get { return XPI.Scene.Tag.TrainModuleScene; }
        }

        protected override string SceneName()
        {
            return "TrainModule";
        }

        protected override void OnInit()
        {
            new TrainModuleSceneView(this);
        }
        
        protected override void OnAwake()
        {
            _autoReady = false;
            AppCore.Caster.Add(READY, Ready);
        }

        protected override void OnDispose()
        {
            AppCore.Caster.Remove(READY, Ready);
        }
    }
}
