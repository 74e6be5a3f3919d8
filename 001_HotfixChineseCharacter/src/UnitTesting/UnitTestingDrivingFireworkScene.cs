/*
 * Firework driving scene: OnInit builds its view, and OnAwake turns off automatic readiness so the
 * scene waits for SceneReady.
 */
using UnityEngine;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public sealed class UnitTestingDrivingFireworkScene : HotfixScene
    {
        public override Tag SceneTag => Tag.Login;

        protected override string SceneName()
        {
            return "UnitTestingDriving#Firework";
        }

        protected override void OnInit()
        {
            new UnitTestingDrivingFireworkSceneView(this);
        }

        protected override void OnAwake()
        {
            // With auto-ready off, the scene stays unready until the mediator calls SceneReady.
            _autoReady = false;
        }

        public void SceneReady()
        {
            Ready();
        }

        protected override void OnDispose()
        {
            base.OnDispose();

        }
    }
}
