/*
 * Sets up the homeland main-land scene: it builds its view on init, turns off automatic readiness
 * on awake and registers the READY event to call Ready, then removes that event on dispose.
 */
using System;

namespace Hotfix.ChineseCharacter.Homeland
{
    public sealed class HomelandMainLandScene : HotfixScene
    {
        public const string READY = "HomelandMainLand.Ready";

        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.HomelandMainLand;

        protected override string SceneName()
        {
            return "HomelandMainLand";
        }

        protected override void OnInit()
        {
            new HomelandMainLandSceneView(this);
        }

        protected override void OnAwake()
        {
            _autoReady = false;

            AppCore.Caster.Add(READY, new Action(Ready));
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            // Removing READY here stops a later cast from reaching Ready on this disposed scene.
            AppCore.Caster.Remove(READY);
        }
    }
}
