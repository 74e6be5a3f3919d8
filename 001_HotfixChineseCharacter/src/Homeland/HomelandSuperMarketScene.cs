/*
 * Sets up the supermarket scene with its view and delays readiness until the READY event is cast.
 * The handler is removed again on dispose.
 */
using static XPI.Res;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.Homeland
{
    public sealed class HomelandSuperMarketScene : HotfixScene
    {
        public const string READY = "HomelandSuperMarket.Ready";
        public override Tag SceneTag => Tag.ChineseCharacter_HomelandSuperMarket;
        protected override string  SceneName()
        {
            return "HomelandSuperMarket";
        }
        protected override void OnInit()
        {
            new HomelandSuperMarketSceneView(this);
        }

        protected override void OnAwake()
        {
            // With automatic readiness off, the scene only becomes ready when something casts
            // READY.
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
