/*
 * Defines the welcome scene. It creates its view on init and, from the second entry onward, waits
 * for a READY broadcast instead of becoming ready by itself.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter
{
    public sealed class WelcomeScene : HotfixScene
    {
        public const string READY = "WelcomeScene.Ready";

        public override Tag SceneTag
        {
            get { return Tag.Welcome; }
        }

        public override bool UseUIManager
        {
            get { return false; }
        }

        protected override string SceneName()
        {
            return "Welcome";
        }

        protected override void OnInit()
        {
            new WelcomeSceneView(this);
        }

        protected override void OnAwake()
        {
            var proxy = AppCore.Facade.GetProxy<StroageKeyProxy>("StroageKeyProxy");
            // The first visit only records the flag. Later visits turn off auto-ready and
            // subscribe Ready, which OnDispose unsubscribes.
            if (!proxy.hasEnterWelcome)
            {
                proxy.hasEnterWelcome = true;
            }
            else
            {
                _autoReady = false;
                AppCore.Caster.Add(READY, Ready);
            }
        }

        protected override void OnDispose()
        {
            AppCore.Caster.Remove(READY, Ready);
        }
    }
}
